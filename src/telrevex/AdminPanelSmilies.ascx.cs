/*
 * Manages the smilies in blog_Smilies from an admin control. The first load binds the rows to
 * rptList and relabels the two actions. Execute either saves all posted rows or deletes the ticked
 * ones, depending on ddl_Action. Saving pairs the comma-separated id, image and code fields by
 * position, updating positive ids and inserting nonblank new rows. Deleting keeps only the posted
 * ids that parse as int. Either way the page cache is cleared and the browser is redirected back
 * to a fresh GET.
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
    public partial class AdminPart_AdminPanelSmilies : LanguageInit_UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            btn_Execute.Text = lan.T_execute;
            if (!Page.IsPostBack)
            {
                DataHandle DH=new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
                DH.TargetTableName = "blog_Smilies";
                DH.DbSelectArrayFields = "sm_id";
                DH.ExecuteDataSet();

                rptList.DataSource = DH.ExecuteDataSet().Tables[0].DefaultView;
                rptList.DataBind();
                DH.Close();

                // Items are relabelled by position, so the dropdown needs at least two entries,
                // with saving first and deleting second.
                ddl_Action.Items[0].Text = lan.T_save_change;
                ddl_Action.Items[1].Text = lan.T_delete_smilies;

            }

        }
        protected void btn_Execute_Click(object sender, EventArgs e)
        {
            string iFlag = ddl_Action.SelectedValue;
            // Any other action value skips both handlers, yet the cache clear and the redirect
            // still run.
            switch (iFlag)
            {
                case "update":
                    Smilies_Update();
                    break;
                case "delete":
                    Smilies_Delete();
                    break;
                default:
                    break;
            }
            //更新缓存
            BlogDefaultLayout Layout=new BlogDefaultLayout();
            Layout.PageCacheClear("Page");
            // The current URL is used when the request carries no referrer.
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }

        //更新所有表情贴纸
        private void Smilies_Update()
        {
            string tSmiliesId = Request.Form["id"];
            // The id, image and code arrays are read with the same index, so each posted field
            // must hold one item per row, in the same order.
            string[] arraySmiliesId = tSmiliesId.Split(',');
            string tSmiliesImage = Request.Form["image"];
            string[] arraySmiliesImage = tSmiliesImage.Split(',');
            string tSmiliesCode = Request.Form["code"];
            string[] arraySmiliesCode = tSmiliesCode.Split(',');
            DataHandle DH=new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());

            for (int i = 0; i < arraySmiliesId.Length; i++)
            {
                DH.TargetTableName = "blog_Smilies";
                // A positive id updates that smiley, so "5" edits row 5; 0 or less marks a new
                // row, and an id that is not an integer makes int.Parse throw.
                if (int.Parse(arraySmiliesId[i]) > 0)
                {
                    //修改
                    //更新
                    DH.DbParameterAdd("sm_image", arraySmiliesImage[i], OleDbType.VarChar);
                    DH.DbParameterAdd("sm_code", arraySmiliesCode[i], OleDbType.VarChar);
                    DH.DbConditionAdd("sm_id", arraySmiliesId[i], OleDbType.Integer);
                    DH.ExecuteUpdate();
                }
                else
                {
                    //新增
                    if (arraySmiliesImage[i].Trim() != "" && arraySmiliesCode[i].Trim() != "")
                    {
                        DH.DbParameterAdd("sm_image", arraySmiliesImage[i], OleDbType.VarChar);
                        DH.DbParameterAdd("sm_code", arraySmiliesCode[i], OleDbType.VarChar);
                        DH.ExecuteInsert();
                    }
                }

                // Reset runs for every row, even a skipped blank one, before the next iteration
                // sets TargetTableName again.
                DH.Reset();

            }
            DH.Close();
        }

        private void Smilies_Delete()
        {
            // The database is opened only when at least one posted id survives ToIdList.
            string del = ToIdList(Request.Form["selected"]);
            if (del != null)
            {
                DataHandle DB=new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
                DB.ExecuteSqlSentence("DELETE FROM blog_Smilies WHERE sm_id IN (" + del + ")");
                DB.Close();
            }
        }

        /// <summary>
        /// Keeps only items that parse as int and rewrites them, so "4, 07,x" gives "4,7" and a
        /// value past the int range is dropped; null or no valid id gives null.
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
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            return list.Count > 0 ? string.Join(",", list.ToArray()) : null;
        }

    }
}
