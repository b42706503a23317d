/*
 * Three home-page sections (company reports, publications and industry reports) each narrow a
 * query and then reshape its result rows for display. infoPreDispatch builds a SQL condition from
 * the session's browse period, the product codes listed for the session's group, a section filter
 * and the current language. It writes that condition into the View/SQL/Where node.
 * infoPostDispatch reads the View/Data/Row nodes, drops the section when there are none, and sets
 * an HTML heading. It then rewrites each row's title, language label, view label and download
 * link, choosing language parts from pipe-separated values.
 */
using System;
using System.Xml;
using com.entree.elrono.globalSys;
using com.entree.utility;
using com.entree.kernel;
namespace com.entree.elrono.Home
{
	/// <summary>
	/// Restricts rows to the three company report product codes that oUtility exposes.
	/// </summary>
	public class HomeCompanyReport : entreeBO
	{
		public override void infoPreDispatch(XmlNode nd,string clipid)
		{
			globalSys.utility oUtility = new globalSys.utility(db,ocm);
			XmlNode ndWhere =  oXML.selectNode(".//View/SQL/Where",nd);
			string sWhere="";
			string stBrwPeriod= ocm.Session("browse_period");

            // An empty browse_period becomes "0" before parsing.
            if (stBrwPeriod.Equals("") ) stBrwPeriod="0";
            int iBrwPeriod;
            // Anything that is not a non-negative integer, such as "abc" or "-3", falls back to
            // "0". The string is pasted straight into dateadd below, so "6" gives dateadd(m ,-6,
            // getdate())<=rpt_date, which covers the last six months. "0" keeps only rows dated
            // now or later.
            if (!int.TryParse(stBrwPeriod, out iBrwPeriod) || iBrwPeriod < 0) stBrwPeriod = "0";
			string stGroupId=ocm.Session("groupid");
            // Quotes in the group id are doubled so it stays inside the literal, and a null id
            // becomes an empty string.
            db.Execute("Select product_code from ewpi_product_usergroup where ugid='"+(stGroupId ?? "").Replace("'", "''")+"';");
			string stUserProductList="";
            // The first code is written without a connector and each later one is prefixed with
            // Or. Codes A and B give " ed.product_code='A' Or ed.product_code='B'".
            if (db.next() )
            {
                stUserProductList += " ed.product_code='" + db.rs(1) + "'";
                while(db.next())
                {
                    stUserProductList += " Or ed.product_code='" + db.rs(1) + "'";
                }
            }
            
            // With no codes for the group, 1=0 is used; because every later condition is joined
            // with and, the clause then matches nothing.
            if (!stUserProductList.Equals("") )
                sWhere += " (" + stUserProductList + ") ";
            else
                sWhere += " 1=0 ";

			// Keeps only active documents of the three company report codes whose rpt_date falls
			// within the browse period.
			sWhere=sWhere+ " and ed.product_code in ('"+ oUtility.companyReport
				+ "','"+ oUtility.companyReportA +"','"+ oUtility.companyReportCo  
				+ "') and ed.doc_active='Y' and dateadd(m ,-"+ stBrwPeriod + ", getdate())<=rpt_date";
			// Only currLang "E" selects English documents; TC, SC and any other value select lang
			// 'C'.
			if(oUtility.currLang.Equals("E") )
				sWhere=sWhere+ " and ed.lang='E' ";
			else
				sWhere=sWhere+ " and ed.lang='C' ";


            // Replaces the Where node's text rather than appending to it.
            ndWhere.InnerText=sWhere;
		}
	
