/*
 * Builds the left-hand panel of the home page after login. It reads the user's profile row and
 * picks per-language page names, column names and a welcome image from the utility helper's
 * current language. It fills the v.welcome and v.date fields and clears v.loginid. It then writes
 * one HTML string of two tables into v.link1. That string holds a Quick Function list trimmed by
 * user group and an Information list of popup pages. For non-operator logins it also holds the
 * active LEFT links from ewpi_homelink, with their text looked up in _en_richtext. Nothing is done
 * before dispatch.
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

namespace com.entree.elrono.Home  {
	public class HomeLogin : entreeBO  {

		public override void infoPreDispatch(XmlNode nd, string clipid)
		{
		}

		public override void infoPostDispatch(XmlNode nd, string clipid)
		{
			globalSys.utility sysUtil=new globalSys.utility(db,ocm);
			translation trans=new translation(ocm,db);

			// A second connection is used for the rich text lookups. This lets db keep its current
			// ewpi_homelink row while the nested query runs, so db.rs(link) can still be read
			// afterwards.
			DB db1=new DB(ocm);
			string uid=ocm.Session("UID");
			string firstname="";
			string lastname="";
			string cname_tc="";
			string cname_sc="";

			string username="";
			string disclaimer_url="";
			string FAQ_url="";
			string contactUs_url="";
			string AboutUs_url="";
			string privacy_url="";
			string title="";
			string link="";
			string welcomeImg="";
			string link_detail="";

			ArrayList sequence=new ArrayList(); 

			//setting login userGroup
			bool isOperator=false;
			// An operator login is one whose _LoginID argument equals the application value
			// sLoginUser. Such logins skip the FAQ entry and the whole useful link list.
			if(ocm.argv("_LoginID")==ocm.Application("sLoginUser")){ // if login user is operator then UI will change to operator login style
				isOperator=true;
			}

			//setting user Info
			db.Execute("Select *  from ewpi_userprofile where userprofile_id='"+SqlText(uid)+"';");
			// If no profile row matches the session UID, the name fields stay empty.
			if(db.next()){
				firstname=db.rs("firstname");
				lastname=db.rs("lastname");

				cname_tc=db.rs("cname_tc");
				cname_sc=db.rs("cname_sc");
			}
			
			//assign user name 
			if(sysUtil.currLang.Equals("E")){
				// English uses first and last name and page names with no suffix. title and link
				// name the ewpi_homelink columns read later: cp and link.
				username=firstname+" "+lastname;

				disclaimer_url="disclaimer.htm";
				FAQ_url="FAQ.htm";
				contactUs_url="contact.htm";
				AboutUs_url="aboutus.htm";
				privacy_url="privacy.htm";
			
				title="cp";
				link="link";

				welcomeImg="home_netv_1.png";
			}else if(sysUtil.currLang.Equals("TC")){
			
				// TC uses the _tc pages and columns and shows cname_tc, falling back to first and
				// last name when it is empty. The final branch does the same with _sc for every
				// other language code.
				disclaimer_url="disclaimer_tc.htm";
				FAQ_url="FAQ_tc.htm";
				contactUs_url="contact_tc.htm";
				AboutUs_url="aboutus_tc.htm";
				privacy_url="privacy_tc.htm";


				title="cp_tc";
				link="link_tc";
			
				welcomeImg="home_netv_1tc.gif";

				if(!cname_tc.Equals("")){
					username=cname_tc;
				}else{
					username=firstname+" "+lastname;
				}
			
			}else{
				
				disclaimer_url="disclaimer_sc.htm";
				FAQ_url="FAQ_sc.htm";
				contactUs_url="contact_sc.htm";
				AboutUs_url="aboutus_sc.htm";
				privacy_url="privacy_sc.htm";


				title="cp_sc";
				link="link_sc";
				
				welcomeImg="home_netv_1sc.gif";

				if(!cname_sc.Equals("")){
					username=cname_sc;
				}else{
					username=firstname+" "+lastname;
				}
			}


			//set welcome <field> value - name
			oXML.selectNode("//Field[@id='v.welcome']");
			// Writes to the v.welcome field selected just above. The image tag points at the
			// language's welcome picture.
			oXML.setAttr("value","<img src=../images/"+welcomeImg+">");

			// XmlNode.RemoveAll strips every attribute and child of the v.loginid field.
			oXML.selectNode("//Field[@id='v.loginid']").RemoveAll();


			//set last login  - today
			string today=System.DateTime.Today.ToString("dd/MM/yyyy",System.Globalization.CultureInfo.InvariantCulture);  
			// The invariant culture keeps the date as two-digit day, two-digit month and
			// four-digit year, separated by slashes, whatever the server's locale.
			oXML.selectNode("//Field[@id='v.date']");
			oXML.setAttr("value",today);


			//set user group access right for this user
			string groupId=ocm.Session("groupid");


			//set Link1 <Field>

			oXML.selectNode("//Field[@id='v.link1']");
  
			// Everything from here is appended to one string. The setAttr at the end writes it
			// into v.link1, the field selected above.
			string strLink1Block="";
			strLink1Block="<TABLE border=0 CELLPADDING=0 CELLSPACING=5><TBODY>";
			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left height=3 colspan=2 bgcolor=\"#F5F5F5\" style=\"font-size:14px;font-weight:bold;\">"+trans.getValue("home","Quick Function")+"</TD></TR>";	
			// The same group id check guards three entries. Any other group sees the non-tradable
			// share reform, analyst and sector entries. That group sees only the company and
			// symbol searches.
			if(!groupId.Equals("e482ecef965a4561b3f6dc94233687fc")){
				// The objid of the application described as Non Tradable Share Reform is passed to
				// nontradeLink.
				db.Execute("select objid from _en_application where description='Non Tradable Share Reform'");
				db.next();
				strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
				strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:nontradeLink('"+db.rs("objid")+"')\" class=bls><font color=#B6002A><b>"+trans.getValue("home","View Non-tradable Share Reform")+"</b></font></A></TD></TR>";	
			}

			if(!groupId.Equals("e482ecef965a4561b3f6dc94233687fc")){
				strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
				strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:analystLink()\" class=bls>"+trans.getValue("home","Search By Analyst")+"</A></TD></TR>";	
			}
		  
			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
			strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:companyLink()\" class=bls>"+trans.getValue("home","Search By Company")+"</A></TD></TR>";

			if(!groupId.Equals("e482ecef965a4561b3f6dc94233687fc")){
				strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
				strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:industryLink()\" class=bls>"+trans.getValue("home","Search By Sector")+"</A></TD></TR>";	
			}

			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
			strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:symbolLink()\" class=bls>"+trans.getValue("home","Search By Stock Code/Symbol")+"</A></TD></TR>";	


			strLink1Block+="<TR class=bls_tr><TD vAlign=top colspan=2 align=left height=30>&nbsp; </TD> </Tr>";

			// Each Information entry opens through htmlpopup with the language's page name, for
			// example FAQ_tc.htm for TC users.
			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left height=3 colspan=2 bgcolor=\"#F5F5F5\" style=\"font-size:14px;font-weight:bold;\">"+trans.getValue("home","Information")+"</TD></TR>";
			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
			strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:htmlpopup('"+AboutUs_url+"')\" class=bls>"+trans.getValue("home","About Us")+"</A></TD></TR>";		
		
			if(!isOperator){
				strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
				strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:htmlpopup('"+FAQ_url+"')\" class=bls>"+trans.getValue("home","FAQ")+"</A></TD></TR>";		
			}

			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
			strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:htmlpopup('"+disclaimer_url+"')\" class=bls>"+trans.getValue("home","disclaimer")+"</A></TD></TR>";	

			strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD>";
			strLink1Block+="<TD vAlign=top align=left><A href=\"javascript:htmlpopup('"+privacy_url+"')\" class=bls>"+trans.getValue("home","privacy")+"</A></TD></TR>";

			strLink1Block+="<TR> <TD vAlign=top colspan=2 align=left height=30>&nbsp; </TD> </Tr>";

			strLink1Block+="</TBODY></TABLE>";
  


			//set Link2 <Field>

			strLink1Block+="<TABLE border=0 CELLPADDING=0 CELLSPACING=5><TBODY>";
			// Non-operators get a Useful Link table. Operators get an empty second table, so the
			// string always ends with two tables.
			if(!isOperator){ 	
				// The count covers LEFT rows whether active or not. A positive count leads to
				// reading only the active ids, ordered by sort_order, into sequence.
				db.Execute("select count(*) from ewpi_homelink where type='LEFT'");
				int icnt=0;
				if(db.next()){
					icnt=Convert.ToInt32(db.rs(1));
				} 

				if(icnt>0){
					db.Execute("select link_id from ewpi_homelink where type='LEFT' and active='Y' order by sort_order");
					while(db.next()){
						sequence.Add(db.rs("link_id"));
					}
				

					strLink1Block+="<TR class=bls_tr><TD vAlign=top align=left height=3 colspan=2 bgcolor=\"#F5F5F5\" style=\"font-size:14px;font-weight:bold;\">"+trans.getValue("home","Useful Link")+"</TD></TR>";
					for(int x=0;x<sequence.Count;x++){
						link_detail="";
						// title and link are column names chosen by language, so for TC this
						// selects cp_tc and link_tc for that id.
						db.Execute("select "+title+" , "+link+" from ewpi_homelink where type='LEFT' and active='Y' and link_id='"+SqlText(sequence[x])+"'");				
						if(db.next()){

							// The title column holds an _en_richtext id. Its text, with <P> and
							// </P> removed, becomes the anchor text, and the row's language link
							// column becomes the href. An id with no rich text row adds nothing.
							db1.Execute("select text from _en_richtext where id='"+SqlText(db.rs(title))+"'");
							if(db1.next()){

								link_detail = db1.rs(1);
								link_detail =link_detail.Replace("<P>","").Replace("</P>","");
							
								strLink1Block+="<TR  class=bls_tr><TD vAlign=top align=left width=8><IMG height=10 alt=\"\" src=\"../images/dalrerel/bullet2.png\" align=\"top\" ></TD><TD vAlign=top align=left><A class=bls href=\""+db.rs(link)+"\" target=_#>"+link_detail+"</A></TD></TR>";
							}
						}
					}
				}
			}
			strLink1Block+="</TBODY></TABLE>";

			// Stores the whole panel, both tables, into v.link1.
			oXML.setAttr("value",strLink1Block);




		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal. A null value
		/// becomes an empty string.
		/// </summary>
		private static string SqlText(object value)
		{
			return Convert.ToString(value).Replace("'","''");
		}

	}
}// end namespace
