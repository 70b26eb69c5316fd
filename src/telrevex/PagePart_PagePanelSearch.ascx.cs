/*
 * Renders a search box with localized labels. On submit it sends the keyword, URL-encoded in a q
 * query parameter, to the list page that matches the chosen search type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
	public class PagePart_PagePanelSearch : LanguageInit_UserControl
	{
		protected TextBox q;
		protected DropDownList searchType;
		protected Button search;

		protected void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				search.Text = lan.T_search;
				// These index writes need the drop-down to declare at least four items.
				searchType.Items[0].Text = lan.T_articles;
				searchType.Items[1].Text = lan.T_comments;
				searchType.Items[2].Text = lan.T_guestbook;
				searchType.Items[3].Text = lan.T_trackbacks;
				// When the client-side doSearch returns false, the postback is cancelled and
				// search_Click does not run.
				search.Attributes.Add("onClick", "return doSearch()");
			}
		}

		protected void search_Click(object sender, EventArgs e)
		{
			// Response.Redirect ends the response here, so a short keyword never reaches the
			// switch: "ab " trims to length 2 and is rejected, while "abc" passes.
			if (q.Text.Trim().Length < 3)
			{
				Session["ErrMessage"] = "<li>Keyword length must greater than 3 chars.</li>";
				Session["ErrCategory"] = lan.T_search;
				Response.Redirect("BlogEdit.aspx?act=ErrMsg");
			}
			// A value that matches no case causes no redirect, and the page simply renders again.
			switch (searchType.SelectedValue)
			{
				case "articles":
					Response.Redirect("Default.aspx?q=" + Server.UrlEncode(q.Text));
					break;
				case "comments":
					Response.Redirect("Default.aspx?act=Comment&q=" + Server.UrlEncode(q.Text));
					break;
				case "guestbook":
					Response.Redirect("Default.aspx?act=Gb&q=" + Server.UrlEncode(q.Text));
					break;
				case "trackbacks":
					Response.Redirect("Trackback.aspx?act=List&q=" + Server.UrlEncode(q.Text));
					break;
			}
		}
	}
}