		public override void infoPostDispatch(XmlNode nd,string clipid)
		{
			globalSys.utility oUtility = new globalSys.utility(db,ocm);
			translation	oTrans = new translation(ocm,db);
			XmlNode nd_rows =  oXML.selectNode(".//View/Data/Row",nd);

			// A missing first Row means the query returned nothing, so the section node is
			// selected and removed.
			if(nd_rows==null)
			{ 
				oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeCompanyReport']",nd); 
				oXML.removeNode();
			}

			// The section is selected again so that the setAttr below, which names no node,
			// follows a selection of the section.
			oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeCompanyReport']",nd);

			// The cp heading is an HTML table with the translated title and a "more" link that
			// passes the company report code to moreReports.
			oXML.setAttr("cp",	         "<table border=0 width=100%><tr><td align=left class=section>"
				+ oTrans.getValue("home","Latest Company Reports")
				+"</td><td align=right class=homeTitleMore><a href=\"javascript:moreReports('"+ oUtility.companyReport + "')\">"
                + oTrans.getValue("home","more")
				+"</a></td></tr></table>");

			
			foreach(XmlNode nd_row in oXML.selectNodes(".//View/Data/Row",nd))
			{
				// Col[1] holds the title and Col[2] the language, each as '|'-separated parts, one
				// per language.
				XmlNode nd_lang = oXML.selectNode("Col[2]",nd_row);
				XmlNode nd_title = oXML.selectNode("Col[1]",nd_row);

				String strLang= oXML.getAttr("value",nd_lang);
				String strTitle= oXML.getAttr("value",nd_title);

				String[] titles=strTitle.Split('|');
				String[] langs=strLang.Split('|');

				string displayTitle="";
				// Rows whose first language part is "English" are cut at 65 characters, the rest at
				// 35, both with " ..." added. For example, an 80 character English title becomes
				// 65 + 4 = 69 characters.
				if(langs[0].Equals("English"))
				{
					displayTitle=titles[0];
                    if (displayTitle.Length > 65) displayTitle = displayTitle.Substring(0, 65) + " ...";
				}
				else
				{
					// For rows whose first language part is not "English", TC readers get title
					// part 1 and all others get part 0.
					if( oUtility.currLang.Equals("TC") ) 
					{	
						displayTitle=titles[1]; 
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
					}
					else 
					{	displayTitle=titles[0]; 
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
					}
				}
                oXML.setAttr("value", displayTitle, nd_title);
                

				// E shows language part 0, SC part 2, and any other language part 1.
				if(oUtility.currLang.Equals("E") || oUtility.currLang.Equals("SC")) 
				{
					if(oUtility.currLang.Equals("E"))
						oXML.setAttr("value",langs[0],nd_lang);
					else
						oXML.setAttr("value",langs[2],nd_lang);	
				}
				else
					oXML.setAttr("value",langs[1],nd_lang);	
				

				// Col[5] still holds the document id here; it is read before being overwritten
				// with the download link.
				XmlNode nd_download = oXML.selectNode("Col[5]",nd_row);
				XmlNode nd_view     = oXML.selectNode("Col[4]",nd_row);

				String docid=oXML.getAttr("value",nd_download);
				// The download link reuses the id read from Col[5], and its text is translated.
				oXML.setAttr("value","<a href=\"downloaddoc.aspx?docid="+docid+"&action=download\">"+oTrans.getValue("search","download")+"</a>",nd_download) ;
				oXML.setAttr("value", oTrans.getValue("search","view"),nd_view);
				// The title becomes a javascript view link for the same document id.
				oXML.setAttr("href","javascript:dlDoc('"+docid+"','view')",nd_title);
			}
		}

	}
    /// <summary>
    /// Same flow as the company reports section, but any document with show='Y' is kept instead of
    /// a fixed product code.
    /// </summary>
    public class News : entreeBO
    {
        public override void infoPreDispatch(XmlNode nd, string clipid)
        {
            globalSys.utility oUtility = new globalSys.utility(db, ocm);
            XmlNode ndWhere = oXML.selectNode(".//View/SQL/Where", nd);
            string sWhere = "";
            string stBrwPeriod = ocm.Session("browse_period");
            if (stBrwPeriod.Equals(""))
                stBrwPeriod = "0";
            int iBrwPeriod;
            if (!int.TryParse(stBrwPeriod, out iBrwPeriod) || iBrwPeriod < 0)
                stBrwPeriod = "0";
            string stGroupId = ocm.Session("groupid");
            // Group id is quote-doubled and null-coalesced exactly as in the other sections.
            db.Execute("Select product_code from ewpi_product_usergroup where ugid='" + (stGroupId ?? "").Replace("'", "''") + "';");
            string stUserProductList = "";
            if (db.next())
            {
                stUserProductList += " ed.product_code='" + db.rs(1) + "'";
                while (db.next())
                {
                    stUserProductList += " Or ed.product_code='" + db.rs(1) + "'";
                }
            }

            // 1=0 empties the result when the group has no products.
            if (!stUserProductList.Equals(""))
                sWhere += " (" + stUserProductList + ") ";
            else
                sWhere += " 1=0 ";

            // Requires ed.show='Y' and an active document whose rpt_date falls within the browse
            // period.
            sWhere = sWhere + " and ed.show='Y' and ed.doc_active='Y' and dateadd(m ," 
                + "-" + stBrwPeriod + ", getdate())<=rpt_date";
            if (oUtility.currLang.Equals("E"))
                sWhere = sWhere + " and ed.lang='E' ";
            else
                sWhere = sWhere + " and ed.lang='C' ";
            ndWhere.InnerText = sWhere;
        }


