// Stand-in for the page framework's translation: the label of a section's key for the session's
// language (E, TC or SC) from _en_translation, or the key itself where the table has none.
using System.Collections.Generic;
using com.entree.kernel;

namespace com.entree.utility
{
	public class translation
	{
		private readonly Context ocm;
		private readonly DB db;

		public translation(Context ocm, DB db)
		{
			this.ocm = ocm;
			// A DB of its own, so that the caller's db keeps its current row.
			this.db = new DB(ocm);
		}

		public string getValue(string section, string key)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["$section"] = section;
			parameters["$name"] = key;
			parameters["$lang"] = ocm.Session("lang");
			db.Query("select label from _en_translation where section=$section and name=$name and lang=$lang", parameters);
			return db.next() ? db.rs(1) : key;
		}
	}
}
