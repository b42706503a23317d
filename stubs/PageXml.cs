// Stand-in for the page framework's XML helper (oXML), bound to the page's XmlDocument. selectNode
// makes the node found the current node, which removeNode and the two-argument setAttr act on.
using System.Xml;

namespace com.entree.kernel
{
	public class PageXml
	{
		private readonly XmlDocument page;
		private XmlNode current;

		public PageXml(XmlDocument page)
		{
			this.page = page;
		}

		public XmlNode selectNode(string xpath)
		{
			return selectNode(xpath, page);
		}

		public XmlNode selectNode(string xpath, XmlNode node)
		{
			current = node.SelectSingleNode(xpath);
			return current;
		}

		public XmlNodeList selectNodes(string xpath, XmlNode node)
		{
			return node.SelectNodes(xpath);
		}

		public void removeNode()
		{
			if (current != null && current.ParentNode != null) current.ParentNode.RemoveChild(current);
			current = null;
		}

		// Does nothing when no node is current.
		public void setAttr(string name, string value)
		{
			if (current != null) setAttr(name, value, current);
		}

		public void setAttr(string name, string value, XmlNode node)
		{
			((XmlElement)node).SetAttribute(name, value);
		}

		public string getAttr(string name, XmlNode node)
		{
			XmlAttribute attr = node.Attributes[name];
			return attr == null ? "" : attr.Value;
		}
	}
}
