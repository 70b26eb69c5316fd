/*
 * Shows the assembly version on the basic admin panel and offers a link that clears all cached
 * pages and then returns to the page the user came from.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using telrevex.Assembly;
using telrevex.Layout;
using Prirolor.DataHandle.OleDb;
namespace telrevex
{
    /// <summary>
    /// 基本
    /// </summary>
    public class AdminPart_AdminPanelBasic : LanguageInit_UserControl
    {
        protected Literal ltl_Version;
        protected LinkButton lbtn_SiteClose;
        protected LinkButton lbtn_CacheClear;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                ltl_Version.Text = new AssemblyInfo().AssemblyVersion;
                // The close-site link only shows an alert and returns false, so a browser running
                // this script makes no postback and the empty lbtn_SiteClose_Click is not reached.
                lbtn_SiteClose.Attributes.Add("onClick", "javascript:alert('You Can Not Close The Website!');return false;");
            }
        }
        protected void lbtn_SiteClose_Click(object sender, System.EventArgs e)
        {

        }
        protected void lbtn_CacheClear_Click(object sender, System.EventArgs e)
        {
            new BlogDefaultLayout().PageCacheClear("All");
            // Falls back to the current URL when the browser sent no referrer.
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }
    }
}
