// Stand-in for the page framework's request context (ocm): session values, request arguments and
// application settings, each "" where the key is not set.
using System.Collections.Generic;

namespace com.entree.kernel
{
	public class Context
	{
		public readonly Dictionary<string, string> session = new Dictionary<string, string>();
		public readonly Dictionary<string, string> arguments = new Dictionary<string, string>();
		public readonly Dictionary<string, string> application = new Dictionary<string, string>();

		public string Session(string key) { return Lookup(session, key); }

		public string argv(string key) { return Lookup(arguments, key); }

		public string Application(string key) { return Lookup(application, key); }

		private static string Lookup(Dictionary<string, string> values, string key)
		{
			string value;
			return values.TryGetValue(key, out value) && value != null ? value : "";
		}
	}
}
