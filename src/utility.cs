using com.entree.kernel;

namespace com.entree.elrono.globalSys
{
	/// <summary>
	/// The session's language and the product codes of the report sections.
	/// </summary>
	public class utility
	{
		public string currLang;

		public string companyReport = "company";
		public string companyReportA = "company_a";
		public string companyReportCo = "company_co";
		public string industryReport = "industry";
		public string FixIncomeReport = "fixincome";
		public string marcoStrategyReport = "ms_rpt";

		public utility(DB db, Context ocm)
		{
			currLang = ocm.Session("lang");
		}
	}
}
