/*
 * Checks the dispatched home page end to end against a fresh SQLite file per render, built from
 * the schema plus each test's own insert statements. Render sets the session and login much as
 * Program.Main does. The tests then read the report sections' Row and Col values, each section's
 * cp caption and Field value attributes. A row is identified by the document id inside its view
 * link, and ids are sorted before comparison, so the query's order doesn't matter. Dates in the
 * data are relative to now, so the expectations hold on any day.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using com.entree.elrono.Home.Example;
using com.entree.kernel;
using Xunit;

namespace com.entree.elrono.Home.Tests
{
	public class HomePageTests
	{
		// Group g has every report product but company_a; each document is dated a month ago.
		const string Documents = @"
insert into ewpi_product_usergroup values ('g','company'),('g','company_co'),('g','industry'),('g','fixincome'),('g','monthly'),('g','ms_rpt'),('g','daily');
insert into ewpi_document select column1,
 'Results of the year beat expectations as rental income grows across the portfolio|中期業績勝預期，租金收入上升帶動盈利增長，維持買入評級，目標價上調百分之十五',
 case column3 when 'E' then 'English|英文|英文' else 'Chinese|中文TC|中文SC' end, datetime('now','localtime',column5), column2, column6, column4, column3
from (values
 ('E-company','company','E','N','-1 months','Y'), ('C-company','company','C','N','-1 months','Y'),
 ('E-company_a','company_a','E','N','-1 months','Y'), ('E-company_co','company_co','E','N','-1 months','Y'),
 ('E-inactive','company','E','Y','-1 months','N'), ('E-old','company','E','Y','-13 months','Y'),
 ('E-industry','industry','E','N','-1 months','Y'), ('C-industry','industry','C','N','-1 months','Y'),
 ('E-fixincome','fixincome','E','Y','-1 months','Y'), ('C-fixincome','fixincome','C','Y','-1 months','Y'),
 ('E-monthly','monthly','E','N','-1 months','Y'), ('E-ms_rpt','ms_rpt','E','N','-1 months','Y'), ('C-ms_rpt','ms_rpt','C','N','-1 months','Y'),
 ('E-daily','daily','E','Y','-1 months','Y'), ('E-other','other','E','Y','-1 months','Y'));";

		/// <summary>
		/// One left link with a TC text and URL, three upper-right links of which U3 is off and U2
		/// sorts before U1, and one lower-right link, plus one application row.
		/// </summary>
		const string HomeLinks = @"
insert into ewpi_homelink values
 ('L1','LEFT','Y',1,'rt-left','rt-left-tc','','http://left','http://left/tc',''),
 ('U1','Upper-Right','Y',2,'rt-up1','','','','',''), ('U2','Upper-Right','Y',1,'rt-up2','','','','',''), ('U3','Upper-Right','N',3,'rt-up3','','','','',''),
 ('R1','Lower-Right','Y',1,'rt-low','','','http://lower','','');
insert into _en_richtext values ('rt-left','<P>Exchange</P>'), ('rt-left-tc','<P>交易所</P>'), ('rt-up1','<P>Second note</P>'), ('rt-up2','First note'), ('rt-up3','Hidden note'), ('rt-low','Market data');
insert into _en_application values ('A7','Non Tradable Share Reform');";

		/// <summary>
		/// Every section that lists documents; the group and language tests walk them all.
		/// </summary>
		static readonly string[] ReportSections = { "companyReport", "news", "industryReport", "fixIncome", "macroReport" };

		/// <summary>
		/// Each render gets its own database under a new Guid name. The defaults pick language E, a
		/// group owning every report product but company_a, and a 12-month browse period, which
		/// drops E-old at 13 months.
		/// </summary>
		static XmlDocument Render(string rows, string lang = "E", string group = "g", string period = "12", string login = "peter")
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
			Program.CreateDatabase(file, rows);
			Context ocm = new Context();
			ocm.application["database"] = file;
			ocm.application["sLoginUser"] = "operator";
			ocm.session["UID"] = "u";
			ocm.session["groupid"] = group;
			ocm.session["lang"] = lang;
			ocm.session["browse_period"] = period;
			ocm.arguments["_LoginID"] = login;
			return Program.Dispatch(ocm);
		}

		/// <summary>
		/// Empty list when the section is gone.
		/// </summary>
		static XmlNodeList Rows(XmlDocument page, string section)
		{
			return page.SelectNodes("//Section[@id='" + section + "']/View/Data/Row");
		}

		// A row's document id, read back from the view link on Col[1].
		static string DocId(XmlNode row)
		{
			// A href of javascript:dlDoc('E-company','view') splits on apostrophes into three
			// parts, the second being E-company.
			return row.SelectSingleNode("Col[1]/@href").Value.Split('\'')[1];
		}

		static string Ids(XmlDocument page, string section)
		{
			// Sorted and comma-joined, e.g. E-company,E-company_co.
			return string.Join(",", Rows(page, section).Cast<XmlNode>().Select(DocId).OrderBy(id => id));
		}

		static string Value(XmlDocument page, string xpath)
		{
			// Null when the field is absent, which the login test relies on.
			XmlNode node = page.SelectSingleNode(xpath + "/@value");
			return node == null ? null : node.Value;
		}

		static string Caption(XmlDocument page, string section)
		{
			return page.SelectSingleNode("//Section[@id='" + section + "']/@cp").Value;
		}

		[Fact]
		public void CompanyReportListsTheGroupsActiveRecentCompanyDocuments()
		{
			XmlDocument page = Render(Documents);
			// C-company fails on language, E-company_a on the group's products, E-inactive on its
			// last flag and E-old on the 12-month period.
			Assert.Equal("E-company,E-company_co", Ids(page, "companyReport"));
			XmlNode row = Rows(page, "companyReport")[0];
			string id = DocId(row);
			// The English title part is cut to 65 characters and followed by " ...".
			Assert.Equal("Results of the year beat expectations as rental income grows acro ...", row.SelectSingleNode("Col[1]/@value").Value);
			Assert.Equal("javascript:dlDoc('" + id + "','view')", row.SelectSingleNode("Col[1]/@href").Value);
			Assert.Equal("English", row.SelectSingleNode("Col[2]/@value").Value);
			Assert.Equal("view", row.SelectSingleNode("Col[4]/@value").Value);
			Assert.Equal("<a href=\"downloaddoc.aspx?docid=" + id + "&action=download\">download</a>", row.SelectSingleNode("Col[5]/@value").Value);
			Assert.Contains("<a href=\"javascript:moreReports('company')\">more</a>", Caption(page, "companyReport"));
		}

		[Fact]
		public void NewsListsTheGroupsShownDocumentsOfAnyCode()
		{
			XmlDocument page = Render(Documents);
			// News takes documents whose fourth value is Y: E-other drops out because its code
			// isn't a group product, C-fixincome on language and E-old on age.
			Assert.Equal("E-daily,E-fixincome", Ids(page, "news"));
			Assert.Contains("moreTodayReports('" + DateTime.Today.ToString("dd/MM/yyyy") + "')", Caption(page, "news"));
		}

		/// <summary>
		/// macroReport gathers both monthly and ms_rpt documents but links its more button to
		/// ms_rpt only.
		/// </summary>
		[Theory]
		[InlineData("industryReport", "E-industry", "industry")]
		[InlineData("fixIncome", "E-fixincome", "fixincome")]
		[InlineData("macroReport", "E-monthly,E-ms_rpt", "ms_rpt")]
		public void ReportSectionListsOnlyItsProductCodes(string section, string ids, string moreCode)
		{
			XmlDocument page = Render(Documents);
			Assert.Equal(ids, Ids(page, section));
			Assert.Contains("moreReports('" + moreCode + "')", Caption(page, section));
		}

		[Fact]
		public void LinkFillsNewsAndLinksFromActiveHomeLinksInOrder()
		{
			string link2 = Value(Render(HomeLinks), "//Field[@id='v.link2']");
			// U2's note comes before U1's, and inactive U3 is left out.
			Assert.Contains(">News</TD></TR><TR class=bls_tr><TD vAlign=top align=left height=3><P><class=bls>First note</P><P><class=bls>Second note</P></TD>", link2);
			Assert.DoesNotContain("Hidden note", link2);
			Assert.Contains(">Links</TD></TR>", link2);
			Assert.Contains("<A class=bls href=\"http://lower\" target=_#>Market data</A>", link2);
		}

		[Fact]
		public void HomeLoginFillsWelcomeDateAndSidePanel()
		{
			// With TC the welcome image and the left link switch to their TC variants, and the
			// loginid field is removed.
			XmlDocument page = Render(HomeLinks, "TC");
			Assert.Equal("<img src=../images/home_netv_1tc.gif>", Value(page, "//Field[@id='v.welcome']"));
			Assert.Null(page.SelectSingleNode("//Field[@id='v.loginid']"));
			Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), Value(page, "//Field[@id='v.date']"));
			string link1 = Value(page, "//Field[@id='v.link1']");
			Assert.Contains("javascript:nontradeLink('A7')", link1);
			Assert.Contains("javascript:analystLink()", link1);
			Assert.Contains("<A href=\"javascript:htmlpopup('FAQ_tc.htm')\" class=bls>FAQ</A>", link1);
			Assert.Contains(">Useful Link</TD></TR>", link1);
			Assert.Contains("<A class=bls href=\"http://left/tc\" target=_#>交易所</A>", link1);
		}

		[Fact]
		public void EmptyOrNonNumericBrowsePeriodKeepsOnlyDocumentsDatedNowOrLater()
		{
			// Each product has one document a day ahead and one a day back, with both Y flags set,
			// so news would list any of them.
			const string rows = @"
insert into ewpi_product_usergroup values ('g','company'),('g','industry'),('g','fixincome'),('g','monthly');
insert into ewpi_document select column1, 'T|T', 'English|英文|英文', datetime('now','localtime',column3), column2, 'Y', 'Y', 'E'
from (values ('now-company','company','+1 days'), ('past-company','company','-1 days'), ('now-industry','industry','+1 days'), ('past-industry','industry','-1 days'),
 ('now-fixincome','fixincome','+1 days'), ('past-fixincome','fixincome','-1 days'), ('now-monthly','monthly','+1 days'), ('past-monthly','monthly','-1 days'));";
			// An empty or non-numeric period leaves no look-back, so only the documents dated
			// ahead remain.
			foreach (string period in new[] { "", "six" })
			{
				XmlDocument page = Render(rows, period: period);
				Assert.Equal("now-company", Ids(page, "companyReport"));
				Assert.Equal("now-company,now-fixincome,now-industry,now-monthly", Ids(page, "news"));
				Assert.Equal("now-industry", Ids(page, "industryReport"));
				Assert.Equal("now-fixincome", Ids(page, "fixIncome"));
				Assert.Equal("now-monthly", Ids(page, "macroReport"));
			}
		}

		[Fact]
		public void GroupWithoutProductsLosesTheReportSectionsOnly()
		{
			// A group without product rows loses all five report sections, while the link and
			// login sections still render their home links.
			XmlDocument page = Render(Documents + HomeLinks, group: "nobody");
			foreach (string section in ReportSections)
				Assert.Null(page.SelectSingleNode("//Section[@id='" + section + "']"));
			Assert.NotNull(page.SelectSingleNode("//Section[@id='link']"));
			Assert.NotNull(page.SelectSingleNode("//Section[@id='login']"));
			Assert.Contains("Market data", Value(page, "//Field[@id='v.link2']"));
			Assert.Contains("Exchange", Value(page, "//Field[@id='v.link1']"));
		}

		[Fact]
		public void LanguagePicksDocumentsTitlePartAndLanguageName()
		{
			foreach (string lang in new[] { "E", "TC", "SC" })
			{
				XmlDocument page = Render(Documents, lang);
				foreach (string section in ReportSections)
				{
					Assert.NotEmpty(Rows(page, section));
					foreach (XmlNode row in Rows(page, section))
					{
						// TC and SC both take the C- documents; the expected title is the shown
						// part cut to 65 characters for E and 35 for TC and SC.
						Assert.StartsWith(lang.Equals("E") ? "E-" : "C-", DocId(row));
						Assert.Equal(lang.Equals("E") ? "Results of the year beat expectations as rental income grows acro ..."
							: lang.Equals("TC") ? "中期業績勝預期，租金收入上升帶動盈利增長，維持買入評級，目標價上調百分 ..."
							: "Results of the year beat expectatio ...",
							row.SelectSingleNode("Col[1]/@value").Value);
						// Col[2] shows the language name's part for the session's language: first
						// for E, second for TC, third for SC.
						Assert.Equal(lang.Equals("E") ? "English" : lang.Equals("TC") ? "中文TC" : "中文SC", row.SelectSingleNode("Col[2]/@value").Value);
					}
				}
			}
		}

		[Fact]
		public void OperatorAndRestrictedGroupLoseSidePanelEntries()
		{
			// A login equal to the sLoginUser setting drops FAQ, Useful Link and the left home
			// links.
			string operatorPanel = Value(Render(HomeLinks, login: "operator"), "//Field[@id='v.link1']");
			Assert.DoesNotContain(">FAQ<", operatorPanel);
			Assert.DoesNotContain("Useful Link", operatorPanel);
			Assert.DoesNotContain("http://left", operatorPanel);

			// For this group id, only company and symbol links stay among the links checked.
			string restricted = Value(Render(HomeLinks, group: "e482ecef965a4561b3f6dc94233687fc"), "//Field[@id='v.link1']");
			Assert.Contains("javascript:companyLink()", restricted);
			Assert.Contains("javascript:symbolLink()", restricted);
			Assert.DoesNotContain("nontradeLink", restricted);
			Assert.DoesNotContain("analystLink", restricted);
			Assert.DoesNotContain("industryLink", restricted);
		}

		[Fact]
		public void NoActiveHomeLinksLeavesNewsAndLinksHeadingsOut()
		{
			// Both links have N as their third value, so neither heading appears.
			string link2 = Value(Render("insert into ewpi_homelink values ('U1','Upper-Right','N',1,'x','','','','',''), ('R1','Lower-Right','N',1,'y','','','','','');"), "//Field[@id='v.link2']");
			Assert.DoesNotContain(">News<", link2);
			Assert.DoesNotContain(">Links<", link2);
		}
	}
}
