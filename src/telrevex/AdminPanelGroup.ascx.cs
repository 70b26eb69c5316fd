/*
 * User control for the group admin panel. Its load handler is empty, so the code here adds nothing
 * beyond the LanguageInit_UserControl base.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using telrevex.Layout;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
    public partial class AdminPart_AdminPanelGroup : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
