/*
 * Runs the guestbook panel. On first load it lists entries newest first, paged and optionally
 * filtered by the q search term, binds the smilies list, and prefills name and email from the
 * CommUser cookie. On posting, btn_Save_Click validates the form, inserts the entry and redirects
 * back. The unfiltered entry list and the smilies come from application cache entries when
 * present. Get_Admin_Opt and Get_Reply_Style return per-entry markup and a CSS display value.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;
using telrevex.Layout;
using telrevex.CharsHandle;

namespace telrevex
{
	public class PagePart_PagePanelGBook : LanguageInit_UserControl
	{
		protected Literal ltl_Page_Head_Navigate;
		protected Repeater rptGBook;
		protected Literal ltl_Page_Foot_Navigate;
		protected Repeater rpt_Smilies;
		protected CheckBox chk_gb_hidden;
		protected TextBox txt_gb_username;
		protected TextBox txt_gb_Email;
		protected CheckBox chk_AutoLogin;
		protected TextBox txt_CheckCode;
		protected HtmlTextArea message;
		protected Button btn_Save;

		/// <summary>
		/// Link template: $T_...$ and $token$ are filled once in Page_Load, while $gb_id$ and
		/// $blogSkin$ are filled per entry in Get_Admin_Opt.
		/// </summary>
		private string Admin_Opt = @"<a href=""BlogEdit.aspx?act=GbEdit&id=$gb_id$"" title=""$T_edit$""><img src=""skins/$blogSkin$/images/icon_edit.gif"" alt=""$T_edit$"" /></a> |
<a href=""Item_Delete.ashx?act=MsgDelete&id=$gb_id$&token=$token$"" title=""$T_delete$"" onclick=""return confirm('$T_confirm_delete_comment$?')""><img src=""skins/$blogSkin$/images/icon_del.gif"" alt=""$T_delete$"" /></a> |";
		protected WebRuntime WebR = new WebRuntime();
		protected CharsHandle.CharsClass Chc = new CharsHandle.CharsClass();

		protected void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				string Page_Navigate = "";

				PagedDataSource pds = new PagedDataSource();
				DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
				
				// These replacements run before rptGBook.DataBind below, so any call to
				// Get_Admin_Opt during binding gets the translated text and the token.
				Admin_Opt = Admin_Opt.Replace("$T_edit$", lan.T_edit)
					.Replace("$T_delete$", lan.T_delete)
					.Replace("$T_confirm_delete_comment$", lan.T_confirm_delete_article)
					.Replace("$token$", UserModule.DeleteToken);
				btn_Save.Text = lan.T_post;

				int pageNum;
				// A missing or empty page parameter means page 1. A non-numeric one makes
				// Int32.Parse throw.
				if (Request.QueryString["page"] != null && Request.QueryString["page"] != "") { pageNum = Int32.Parse(Request["page"]); } else { pageNum = 1; }//现在页码
				string Request_q;
				if (Request.QueryString["q"] != null && Request.QueryString["q"] != "") { Request_q = Request.QueryString["q"]; } else { Request_q = ""; }

				// Search results bypass the cache and are never stored in it, so Page_GBook only
				// ever holds the full unfiltered list.
				if (Cache["Page_GBook"] == null || Request_q != "")
				{
					dh.TargetTableName = "GuestBook";
					dh.DbSelectArrayFields = "gb_postTime DESC";

					//搜索内容
					if (Request_q != "")
					{
						// Single quotes are doubled because the term is placed directly inside the
						// quoted SQL text.
						dh.DbConditionAdd("gb_content LIKE '%" + Request_q.Replace("'", "''") + "%'", "");
					}

					DataSet ds = dh.ExecuteDataSet();
					if (Request_q == "")
					{
						Cache.Insert("Page_GBook", ds);
					}
					pds.DataSource = ds.Tables[0].DefaultView;
					ds.Dispose();
					dh.Close();
				}
				else
				{
					pds.DataSource = ((DataSet)Cache["Page_GBook"]).Tables[0].DefaultView;
				}

				//处理用于导航的列表长度变量
				pds.AllowPaging = true;
				// The unboxing cast needs the cached listEntryPerPage value to be a boxed Int16;
				// any other stored type throws.
				pds.PageSize = (Int16)Cache["listEntryPerPage"];


				// Clamping keeps the zero-based index non-negative: page=0 or page=-2 shows page
				// 1, and page=3 with PageSize 10 starts at row index 20.
				if (pageNum < 1) { pageNum = 1; }
				pds.CurrentPageIndex = pageNum - 1;

				rptGBook.DataSource = pds;
				rptGBook.DataBind();

				// With no entries PageCount is 0, and both navigation literals keep their existing
				// text.
				if (pds.PageCount > 0)
				{
					//导航条
					if (Request_q == "")
					{
						Page_Navigate = WebR.Page_Navigate(pds.PageCount, pageNum, "&act=Gb");
					}
					else
					{
						// The URL-encoded q is added to the navigation links so later pages keep
						// the same search.
						Page_Navigate = WebR.Page_Navigate(pds.PageCount, pageNum, "&act=Gb&q=" + HttpUtility.UrlEncode(Request_q));
					}				
					ltl_Page_Head_Navigate.Text = Page_Navigate;
					ltl_Page_Foot_Navigate.Text = Page_Navigate;
				}

				//表情列表
				if (Cache["Page_Smilies"] == null)
				{
					// Reset runs before the same handle is set up for the smilies query.
					dh.Reset();
					dh.TargetTableName = "blog_Smilies";
					dh.DbSelectArrayFields = "sm_id";
					DataSet ds_Sm = dh.ExecuteDataSet();
					rpt_Smilies.DataSource = ds_Sm.Tables[0].DefaultView;
					Cache.Insert("Page_Smilies", ds_Sm);
					ds_Sm.Dispose();
				}
				else
				{
                    rpt_Smilies.DataSource = ((DataSet)Cache["Page_Smilies"]).Tables[0].DefaultView;
				}
				rpt_Smilies.DataBind();

				dh.Close();

				// The cookie holds the name, then '|', then the email, as written by
				// btn_Save_Click when the remember box is checked.
				if (Request.Cookies["CommUser"] != null)
				{
					string CommUser = Request.Cookies["CommUser"].Value;
					string[] CommUserArray = CommUser.Split('|');
					txt_gb_username.Text = CommUserArray[0];
					txt_gb_Email.Text = CommUserArray[1];

					chk_AutoLogin.Checked = true;
				}
			}
		}

		/// <summary>
		/// Collects one &lt;li&gt; per failed check, puts the incomplete-form line first, and
		/// passes the list through session to the error page. The cookie is saved, the row inserted
		/// and the cache cleared only when every check passes.
		/// </summary>
		protected void btn_Save_Click(object sender, EventArgs e)
		{
			string ErrMessage = "";
			string gb_content = message.Value;
			string gb_username = txt_gb_username.Text;
			string gb_Email = txt_gb_Email.Text;
			string CheckCode = txt_CheckCode.Text;
			byte gb_hidden;
			string Ip = Request.UserHostAddress;

			if (chk_gb_hidden.Checked == true) { gb_hidden = 1; } else { gb_hidden = 0; }
			if (gb_username.Trim() == "") { ErrMessage = string.Format("<li>{0}</li>", lan.T_username_invalid); }
			if (gb_Email.Trim() == "") { ErrMessage += string.Format("<li>{0}</li>", lan.T_email_invalid); }
			if (gb_content.Trim() == "") { ErrMessage += string.Format("<li>{0}</li>", lan.T_content_blank); }
			// The code must equal the session value CheckCode_msg. If that value is absent, the
			// cast yields null and any entered text fails.
			if (CheckCode != (string)Session["CheckCode_msg"]) { ErrMessage += string.Format("<li>{0}</li>", lan.T_scode_invalid); }

			if (ErrMessage != "")
			{
				ErrMessage = string.Format("<li>{0}</li>", lan.T_form_incomplete) + ErrMessage;

				Session["ErrMessage"] = ErrMessage;
				Session["ErrCategory"] = lan.T_login_error;
				Response.Redirect("BlogEdit.aspx?act=ErrMsg");
				return;
			}

			//将用户名和Email存至cookie
			if (chk_AutoLogin.Checked == true)
			{
				HttpCookie cookie = new HttpCookie("CommUser", gb_username + "|" + gb_Email);
				// Name and email are remembered for 100 days and split again in Page_Load.
				cookie.Expires = System.DateTime.Now.AddDays(100);
				Response.Cookies.Add(cookie);
			}

			DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
			dh.TargetTableName = "GuestBook";
			dh.DbParameterAdd("gb_content", gb_content, OleDbType.LongVarChar);
			dh.DbParameterAdd("gb_username", gb_username, OleDbType.VarChar);
			dh.DbParameterAdd("gb_Email", gb_Email, OleDbType.VarChar);
			dh.DbParameterAdd("gb_hidden", gb_hidden.ToString(), OleDbType.TinyInt);
			dh.DbParameterAdd("gb_ip", Ip, OleDbType.VarChar);
			dh.DbParameterAdd("gb_postTime", "NOW()");
			dh.ExecuteInsert();
			dh.Close();

			//清缓存
			new BlogDefaultLayout().PageCacheClear("Page");

			// Redirects to the referring page, or to this URL when there is no referrer, so the
			// browser reloads the page with a GET after the insert.
			Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
		}

		/// <summary>
		/// Returns the filled admin links only when UserModule.UserName is set, and an empty string
		/// otherwise; the skin name comes from the blogSkin cache entry.
		/// </summary>
		protected string Get_Admin_Opt(string gb_id)
		{
			if (UserModule.UserName != null)
			{
				return Admin_Opt.Replace("$gb_id$", gb_id).Replace("$blogSkin$", Cache["blogSkin"].ToString());
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Whitespace-only reply names count as empty, giving display:none so the reply block stays
		/// hidden.
		/// </summary>
		protected string Get_Reply_Style(string gb_replyUsername)
		{
			if (gb_replyUsername.Trim() != "")
			{
				return "display:block";
			}
			else
			{
				return "display:none";
			}
		}
	}
}
