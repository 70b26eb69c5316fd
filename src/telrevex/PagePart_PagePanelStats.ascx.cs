/*
 * Shows site totals: article, comment and trackback counts, the stored visitor count, and the
 * OnlineUser application value. The three counts are cached together under Page_Stats as one
 * pipe-separated string. The visitor count and online users are read fresh on every load, so the
 * data handle is opened even on a cache hit.
 */
namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelStats : LanguageInit_UserControl
    {
        protected System.Web.UI.WebControls.Literal ltl_Log;
        protected System.Web.UI.WebControls.Literal ltl_Comment;
        protected System.Web.UI.WebControls.Literal ltl_TrackBacks;
        protected System.Web.UI.WebControls.Literal ltl_Visitor;
        protected System.Web.UI.WebControls.Literal ltl_OnlineUser;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
            string logCount;
            string commentCount;
            string trackbackCount;
            if (this.Cache["Page_Stats"] == null)
            {
                dataHandle.TargetTableName = "blog_Article";
                dataHandle.DbSelectRecordFields = "VCount";
                logCount = dataHandle.ExecuteRecordCount().ToString();
                dataHandle.Reset();
                dataHandle.TargetTableName = "blog_Comment";
                dataHandle.DbSelectRecordFields = "VCount";
                commentCount = dataHandle.ExecuteRecordCount().ToString();
                dataHandle.Reset();
                dataHandle.TargetTableName = "blog_Trackback";
                dataHandle.DbSelectRecordFields = "VCount";
                trackbackCount = dataHandle.ExecuteRecordCount().ToString();
                // Stored as, for example, "12|34|5". The else branch splits it back into three
                // parts in the same order.
                this.Cache.Insert("Page_Stats", logCount + "|" + commentCount + "|" + trackbackCount);
            }
            else
            {
                string[] strArray = this.Cache["Page_Stats"].ToString().Split('|');
                logCount = strArray[0];
                commentCount = strArray[1];
                trackbackCount = strArray[2];
            }

            this.ltl_Log.Text = logCount;
            this.ltl_Comment.Text = commentCount;
            this.ltl_TrackBacks.Text = trackbackCount;
            // Reset runs before the visitor query whether the counts came from the database or
            // from the cache.
            dataHandle.Reset();
            dataHandle.TargetTableName = "blog_VisitorCount";
            dataHandle.DbSelectRecordFields = "vr_count";
            this.ltl_Visitor.Text = dataHandle.ExecuteField();
            this.ltl_OnlineUser.Text = this.Application["OnlineUser"].ToString();
            dataHandle.Close();
        }
    }
}
