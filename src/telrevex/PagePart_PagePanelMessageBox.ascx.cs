/*
 * Shows the message and return URL that the login handlers store in session before redirecting,
 * and removes each value after reading it so a refresh does not repeat it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace telrevex
{
	public class PagePart_PagePanelMessageBox : LanguageInit_UserControl
	{
		protected Literal ltl_Message;
		/// <summary>
		/// Left null when the session holds no MsgBoxUrl.
		/// </summary>
		protected string Url;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Session["MsgBoxUrl"] != null)
			{
				Url = Session["MsgBoxUrl"].ToString();
                Session.Remove("MsgBoxUrl");
			}

			if (Session["MsgBoxMessage"] != null)
			{
				ltl_Message.Text = Session["MsgBoxMessage"].ToString();
				Session.Remove("MsgBoxMessage");
			}
		}
	}
}
