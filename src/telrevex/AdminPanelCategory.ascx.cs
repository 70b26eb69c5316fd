/*
 * Lists the blog categories ordered by cat_order in a repeater and, on postback, runs one of three
 * bulk actions chosen in ddl_Action: saving edits plus an optional new category, moving articles
 * between categories, or deleting categories together with their articles. The actions read raw
 * form fields named id, name, order, hidden, locked, selected and moveTo rather than server
 * controls, and every free-form id list passes through IdList before it is written into SQL text.
 * Whatever action ran, the page cache is cleared and the browser is redirected back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Prirolor.DataHandle.OleDb;
using telrevex.Layout;

namespace telrevex
{
    /// <summary>
    /// 分类管理
    /// </summary>
    public class AdminPart_AdminPanelCategory : LanguageInit_UserControl
    {
        protected Repeater rptList;
        protected DropDownList ddl_Action;
        protected Button btn_Execute;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            btn_Execute.Text = lan.T_execute;
            if (!this.Page.IsPostBack)
            {
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Category";
                dh.DbSelectArrayFields = "cat_order";
                rptList.DataSource = dh.ExecuteDataSet().Tables[0].DefaultView;
                rptList.DataBind();
                dh.Close();

                // The items are relabelled by position, so the markup must hold at least three
                // items in this order.
                ddl_Action.Items[0].Text = lan.T_save_change;
                ddl_Action.Items[1].Text = lan.T_move_cat;
                ddl_Action.Items[2].Text = lan.T_delete_cat;
            }
        }
        protected void btn_Execute_Click(object sender, System.EventArgs e)
        {
            // A value other than these three runs no action, but the cache is still cleared and
            // the redirect still happens.
            switch (ddl_Action.SelectedValue)
            {
                case "update":
                    Category_Update();
                    break;
                case "move":
                    Category_Move();
                    break;
                case "delete":
                    Category_Delete();
                    break;
            }
            new BlogDefaultLayout().PageCacheClear("Page");
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }
        /// <summary>
        /// 保存分类修改
        /// </summary>
        private void Category_Update()
        {
            // The three fields arrive as comma-joined lists in form order and are matched by
            // index, so the i-th id, name and order describe the same row.
            string[] ids = Request.Form["id"].Split(Convert.ToChar(","));
            string[] names = Request.Form["name"].Split(Convert.ToChar(","));
            string[] orders = Request.Form["order"].Split(Convert.ToChar(","));
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            string hidden = Request.Form["hidden"];
            // hidden holds the ids of the checked boxes; those rows get 1 and all other rows 0.
            // With no box checked the browser sends no hidden field at all, so the else branch
            // sets cat_hidden to 0 through an update with no condition added.
            if (hidden != null)
            {
                dh.ExecuteSqlSentence("UPDATE blog_Category SET cat_hidden =1 WHERE cat_id IN (" + IdList(hidden) + ")");
                dh.ExecuteSqlSentence("UPDATE blog_Category SET cat_hidden =0 WHERE cat_id NOT IN (" + IdList(hidden) + ")");
            }
            else
            {
                dh.TargetTableName = "blog_Category";
                dh.DbParameterAdd("cat_hidden", "0", System.Data.OleDb.OleDbType.TinyInt);
                dh.ExecuteUpdate();
            }
            dh.Reset();
            string locked = Request.Form["locked"];
            // Same scheme as hidden, applied to the locked flag.
            if (locked != null)
            {
                dh.ExecuteSqlSentence("UPDATE blog_Category SET cat_locked =1 WHERE cat_id IN (" + IdList(locked) + ")");
                dh.ExecuteSqlSentence("UPDATE blog_Category SET cat_locked =0 WHERE cat_id NOT IN (" + IdList(locked) + ")");
            }
            else
            {
                dh.TargetTableName = "blog_Category";
                dh.DbParameterAdd("cat_locked", "0", System.Data.OleDb.OleDbType.TinyInt);
                dh.ExecuteUpdate();
            }
            dh.Reset();
            for (int i = 0; i < ids.Length; ++i)
            {
                dh.TargetTableName = "blog_Category";
                // An id above 0 is an existing category and is updated by cat_id; an id of 0 or
                // below is the blank new-category row, inserted only when its name is not blank. A
                // non-numeric id makes int.Parse throw.
                if (int.Parse(ids[i]) > 0)
                {
                    dh.DbParameterAdd("cat_name", names[i], System.Data.OleDb.OleDbType.VarChar);
                    dh.DbParameterAdd("cat_order", orders[i], System.Data.OleDb.OleDbType.BigInt);
                    dh.DbConditionAdd("cat_id", ids[i], System.Data.OleDb.OleDbType.BigInt);
                    dh.ExecuteUpdate();
                }
                else
                {
                    if (names[i].Trim() != "")
                    {
                        string newHidden;
                        string newLocked;
                        // An unchecked checkbox is absent from the posted form, hence the null
                        // tests that turn presence into 1 and absence into 0.
                        if (Request.Form["newHidden"] == null)
                            newHidden = "0";
                        else
                            newHidden = "1";
                        if (Request.Form["newLocked"] == null)
                            newLocked = "0";
                        else
                            newLocked = "1";
                        dh.DbParameterAdd("cat_name", names[i], System.Data.OleDb.OleDbType.VarChar);
                        dh.DbParameterAdd("cat_order", orders[i], System.Data.OleDb.OleDbType.BigInt);
                        dh.DbParameterAdd("cat_hidden", newHidden, System.Data.OleDb.OleDbType.TinyInt);
                        dh.DbParameterAdd("cat_locked", newLocked, System.Data.OleDb.OleDbType.TinyInt);
                        // A new category starts with an article count of 0.
                        dh.DbParameterAdd("cat_artCount", "0", System.Data.OleDb.OleDbType.BigInt);

                        dh.ExecuteInsert();
                    }
                }
                dh.Reset();
            }

            dh.Close();
        }
        /// <summary>
        /// 把选中分类的日志移到 moveTo 所选的分类，并重新计算这些分类的日志数
        /// </summary>
        private void Category_Move()
        {
            string selected = Request.Form["selected"];
            string moveTo = Request.Form["moveTo"];
            // Nothing happens unless at least one category is selected and a target category is
            // given.
            if (selected == null || moveTo == null)
                return;
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Article";
            dh.DbParameterAdd("log_catID", moveTo, System.Data.OleDb.OleDbType.BigInt);
            // The IN list is written into the condition text itself, which is why selected is
            // first reduced by IdList to digits-only ids.
            dh.DbConditionAdd("log_catID IN (" + IdList(selected) + ")", "");
            dh.ExecuteUpdate();
            // Recounts articles for every source category and for the target: with selected 3,5
            // and moveTo 7, categories 3, 5 and 7 are recounted, so 3 and 5 drop to 0 and 7 counts
            // its own articles plus the moved ones.
            foreach (string id in IdList(selected + "," + moveTo).Split(Convert.ToChar(",")))
            {
                dh.Reset();
                dh.TargetTableName = "blog_Article";
                dh.DbSelectRecordFields = "VCount";
                dh.DbConditionAdd("log_catID", id, System.Data.OleDb.OleDbType.BigInt);
                int count = dh.ExecuteRecordCount();
                dh.Reset();
                dh.TargetTableName = "blog_Category";
                dh.DbParameterAdd("cat_artCount", count, System.Data.OleDb.OleDbType.BigInt);
                dh.DbConditionAdd("cat_id", id, System.Data.OleDb.OleDbType.BigInt);
                dh.ExecuteUpdate();
            }
            dh.Close();
        }
        /// <summary>
        /// Deletes the selected categories and then, in a second statement, every article whose
        /// log_catID is in the same id list; with no selection nothing is deleted.
        /// </summary>
        private void Category_Delete()
        {
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            string delete = Request.Form["selected"];
            if (delete != null)
            {
                dh.ExecuteSqlSentence("DELETE FROM blog_Category WHERE cat_id IN (" + IdList(delete) + ")");
                dh.ExecuteSqlSentence("DELETE FROM blog_Article WHERE log_catID IN (" + IdList(delete) + ")");
            }
            dh.Close();
        }
        /// <summary>
        /// 将逗号分隔的编号整理为只含数字的列表
        /// </summary>
        /// <param name="ids">逗号分隔的编号</param>
        /// <returns>只含数字的编号列表</returns>
        private string IdList(string ids)
        {
            List<string> list = new List<string>();
            // Each piece is trimmed and kept only if it parses as a long, then written back in
            // plain form: " 4, x,007" becomes "4,7".
            foreach (string id in ids.Split(Convert.ToChar(",")))
            {
                long value;
                if (long.TryParse(id.Trim(), out value))
                    list.Add(value.ToString());
            }
            // Returning "0" when nothing survives keeps the IN clause from ever being empty.
            if (list.Count == 0)
                return "0";
            return string.Join(",", list.ToArray());
        }
        /// <summary>
        /// 获得是否选中状态
        /// </summary>
        /// <param name="check">1或其它</param>
        /// <returns>"checked"或""</returns>
        protected string GetChecked(object check)
        {
            // check is a bound field value; anything other than "1", including 0 and a DBNull
            // value, yields an empty string.
            if (check.ToString() == "1")
                return "checked";
            return "";
        }
    }
}
