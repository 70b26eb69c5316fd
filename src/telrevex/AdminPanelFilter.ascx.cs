/*
 * Manages the word filter rules in the blog_WordFilter table from an admin control. On first load
 * the rules are bound to rptList; the Execute button then either saves the edited rows or deletes
 * the ticked ones, depending on ddl_Action. Saving reads the comma-separated form fields id, text,
 * replace and mode by position. It first rewrites the wf_regExp flag of existing rows from the
 * posted regexp ids, then updates rows with a positive id and inserts nonblank new ones. Posted id
 * lists pass through ToIdList before being joined into SQL, and every action ends by clearing the
 * page cache and redirecting back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;
using telrevex.Layout;

namespace telrevex
{
    public partial class AdminPart_AdminPanelFilter : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            btn_Execute.Text = lan.T_execute;
            // Only the first request binds the list and labels the actions; after a postback the
            // redirect in btn_Execute_Click leads to a fresh GET, which lands here again.
            if (!Page.IsPostBack)
            {
                DataHandle DH=new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
                DH.TargetTableName = "blog_WordFilter";
                DH.DbSelectArrayFields = "wf_id";
                rptList.DataSource = DH.ExecuteDataSet().Tables[0].DefaultView;
                rptList.DataBind();
                DH.Close();

                // The action items are relabelled by position, so the dropdown needs at least two
                // items, with saving first and deleting second.
                ddl_Action.Items[0].Text = lan.T_save_change;
                ddl_Action.Items[1].Text = lan.T_delete_wordfilter;

            }

        }
        protected void btn_Execute_Click(object sender, EventArgs e)
        {
            string iFlag = ddl_Action.SelectedValue;
            // A value other than "update" or "delete" changes nothing, but the cache is still
            // cleared and the browser still redirected.
            switch (iFlag)
            {
                case "update":
                    Filter_Update();
                    break;

                case "delete":
                    Filter_Delete();
                    break;
                default:
                    break;
            }
            //更新缓存
            BlogDefaultLayout Layout=new BlogDefaultLayout();
            Layout.PageCacheClear("Page");
            // UrlReferrer is null when the browser sends no Referer header, so the current URL is
            // the fallback target.
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }


        private void Filter_Update()
        {
            string tFilterId = Request.Form["id"];
            // The four fields are split on commas and read with the same index i, so each must
            // yield one item per posted row, in the same row order.
            string[] arrayFilterId = tFilterId.Split(',');
            string tFilterText = Request.Form["text"];
            string[] arrayFilterText = tFilterText.Split(',');
            string tFilterReplace = Request.Form["replace"];
            string[] arrayFilterReplace = tFilterReplace.Split(',');
            string tFilterMode = Request.Form["mode"];
            string[] arrayFilterMode = tFilterMode.Split(',');

            DataHandle DH = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());

            // ToIdList drops items that are not numbers, so only the ids of ticked regexp boxes
            // that parse as numbers reach the IN list below.
            string tRegExp = ToIdList(Request.Form["regexp"]);
            //regexp check on status
            if (tRegExp != null)
            {
                // Checked ids are set to 1 and every other rule to 0 before the rows are saved, so a
                // rule inserted below keeps the flag that "newRegexp" gave it.
                DH.ExecuteSqlSentence("UPDATE blog_WordFilter SET wf_regExp =1 WHERE wf_id IN (" + tRegExp + ")");
                DH.ExecuteSqlSentence("UPDATE blog_WordFilter SET wf_regExp =0 WHERE wf_id NOT IN (" + tRegExp + ")");
            }
            else
            {
                DH.TargetTableName = "blog_WordFilter";
                // When no regexp id is posted, the flag is written as 0 without any wf_id
                // condition, unlike the per-row update in the loop.
                DH.DbParameterAdd("wf_regExp", "0", OleDbType.TinyInt);
                DH.ExecuteUpdate();
            }
            DH.Reset();

            for (int i = 0; i < arrayFilterId.Length; i++)
            {
                DH.TargetTableName = "blog_WordFilter";
                // An id of 0 or less marks a blank row for a new rule, so "0" goes to the insert
                // branch and "12" updates rule 12; an id that is not an integer makes int.Parse
                // throw.
                if (int.Parse(arrayFilterId[i]) > 0)
                {

                    //修改
                    
                    DH.DbParameterAdd("wf_text", arrayFilterText[i], OleDbType.VarChar);
                    DH.DbParameterAdd("wf_replace", arrayFilterReplace[i], OleDbType.VarChar);
                    DH.DbParameterAdd("wf_mode", arrayFilterMode[i], OleDbType.TinyInt);
                    DH.DbConditionAdd("wf_id", arrayFilterId[i], OleDbType.BigInt);
                    DH.ExecuteUpdate();
                   
                }
                else
                {
                    //新增
                    if (arrayFilterText[i].Trim() != "" && arrayFilterReplace[i].Trim() != "")
                    {
                        //regexp check off status
                        string iRegExp;
                        // Any posted newRegexp value, even an empty one, gives 1, and every row
                        // inserted in this submission gets the same flag.
                        if (Request.Form["newRegexp"] != null)
                        {
                            iRegExp = "1";
                        }
                        else
                        {
                            iRegExp = "0";
                        }
                        DH.DbParameterAdd("wf_text", arrayFilterText[i], OleDbType.VarChar);
                        DH.DbParameterAdd("wf_replace", arrayFilterReplace[i], OleDbType.VarChar);
                        DH.DbParameterAdd("wf_mode", arrayFilterMode[i], OleDbType.TinyInt);
                        DH.DbParameterAdd("wf_regExp", iRegExp, OleDbType.TinyInt);
                        DH.ExecuteInsert();

                    }
                }

                // Reset runs at the end of every iteration, including skipped blank rows, before
                // the next row sets TargetTableName again.
                DH.Reset();

            }

            DH.Close();
        }
       
        private void Filter_Delete()
        {
            DataHandle DH = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
            
            // Only the ids that parse as numbers are kept; if none do, nothing is deleted and the
            // handle is just closed.
            string del = ToIdList(Request.Form["selected"]);

            if (del != null)
            {
                DH.ExecuteSqlSentence("DELETE FROM blog_WordFilter WHERE wf_id IN (" + del + ")");
            }
            DH.Close();
  
        }

        /// <summary>
        /// Rebuilds a comma list from the ids that parse as long, for example " 3, x,012" becomes
        /// "3,12"; a null input, or one with no valid id, gives null.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (ids == null)
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (string part in ids.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            return list.Count > 0 ? string.Join(",", list.ToArray()) : null;
        }

       
        //标签是否选中
        protected string Filter_Mode(byte seed,byte mode)
        {
            if (seed == mode)
            {
                return "selected";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Only a flag of exactly 1 gives "checked"; any other value leaves the box unticked.
        /// </summary>
        protected string Filter_Regexp(byte reg)
        {
            if (reg == 1)
            {
                return "checked";
            }
            else
            {
                return "";
            }

        }
    }


}
