namespace telrevex
{
    /// <summary>
    /// TrackbackList 的类。
    /// </summary>
    public partial class TrackbackList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm frm_Default;
        protected global::System.Web.UI.WebControls.Literal ltl_Page_Head_Navigate;
        protected global::System.Web.UI.WebControls.Repeater rptTrackback;
        protected global::System.Web.UI.WebControls.Literal ltl_Page_Foot_Navigate;
    }
}
