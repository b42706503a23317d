// Stand-in for the page framework's page dispatch: loads the home page definition, hands each
// Section to the business object its class attribute names, runs the section's SQL into
// View/Data rows between infoPreDispatch and infoPostDispatch, and prints the page.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using com.entree.kernel;

namespace com.entree.elrono.Home.Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Sample rows are loaded only when the file is missing, so an existing database keeps
			// its data.
			string file = Option(args, "--db", "home.db");
			if (!File.Exists(file))
				CreateDatabase(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample.sql")));

			Context ocm = new Context();
			ocm.application["database"] = file;
			ocm.application["sLoginUser"] = Option(args, "--operator", "operator");
			ocm.session["UID"] = Option(args, "--uid", "");
			ocm.session["groupid"] = Option(args, "--group", "");
			ocm.session["lang"] = Option(args, "--lang", "E");
			ocm.session["browse_period"] = Option(args, "--period", "");
			ocm.arguments["_LoginID"] = Option(args, "--login", "");

			using (XmlWriter writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { Indent = true }))
				Dispatch(ocm).Save(writer);
			Console.WriteLine();
			return 0;
		}

		/// <summary>
		/// Creates the database file from the shipped schema followed by the given rows.
		/// </summary>
		public static void CreateDatabase(string file, string rows)
		{
			Context ocm = new Context();
			ocm.application["database"] = file;
			// Schema and rows run as one batch through Execute, so the rows can fill the schema's
			// tables.
			new DB(ocm).Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + rows);
		}

		/// <summary>
		/// One DB and one PageXml serve every section in turn, so each section's query replaces the
		/// previous section's rows.
		/// </summary>
		public static XmlDocument Dispatch(Context ocm)
		{
			XmlDocument page = new XmlDocument();
			page.Load(Path.Combine(AppContext.BaseDirectory, "home.xml"));
			DB db = new DB(ocm);
			PageXml oXML = new PageXml(page);

			// Copying the sections to a list keeps the loop intact when a business object removes
			// a section node.
			foreach (XmlElement section in page.SelectNodes("//Section[@class]").Cast<XmlElement>().ToList())
			{
				// The class attribute must name a type in Link's assembly that derives from
				// entreeBO, or this line throws.
				entreeBO bo = (entreeBO)Activator.CreateInstance(typeof(Link).Assembly.GetType(section.GetAttribute("class"), true));
				bo.db = db;
				bo.ocm = ocm;
				bo.oXML = oXML;
				string clipid = section.GetAttribute("id");

				bo.infoPreDispatch(section, clipid);
				XmlNode sql = section.SelectSingleNode("View/SQL");
				if (sql != null)
				{
					// Read after infoPreDispatch, so its edits count; a blank Where drops the
					// clause, e.g. Select a, From t, Where spaces, Order b gives select a from t
					// order by b.
					string where = sql["Where"].InnerText;
					db.Execute("select " + sql["Select"].InnerText + " from " + sql["From"].InnerText
						+ (where.Trim().Equals("") ? "" : " where " + where) + " order by " + sql["Order"].InnerText);
					XmlNode data = section.SelectSingleNode("View/Data");
					while (db.next())
					{
						XmlElement row = page.CreateElement("Row");
						// Columns are 1-based, matching rs.
						for (int i = 1; i <= db.columns().Length; i++)
						{
							XmlElement col = page.CreateElement("Col");
							col.SetAttribute("value", db.rs(i));
							row.AppendChild(col);
						}
						data.AppendChild(row);
					}
				}
				bo.infoPostDispatch(section, clipid);
			}
			return page;
		}

		/// <summary>
		/// A flag that is absent or in last position gives fallback, e.g. args holding only
		/// "--lang" yield "E" for --lang.
		/// </summary>
		private static string Option(string[] args, string name, string fallback)
		{
			int at = Array.IndexOf(args, name);
			return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
		}
	}
}
