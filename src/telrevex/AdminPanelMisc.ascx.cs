/*
 * Page_Load is empty, so loading this admin control runs no data access or setup of its own beyond
 * LanguageInit_UserControl.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
    public partial class AdminPart_AdminPanelMisc : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

       
    }
}
