namespace telrevex
{
    /// <summary>
    /// BlogEdit 的类。
    /// </summary>
    public partial class BlogEdit
    {
        protected global::System.Web.UI.WebControls.PlaceHolder phControl;
    }
}
