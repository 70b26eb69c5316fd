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
		protected string Url;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Cache["MsgBoxUrl"] != null)
			{
				Url = Cache["MsgBoxUrl"].ToString();
                Cache.Remove("MsgBoxUrl");
			}

			if (Cache["MsgBoxMessage"] != null)
			{
				ltl_Message.Text = Cache["MsgBoxMessage"].ToString();
				Cache.Remove("MsgBoxMessage");
			}
		}
	}
}
