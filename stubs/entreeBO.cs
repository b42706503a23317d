// Stand-in for the page framework's business object base class: the host sets db, ocm and oXML,
// then calls infoPreDispatch before the section's SQL runs and infoPostDispatch after.
using System.Xml;

namespace com.entree.kernel
{
	public class entreeBO
	{
		public DB db;
		public Context ocm;
		public PageXml oXML;

		public virtual void infoPreDispatch(XmlNode nd, string clipid)
		{
		}

		public virtual void infoPostDispatch(XmlNode nd, string clipid)
		{
		}
	}
}
