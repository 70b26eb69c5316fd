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
            int recordCount;
            string str1;
            int recordCount1;
            string str2;
            int recordCount2;
            string str3;
            if (this.Cache["Page_Stats"] == null)
            {
                dataHandle.TargetTableName = "blog_Article";
                dataHandle.DbSelectRecordFields = "VCount";
                recordCount = dataHandle.ExecuteRecordCount();
                str1 = recordCount.ToString();
                dataHandle.Reset();
                dataHandle.TargetTableName = "blog_Comment";
                dataHandle.DbSelectRecordFields = "VCount";
                recordCount1 = dataHandle.ExecuteRecordCount();
                str2 = recordCount1.ToString();
                dataHandle.Reset();
                dataHandle.TargetTableName = "blog_Trackback";
                dataHandle.DbSelectRecordFields = "VCount";
                recordCount2 = dataHandle.ExecuteRecordCount();
                str3 = recordCount2.ToString();
                this.Cache.Insert("Page_Stats", (object)(str1 + "|" + str2 + "|" + str3));
            }
            else
            {
                string[] strArray = this.Cache["Page_Stats"].ToString().Split('|');
                str1 = strArray[0];
                str2 = strArray[1];
                str3 = strArray[2];
            }

            this.ltl_Log.Text = str1;
            this.ltl_Comment.Text = str2;
            this.ltl_TrackBacks.Text = str3;
            dataHandle.Reset();
            dataHandle.TargetTableName = "blog_VisitorCount";
            dataHandle.DbSelectRecordFields = "vr_count";
            this.ltl_Visitor.Text = dataHandle.ExecuteField();
            this.ltl_OnlineUser.Text = this.Application["OnlineUser"].ToString();
            dataHandle.Close();
        }
    }
}