        public override void infoPostDispatch(XmlNode nd, string clipid)
        {
            globalSys.utility oUtility = new globalSys.utility(db, ocm);
            translation oTrans = new translation(ocm, db);
            XmlNode nd_rows = oXML.selectNode(".//View/Data/Row", nd);


            // No rows removes the News section node.
            if (nd_rows == null)
            {
                oXML.selectNode("//Section[@class='com.entree.elrono.Home.News']", nd);
                oXML.removeNode();
            }

            oXML.selectNode("//Section[@class='com.entree.elrono.Home.News']", nd);
            // The invariant culture keeps the '/' separators whatever the server culture, so the
            // fifth of March renders as 05/03 followed by the four-digit year.
            String stToday = DateTime.Today.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // The "more" link passes today's date to moreTodayReports rather than a product code.
            oXML.setAttr("cp", "<table name=hometablelist border=0 width=100%><tr><td align=left class=section>"
                + oTrans.getValue("home", "publications")
                + "</td><td align=right class=homeTitleMore><a class=\"homeTitleMore\" href=\"javascript:moreTodayReports('"
                + stToday
                + "')\" >"
                + oTrans.getValue("home", "more")
                + "</a></td></tr></table>");


            foreach (XmlNode nd_row in oXML.selectNodes(".//View/Data/Row", nd))
            {
                XmlNode nd_lang = oXML.selectNode("Col[2]", nd_row);
                XmlNode nd_title = oXML.selectNode("Col[1]", nd_row);

                String strLang = oXML.getAttr("value", nd_lang);
                String strTitle = oXML.getAttr("value", nd_title);

                String[] titles = strTitle.Split('|');
                String[] langs = strLang.Split('|');

                string displayTitle = "";
                // English-first rows are cut at 65 characters and others at 35, as in the company
                // reports section.
                if (langs[0].Equals("English"))
                {
                    displayTitle = titles[0];
                    if (displayTitle.Length > 65) displayTitle = displayTitle.Substring(0, 65) + " ...";
                }
                else
                {
                    if (oUtility.currLang.Equals("TC"))
                    {
                        displayTitle = titles[1];
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
                    }
                    else
                    {
                        displayTitle = titles[0];
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
                    }

                }

                oXML.setAttr("value", displayTitle, nd_title);

                // E shows language part 0, SC part 2, and anything else part 1.
                if (oUtility.currLang.Equals("E") || oUtility.currLang.Equals("SC"))
                {
                    if (oUtility.currLang.Equals("E"))
                        oXML.setAttr("value", langs[0], nd_lang);
                    else
                        oXML.setAttr("value", langs[2], nd_lang);
                }
                else
                    oXML.setAttr("value", langs[1], nd_lang);


                // Col[5] is read as the document id before it is replaced by the download link.
                XmlNode nd_download = oXML.selectNode("Col[5]", nd_row);
                XmlNode nd_view = oXML.selectNode("Col[4]", nd_row);

                String docid = oXML.getAttr("value", nd_download);
                oXML.setAttr("value", "<a href=\"downloaddoc.aspx?docid=" + docid + "&action=download\">" + oTrans.getValue("search", "download") + "</a>", nd_download);
                oXML.setAttr("value", oTrans.getValue("search", "view"), nd_view);
                oXML.setAttr("href", "javascript:dlDoc('" + docid + "','view')", nd_title);
            }
        }
    }

