namespace telrevex
{
    /// <summary>
    /// AdminPart_AdminPanelSmilies 的类。
    /// </summary>
    public partial class AdminPart_AdminPanelSmilies
    {
        protected global::System.Web.UI.WebControls.Repeater rptList;
        protected global::System.Web.UI.WebControls.DropDownList ddl_Action;
        protected global::System.Web.UI.WebControls.Button btn_Execute;
    }
}
