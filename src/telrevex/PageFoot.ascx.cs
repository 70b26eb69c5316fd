using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using telrevex.Assembly;

namespace telrevex
{
    /// <summary>
    /// 页面的底部 主要是页尾版权之处
    /// </summary>
    public partial class PageFoot : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Literals keep their text across postbacks, so the footer is built only on the first
            // load. The text comes from the assembly attributes.
            if (!Page.IsPostBack)
            {
                AssemblyInfo ai = new AssemblyInfo();
                ltl_Powered.Text = "<a href=\"http://www.blogsite.example/\" target=\"_blank\">" + ai.AssemblyCompany + " Version " + ai.AssemblyVersion + "</a>";
                ltl_Copyright.Text = ai.AssemblyCopyright;
            }
        }
    }
}
