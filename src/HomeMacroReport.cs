/*
 * Builds the home page section for the latest macro, strategy and monthly reports. Before dispatch
 * it writes the View/SQL/Where text from the browse period in the session, the group's permitted
 * products and the current language. After dispatch it rewrites each View/Data Row. Titles are cut
 * by language, the pipe-separated language label is narrowed to one entry, and the document id in
 * Col[5] becomes download and view links. The heading's more link passes the utility helper's
 * marcoStrategyReport code.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using Microsoft.CSharp;
using com.entree.kernel;
using com.entree.utility;
using com.entree.elrono.globalSys;

namespace com.entree.elrono.Home  {
	public class HomeMacroReport : entreeBO  {

		
		public override void infoPreDispatch(XmlNode nd, string clipid)
		{


			globalSys.utility sysUtil=new globalSys.utility(db,ocm);
			XmlNode where=oXML.selectNode(".//View/SQL/Where",nd);

			//condition search
			string strWhere="";

			//period
			string browse_period=ocm.Session("browse_period"); //month
			// A blank or non-numeric browse_period falls back to 0 months, leaving only rows dated
			// from the current time on.
			if(browse_period.Equals(""))
				browse_period="0";
			int periodMonths;
			if(!int.TryParse(browse_period, out periodMonths))
				browse_period="0";

			//permission
			string grpId=ocm.Session("groupid");
			db.Execute("Select product_code from ewpi_product_usergroup where ugid='"+SqlText(grpId)+"';");

			string productList="";
			// Each permitted product adds one equality test, joined by Or. Three products yield
			// three tests inside one pair of brackets.
			if(db.next()){
				productList = productList+ " ed.product_code='"+SqlText(db.rs(1))+ "'";
				while(db.next()){
					productList = productList+" Or ed.product_code='"+SqlText(db.rs(1))+"'";
				}
			}

			// With no permitted products, 1=0 filters out everything. Otherwise the product must
			// also be monthly or ms_rpt, so only those of the two the group holds can match. The
			// document must be active and dated within the period. The lang test is E for E users
			// and C for all others.
			if(!productList.Equals(""))
				strWhere= strWhere+ " ("+productList+") ";
			else
				strWhere+=" 1=0 ";
			
			//product ex.monthly, equity, ms_rpt
			
			strWhere = strWhere+ " and ed.product_code  in ('monthly', 'ms_rpt') and ed.doc_active='Y' and dateadd(m ,-"+browse_period+", getdate())<=rpt_date ";

			//language
			if(sysUtil.currLang.Equals("E"))			
				strWhere+=" and ed.lang='E' ";
			else
				strWhere+=" and ed.lang='C' ";


			where.InnerText = strWhere;
			
		}

		public override void infoPostDispatch(XmlNode nd, string clipid)
		{
			
			globalSys.utility sysUtil=new globalSys.utility(db,ocm);
			translation trans=new translation(ocm,db);

			XmlNode firstRow=oXML.selectNode(".//View/Data/Row",nd);

			// When the view returned no rows, the section for this class is removed.
			if(firstRow==null){//nohit

				oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeMacroReport']",nd);
				oXML.removeNode();
			}

			oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeMacroReport']",nd);
			// The heading is stored in the cp attribute as an HTML table with a translated title
			// and a more link.
			oXML.setAttr("cp","<table border=0 width=100%><tr><td align=left class=section>"+trans.getValue("home","Latest Macro and Strategy/Monthly Reports")+"</td><td align=right class=homeTitleMore><a href=\"javascript:moreReports('"+sysUtil.marcoStrategyReport+"')\">"+trans.getValue("home","more")+"</a></td></tr></table>");


			foreach(XmlNode dataRow in oXML.selectNodes(".//View/Data/Row",nd)){

				XmlNode langNode=oXML.selectNode("Col[2]",dataRow);
				XmlNode titlenode=oXML.selectNode("Col[1]",dataRow);

				string langValue=oXML.getAttr("value",langNode);
				string titleValue=oXML.getAttr("value",titlenode);

				// Both Col[1] and Col[2] are split on '|'. The title at index 1 serves TC readers,
				// and index 0 serves everyone else.
				string[] titles=titleValue.Split('|');
				string[] lang=langValue.Split('|');

				string strTitle = "";
				// English documents allow 65 characters before truncation; others allow 35. A
				// 50-character non-English title becomes 35 characters plus " ...".
				if(lang[0].Equals("English")){
					strTitle =titles[0];
					if(strTitle.Length>65)strTitle=strTitle.Substring(0,65)+" ...";
				
				}else if(sysUtil.currLang.Equals("TC")){
					strTitle =titles[1];
					if(strTitle.Length>35)strTitle=strTitle.Substring(0,35)+" ...";

				}else{
					strTitle =titles[0];
					if(strTitle.Length>35)strTitle=strTitle.Substring(0,35)+" ...";
				}

				oXML.setAttr("value", strTitle, titlenode);

					
				// The language cell keeps one label: index 0 for E, 2 for SC, and 1 for TC or any
				// other code.
				if(sysUtil.currLang.Equals("E") || sysUtil.currLang.Equals("SC")){
					if(sysUtil.currLang.Equals("E")){
						oXML.setAttr("value",lang[0],langNode);
					}else{//sc
						oXML.setAttr("value",lang[2],langNode);
					}
				}else{
					oXML.setAttr("value",lang[1],langNode);
				}

				//view report link
				XmlNode downloadNode=oXML.selectNode("Col[5]",dataRow);
				// The id read from Col[5] feeds three outputs: the download anchor that replaces
				// Col[5], nothing in Col[4] beyond the translated view label, and the dlDoc href
				// placed on the title cell.
				XmlNode viewNode=oXML.selectNode("Col[4]",dataRow);
				string docid=oXML.getAttr("value",downloadNode);
				oXML.setAttr("value","<a href=\"downloaddoc.aspx?docid="+docid+"&action=download\">"+trans.getValue("search","download")+"</a>",downloadNode);
				oXML.setAttr("value",trans.getValue("search","view"),viewNode);
				oXML.setAttr("href","javascript:dlDoc('"+docid+"','view')",titlenode);

			}//for

		}//end post

		/// <summary>
		/// Doubles single quotes for use inside quoted SQL literals; null becomes empty.
		/// </summary>
		private static string SqlText(object value)
		{
			return Convert.ToString(value).Replace("'","''");
		}

	}//end class HomeMacroReport


}//end namespace
