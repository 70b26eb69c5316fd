/*
 * Page head user control. Its load handler is empty, so the code adds no behaviour beyond its
 * LanguageInit_UserControl base.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace telrevex
{
    /// <summary>
    /// 页面 head 部分
    /// </summary>
    public partial class PageHead : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