    /// <summary>
    /// Restricts rows to the single industry report code from oUtility.
    /// </summary>
    public class HomeIndustryReport : entreeBO
	{
		public override void infoPreDispatch(XmlNode nd,string clipid)
		{
			globalSys.utility oUtility = new globalSys.utility(db,ocm);
			XmlNode ndWhere =  oXML.selectNode(".//View/SQL/Where",nd);
			string sWhere="";
			string stBrwPeriod= ocm.Session("browse_period");

            if (stBrwPeriod.Equals("") ) stBrwPeriod="0";
            int iBrwPeriod;
            // Only a non-negative integer string survives to be embedded in dateadd.
            if (!int.TryParse(stBrwPeriod, out iBrwPeriod) || iBrwPeriod < 0) stBrwPeriod = "0";
			string stGroupId=ocm.Session("groupid");
			// Reads the product codes of the session's group, with quotes doubled in the id.
			db.Execute("Select product_code from ewpi_product_usergroup where ugid='"+(stGroupId ?? "").Replace("'", "''")+"';");
			string stUserProductList="";
			if (db.next() )
			{
				stUserProductList+=" ed.product_code='"+db.rs(1)+"'";
				while(  db.next() )
				{
					stUserProductList+=" Or ed.product_code='"+db.rs(1)+"'";
				}
			}

			// Falls back to 1=0 when the group has no product codes.
			if(!stUserProductList.Equals("") )
				sWhere += " (" + stUserProductList + ") ";
			else
				sWhere += " 1=0 ";
			
			// Unlike the company section, this matches one product code with = rather than an in
			// list.
			sWhere=sWhere+ " and ed.product_code='"+ oUtility.industryReport +"' and ed.doc_active='Y' and dateadd(m ,-"+ stBrwPeriod + ", getdate())<=rpt_date";
			// "E" gives English rows and every other language gives 'C' rows.
			if(oUtility.currLang.Equals("E") )
				sWhere=sWhere+ " and ed.lang='E' ";
			else
				sWhere=sWhere+ " and ed.lang='C' ";


			ndWhere.InnerText=sWhere;
		}
	
		public override void infoPostDispatch(XmlNode nd,string clipid)
		{
			globalSys.utility oUtility = new globalSys.utility(db,ocm);
			translation	oTrans = new translation(ocm,db);
			XmlNode nd_rows =  oXML.selectNode(".//View/Data/Row",nd);

			// The industry section is removed when no Row exists.
			if(nd_rows==null)
			{ 
				oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeIndustryReport']",nd); 
				oXML.removeNode();
			}

			oXML.selectNode("//Section[@class='com.entree.elrono.Home.HomeIndustryReport']",nd);

			// The heading's "more" link passes the industry report code to moreReports.
			oXML.setAttr("cp",	         "<table border=0 width=100%><tr><td align=left class=section>"
				+ oTrans.getValue("home","Latest Industry Reports")
				+"</td><td align=right class=homeTitleMore><a href=\"javascript:moreReports('"+ oUtility.industryReport + "')\">"
                + oTrans.getValue("home","more")
				+"</a></td></tr></table>");


			foreach(XmlNode nd_row in oXML.selectNodes(".//View/Data/Row",nd))
			{
				XmlNode nd_lang = oXML.selectNode("Col[2]",nd_row);
				XmlNode nd_title = oXML.selectNode("Col[1]",nd_row);

				String strLang= oXML.getAttr("value",nd_lang);
				String strTitle= oXML.getAttr("value",nd_title);

				String[] titles=strTitle.Split('|');
				String[] langs=strLang.Split('|');

				string displayTitle="";
				// Titles are cut at 65 characters for English-first rows and at 35 otherwise, each
				// with " ..." appended.
				if(langs[0].Equals("English"))
				{
					displayTitle=titles[0];
                    if (displayTitle.Length > 65) displayTitle = displayTitle.Substring(0, 65) + " ...";
				}
				else
				{
					if( oUtility.currLang.Equals("TC") ) 
					{	
						displayTitle=titles[1]; 
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
					}
					else 
					{	displayTitle=titles[0];
                        if (displayTitle.Length > 35) displayTitle = displayTitle.Substring(0, 35) + " ...";
					}

				}
                oXML.setAttr("value", displayTitle, nd_title);


				// E shows language part 0, SC part 2, and others part 1.
				if(oUtility.currLang.Equals("E") || oUtility.currLang.Equals("SC")) 
				{
					if(oUtility.currLang.Equals("E"))
						oXML.setAttr("value",langs[0],nd_lang);
					else
						oXML.setAttr("value",langs[2],nd_lang);	
				}
				else
					oXML.setAttr("value",langs[1],nd_lang);	
				

				XmlNode nd_download = oXML.selectNode("Col[5]",nd_row);
				XmlNode nd_view     = oXML.selectNode("Col[4]",nd_row);
                
				// The id is taken from Col[5] before that column is rewritten below.
				String docid=oXML.getAttr("value",nd_download);
				oXML.setAttr("value","<a href=\"downloaddoc.aspx?docid="+docid+"&action=download\">"+oTrans.getValue("search","download")+"</a>",nd_download) ;
				oXML.setAttr("value", oTrans.getValue("search","view"),nd_view);
				// The title links to the javascript view of the same document.
				oXML.setAttr("href","javascript:dlDoc('"+docid+"','view')",nd_title);
			}
		}

	}
	
}
