/*
 * Full-page login form with a choice of how long to stay signed in. Signed-in users are sent to
 * Default.aspx, and others get localized labels. On submit it checks the fields and the
 * CheckCode_login session value, then matches the name and sliced MD5 hash against blog_User. On a
 * match it sets the user cookie with an expiry from the chosen option and redirects to the message
 * page. Any failure goes to the error page through session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
	public class PagePart_PagePanelUserLogin : LanguageInit_UserControl
	{
		protected TextBox txt_UserName;
		protected TextBox txt_Password;
		protected TextBox txt_CheckCode;
		protected RadioButtonList rbtnl_CookiesDay;
		protected Button btn_Login;
		protected HtmlForm frm_Login;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				if (UserModule.UserName != null)
				{
					// Response.Redirect ends the response, so the labels below are set only for
					// visitors who are not signed in.
					Response.Redirect("Default.aspx");
				}

				// The list needs at least three items. Their values are parsed as integers in
				// btn_Login_Click.
				rbtnl_CookiesDay.Items[0].Text = lan.T_disabled;
				rbtnl_CookiesDay.Items[1].Text = "1" + lan.T_month;
                rbtnl_CookiesDay.Items[2].Text = "1" + lan.T_year;
				btn_Login.Text = lan.T_login;
			}
		}

		protected void btn_Login_Click(object sender, EventArgs e)
		{
			string ErrMessage = "";
			string UserName = txt_UserName.Text;
			string Password = txt_Password.Text;
			// The selected value must be an integer or int.Parse throws. With no selection,
			// SelectedValue is empty and the parse throws as well.
			int CookiesDay = int.Parse(rbtnl_CookiesDay.SelectedValue);
			string CheckCode = txt_CheckCode.Text;


			if (UserName.Trim() == "") { ErrMessage = string.Format("<li>{0}</li>", lan.T_username_invalid); }
			if (Password.Trim() == "") { ErrMessage += string.Format("<li>{0}</li>", lan.T_password_invalid); }
			if (CheckCode != (string)Session["CheckCode_login"]) { ErrMessage += string.Format("<li>{0}</li>", lan.T_scode_invalid); }

			if (ErrMessage != "")
			{
				ErrMessage = string.Format("<li>{0}</li>", lan.T_form_incomplete) + ErrMessage;
				Session["ErrMessage"] = ErrMessage;
				Session["ErrCategory"] = lan.T_login_error;
				Response.Redirect("BlogEdit.aspx?act=ErrMsg");
				return;
			}

			// Takes the same 20-character slice from index 5 of the MD5 hex digest as the panel
			// login does.
			Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "md5").Substring(5, 20).Trim();

			DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
			dh.TargetTableName = "blog_User";
			dh.DbConditionAdd("user_name", UserName, OleDbType.VarChar);
			dh.DbConditionAdd("user_password", Password, OleDbType.VarChar);
			if (dh.ExecuteHasRows())
			{
				dh.Close();

				HttpCookie cookie = new HttpCookie("blUser", UserName);
				// A value of 1 gives a browser-session cookie with no expiry. Any other value is a
				// day count, so 30 makes the cookie expire 30 days from now.
				if (CookiesDay == 1)
				{
					cookie.Expires = System.DateTime.MinValue;
				}
				else
				{
					cookie.Expires = System.DateTime.Now.AddDays(CookiesDay);
				}

				// UserModule.UserCookie receives the cookie before it is added to the response.
				Response.Cookies.Add(UserModule.UserCookie(cookie));

				// The message page gets the referrer, or this URL when there is none, as its
				// return link.
				Session["MsgBoxUrl"] = (Request.UrlReferrer ?? Request.Url).ToString();
				Session["MsgBoxMessage"] = lan.T_login_already;
				Response.Redirect("BlogEdit.aspx?act=MsgBox");
				return;
			}
			else
			{
				dh.Close();

				ErrMessage = string.Format("<li>{0}</li>", lan.T_form_incomplete);
				ErrMessage += string.Format("<li>{0}</li>", lan.T_login_fail);
				Session["ErrMessage"] = ErrMessage;
				Session["ErrCategory"] = lan.T_login_error;
				Response.Redirect("BlogEdit.aspx?act=ErrMsg");
			}

		}
	}
}
