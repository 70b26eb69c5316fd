/*
 * Shows the most recent articles, newest post time first, limited to the cached recentArticleList
 * count. The result is cached under Page_NewArticle with no expiry set, so later loads bind from
 * the cache until that entry is removed.
 */
namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelNewArticle : LanguageInit_UserControl
    {
        protected System.Web.UI.WebControls.Repeater rptList;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (this.Cache["Page_NewArticle"] == null)
            {
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_Article";
                // recentArticleList must be stored as a boxed short, or this cast throws
                // InvalidCastException.
                dataHandle.DbSelectRecordCount = (short)this.Page.Cache["recentArticleList"];
                dataHandle.DbSelectRecordFields = "log_id, log_title";
                dataHandle.DbSelectArrayFields = "log_postTime DESC";
                DataSet dataSet = dataHandle.ExecuteDataSet();
                this.Cache.Insert("Page_NewArticle", dataSet);
                this.rptList.DataSource = dataSet.Tables[0].DefaultView;
                this.rptList.DataBind();
                dataSet.Dispose();
                dataHandle.Close();
            }
            else
            {
                this.rptList.DataSource = ((DataSet)this.Cache["Page_NewArticle"]).Tables[0].DefaultView;
                this.rptList.DataBind();
            }
        }
    }
}
