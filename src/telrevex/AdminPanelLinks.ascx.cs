/*
 * Manages the list of links. On first load it binds every link row to a repeater and localises the
 * action dropdown. The execute button then either updates and inserts from the posted rows or
 * deletes the checked ones, and in both cases clears the cached pages and redirects back. The rows
 * are read from Request.Form, so the rendered list must post parallel "id", "name", "link" and
 * "rss" fields, and the checked rows as "selected".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;
using System.Data.OleDb;
using telrevex.Layout;

namespace telrevex
{
    public partial class AdminPart_AdminPanelLinks : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, including postbacks.
            btn_Execute.Text = lan.T_execute;
            if (!Page.IsPostBack)
            {
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Link";
                dh.DbSelectArrayFields = "lnk_ID";
                rptList.DataSource = dh.ExecuteDataSet().Tables[0].DefaultView;
                rptList.DataBind();
                dh.Close();

                // 本地化权限修改选项
                ddl_Action.Items[0].Text = lan.T_save_change;
                ddl_Action.Items[1].Text = lan.T_delete_links;
    }
        }

        protected void btn_Execute_Click(object sender, EventArgs e)
        {
            // Any other value runs neither action, but the cache is still cleared and the page
            // redirects.
            switch (ddl_Action.SelectedValue)
            {
                case "update":
                    Link_Update();
                    break;
                case "delete":
                    Link_Delete();
                    break;
            }
            // Runs after either action, so cached pages pick up the changed links.
            new BlogDefaultLayout().PageCacheClear("Page");
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }

        // 修改友情链接
        private void Link_Update()
        {
            // Inputs that share a name post as one comma-joined value, so splitting on commas
            // rebuilds one array per column. Index i in every array belongs to the same row, which
            // requires that no single value contain a comma.
            string id = Request.Form["id"];
            string[] idStr = id.Split(',');
            string name = Request.Form["name"];
            string[] nameStr = name.Split(',');
            string link = Request.Form["link"];
            string[] linkStr = link.Split(',');
            string rss = Request.Form["rss"];
            string[] rssStr = rss.Split(',');
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            // Example: id "3,0", name "A,B", link "x,y" updates record 3 with "A" and "x", then
            // treats the second row as new.
            for (int i = 0; i < idStr.Length; i++)
            {
                dh.TargetTableName = "blog_Link";
                // An id above zero marks an existing record. Zero or a negative id marks a blank
                // row for a new link. int.Parse throws on an id that is not numeric.
                if (int.Parse(idStr[i]) > 0)
                {
                    // 修改记录
                    dh.DbParameterAdd("lnk_Name", nameStr[i], OleDbType.VarWChar);
                    dh.DbParameterAdd("lnk_Link", linkStr[i], OleDbType.VarChar);
                    dh.DbParameterAdd("lnk_Rss", rssStr[i], OleDbType.VarChar);
                    dh.DbConditionAdd("lnk_ID", idStr[i], OleDbType.BigInt);
                    dh.ExecuteUpdate();
                }
                else
                {
                    // A new row is inserted only when both name and link are non-blank, so an
                    // untouched empty row is skipped. The rss value may stay empty.
                    if (nameStr[i].Trim() != "" && linkStr[i].Trim() != "")
                    {
                        // 添加新记录
                        dh.DbParameterAdd("lnk_Name", nameStr[i], OleDbType.VarWChar);
                        dh.DbParameterAdd("lnk_Link", linkStr[i], OleDbType.VarChar);
                        dh.DbParameterAdd("lnk_Rss", rssStr[i], OleDbType.VarChar);
                        dh.ExecuteInsert();
                    }
                }
                // One helper serves the whole loop, so it is reset after each row; otherwise one
                // row's parameters and condition would carry into the next.
                dh.Reset();
            }
            dh.Close();
        }

        // 删除友情链接
        private void Link_Delete()
        {
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            // The checked boxes arrive comma-joined under "selected". The value is null when none
            // are checked, and then nothing is deleted.
            string id = Request.Form["selected"];
            if (id != null)
            {
                List<string> ids = new List<string>();
                foreach (string s in id.Split(','))
                {
                    int n;
                    // Each part is parsed and re-formatted as an integer, so only digits reach the
                    // concatenated IN list. For example, "4, x,7" becomes "4,7".
                    if (int.TryParse(s.Trim(), out n))
                        ids.Add(n.ToString());
                }
                // Skips the statement when no valid id is left, so an empty "IN ()" is never sent.
                if (ids.Count > 0)
                    dh.ExecuteSqlSentence("DELETE FROM blog_Link WHERE lnk_ID IN (" + string.Join(",", ids.ToArray()) + ")");
            }
            dh.Close();
        }
    }
}
