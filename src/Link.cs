/*
 * Fills the v.link2 field on the home page with two link lists from ewpi_homelink: Upper-Right
 * shown as News paragraphs, and Lower-Right as a bulleted Links list. For each list it counts
 * active rows and reads their ids in sort_order. For each id it reads the language's title and
 * link columns and looks up the title's text in _en_richtext through a second connection. Column
 * names follow the utility helper's language: cp and link for E, cp_tc and link_tc for TC, cp_sc
 * and link_sc otherwise.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Collections;
using Microsoft.CSharp;
using com.entree.kernel;
using com.entree.elrono.globalSys;
using com.entree.utility;

namespace com.entree.elrono.Home
{
	public class Link : entreeBO 
	{
		public override void infoPreDispatch(XmlNode nd, string clipid)
		{
		}

		public override void infoPostDispatch(XmlNode nd, string clipid)
		{
			globalSys.utility sysUtil=new globalSys.utility(db,ocm);
			translation trans=new translation(ocm,db);
			// The second connection lets the rich text query run while db still holds the
			// ewpi_homelink row whose link column is read afterwards.
			DB db1=new DB(ocm);

			string link="";
			string title="";
			string link_detail="";

			ArrayList sequence=new ArrayList(); 

			//column names by language
			if(sysUtil.currLang.Equals("E")){
				title="cp";
				link="link";
			}else if(sysUtil.currLang.Equals("TC")){
				title="cp_tc";
				link="link_tc";

			}else{
				title="cp_sc";
				link="link_sc";

			}


			//set Link2 <Field>
			oXML.selectNode("//Field[@id='v.link2']");

			string strLink2Block="";

			strLink2Block="<TABLE border=0 CELLPADDING=0 CELLSPACING=5><TBODY>";

			db.Execute("select count(*) from ewpi_homelink where type='Upper-Right' and active='Y'");
			int icnt=0;
			if(db.next()){
				// An empty count leaves icnt at 0. A list with no active rows adds nothing.
				if(!db.rs(1).Equals("")){
					icnt=Convert.ToInt32(db.rs(1));
				}
			}

			if(icnt>0){
				db.Execute("select link_id from ewpi_homelink where type='Upper-Right' and active='Y' order by sort_order");
				while(db.next()){
					sequence.Add(db.rs(1));
				}
				// News entries go as paragraphs into one cell rather than as separate rows.
				strLink2Block=strLink2Block+"<TR class=bls_tr><TD vAlign=top align=left height=3 colspan=2 bgcolor=\"#F5F5F5\">"+trans.getValue("home","News")+"</TD></TR>";
				strLink2Block+="<TR class=bls_tr><TD vAlign=top align=left height=3>";
				for(int x=0;x<sequence.Count;x++){
					link_detail="";
					db.Execute("select "+title+" , "+link+" from ewpi_homelink where type='Upper-Right' and active='Y' and link_id='"+SqlText(sequence[x])+"'");				
					if(db.next()){

						db1.Execute("select text from _en_richtext where id='"+SqlText(db.rs(title))+"'");
						if(db1.next()){

							link_detail = db1.rs(1);
							link_detail =link_detail.Replace("<P>","").Replace("</P>","");

							strLink2Block+="<P><class=bls>"+link_detail+"</P>";

						}
					}
				}
  
				// If Upper-Right has no active rows, the table opened first stays open and takes
				// the Lower-Right rows. Either way, exactly one table is open for them.
				strLink2Block+="</TD></TR><TR class=bls_tr><TD vAlign=top align=left height=30>&nbsp; </TD> </Tr>";
				strLink2Block+="</TBODY></TABLE>";
				// Opens the table that is closed after the Lower-Right block.
				strLink2Block+="<TABLE border=0 CELLPADDING=0 CELLSPACING=5><TBODY>";
			}


			// Empties the Upper-Right ids so the Lower-Right list starts fresh.
			sequence.Clear();

			db.Execute("select count(*) from ewpi_homelink where type='Lower-Right' and active='Y'");
			icnt=0;
			if(db.next()){
				if(!db.rs(1).Equals("")){
					icnt=Convert.ToInt32(db.rs(1));
				}
			} 
			if(icnt>0){
				db.Execute("select link_id from ewpi_homelink where type='Lower-Right' and active='Y' order by sort_order");
				while(db.next()){
					sequence.Add(db.rs(1));
				}
				strLink2Block+="<TR class=bls_tr><TD vAlign=top align=left height=3 colspan=2 bgcolor=\"#F5F5F5\">"+trans.getValue("home","Links")+"</TD></TR>";


				for(int x=0;x<sequence.Count;x++){
					link_detail="";
					db.Execute("select "+title+" , "+link+" from ewpi_homelink where type='Lower-Right' and active='Y' and link_id='"+SqlText(sequence[x])+"'");				
					if(db.next()){

						db1.Execute("select text from _en_richtext where id='"+SqlText(db.rs(title))+"'");
						if(db1.next()){

							link_detail = db1.rs(1);
							link_detail =link_detail.Replace("<P>","").Replace("</P>","");
							
							// Each Lower-Right entry is a row with a bullet image and an anchor.
							// Its href is the language link column, and its text is the rich text
							// with <P> tags stripped. Ids without a rich text row are skipped.
							strLink2Block+="<TR  class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.gif\" align=\"top\" ></TD><TD vAlign=top align=left><A class=bls href=\""+db.rs(link)+"\" target=_#>"+link_detail+"</A></TD></TR>";
						}
					}
				}
			}
			strLink2Block+="</TBODY></TABLE>";

			// Writes to the v.link2 field selected at the start.
			oXML.setAttr("value",strLink2Block);
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside its quoted SQL literal. A null value
		/// becomes an empty string.
		/// </summary>
		private static string SqlText(object value)
		{
			return Convert.ToString(value).Replace("'","''");
		}
	}
}
