/*
 * Edits the site announcement. On first load it fills the text area and the visibility checkbox
 * from the announcement table and binds the smilies list. On save it writes the text, a 0/1
 * visibility flag and the current time back, clears the cached pages and redirects. That redirect
 * turns the postback into a fresh request, which reloads the stored values through the first-load
 * path.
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
    public partial class AdminPart_AdminPanelAnnounce : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, because it sits outside the first-load branch.
            btn_Save.Text = lan.T_save_change;
            if (!Page.IsPostBack)
            {
                try
                {
                    chk_Show.Text = lan.T_show_announce;

                    // 取得表情图标
                    Get_Smilies();
                    // The connection string comes from application state; if that entry is
                    // missing, ToString throws before any query runs.
                    DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                    dh.TargetTableName = "blog_Announce";
                    OleDbDataReader dr = dh.ExecuteReader();
                    // All rows returned are read, so if there are several, the last row's text
                    // wins. The checkbox is only ever set, never cleared, so any row with "1"
                    // checks it. An empty table leaves both controls at their defaults.
                    while (dr.Read())
                    {
                        message.Value = dr["announce"].ToString();
                        if (dr["announceShow"].ToString() == "1")
                            chk_Show.Checked = true;
                    }
                    dr.Close();
                    dh.Close();
                }
                catch (Exception ex)
                {
                    // Wraps the failure in a new Exception whose message is the original's full
                    // text.
                    throw new Exception(ex.ToString());
                }
            }
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                int announceShow;
                // Maps the checkbox to 1 or 0, which is then sent as text typed TinyInt.
                if (chk_Show.Checked)
                    announceShow = 1;
                else
                    announceShow = 0;
                //更新公告
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Announce";
                dh.DbParameterAdd("announce", message.Value, OleDbType.LongVarWChar);
                dh.DbParameterAdd("announceShow", announceShow.ToString(), OleDbType.TinyInt);
                dh.DbParameterAdd("announceDate", "NOW()");
                dh.ExecuteUpdate();
                dh.Close();
                //清空页面缓存
                new BlogDefaultLayout().PageCacheClear("Page");
                //跳转到发来请求的页面
                Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
            }
            catch (Exception errmsg)
            {
                Response.Write(errmsg.ToString());
            }
        }

        /// <summary>
        /// Errors are written into the response with a prefix instead of being thrown, so the
        /// caller's Page_Load goes on and the announcement still loads.
        /// </summary>
        private void Get_Smilies()
        {
            try
            {
                //查询表情模版
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Smilies";
                dh.DbSelectArrayFields = "sm_id";
                // Only the first table of the returned DataSet is bound.
                rptList.DataSource = dh.ExecuteDataSet().Tables[0].DefaultView;
                rptList.DataBind();
                dh.Close();
            }
            catch (Exception errmsg)
            {
                Response.Write("查询表情失败！" + errmsg.ToString());
            }
        }
    }
}
