/*
 * Displays the error category and message that the guestbook, search and login handlers put in
 * session before redirecting, and removes each value after reading it so it is shown only once.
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
	public class PagePart_PagePanelErrorMessage : LanguageInit_UserControl
	{
		protected Literal ltl_ErrCategory;
		protected Literal ltl_ErrMessage;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Session["ErrCategory"] != null)
			{
				ltl_ErrCategory.Text = Session["ErrCategory"].ToString();
				Session.Remove("ErrCategory");
			}
			if (Session["ErrMessage"] != null)
			{
				ltl_ErrMessage.Text = Session["ErrMessage"].ToString();
				Session.Remove("ErrMessage");
			}
		}
	}
}
