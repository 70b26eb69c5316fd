/*
 * Shows one article with its comments and accepts new comments. On first load it increments the
 * view count, reads the article joined to its category, and binds the comments and the smilies
 * list, which is shared through the cache under "Page_Smilies". It also prefills the commenter
 * fields from a cookie and, for a signed-in user, renders edit and delete links. Admin_Opt is a
 * link template filled in two stages: Page_Load inserts the localised text, article id and token,
 * and Get_Admin_Opt adds a comment id and the skin. Posting a comment validates the form, stores
 * the comment, increments the comment count, clears the cached pages and redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;
using telrevex.Layout;
using telrevex.CharsHandle;

namespace telrevex
{
    public partial class PermaLink : LanguageInit_Page, System.Web.SessionState.IRequiresSessionState
    {
        #region 声明程序集
        protected WebRuntime WebR = new WebRuntime();
        protected CharsClass Chc = new CharsClass();
        #endregion

        /// <summary>
        /// Filled from the article row on first load; on postbacks they stay null.
        /// </summary>
        protected string cat_id;
        protected string blog_Title;

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                btn_Save.Text = lan.T_post;

                // int.Parse throws on a missing or non-numeric id, so the page needs a numeric
                // "id" query value.
                int id = int.Parse(Request.QueryString["id"]);
                // First stage of filling the comment delete template: localised text, article id
                // and delete token. The $comm_id$ and $blogSkin$ markers are left for
                // Get_Admin_Opt.
                Admin_Opt = Admin_Opt.Replace("$T_delete$", lan.T_delete).Replace("$T_confirm_delete_comment$", lan.T_confirm_delete_comment).Replace("$log_id$", id.ToString()).Replace("$token$", UserModule.DeleteToken);
                // 文章阅读计数 +1
                dh.ExecuteSqlSentence("UPDATE blog_Article SET log_viewCount = log_viewCount + 1 WHERE log_id = " + id);
                Admin_Opt = Admin_Opt.Replace("$log_id$",id.ToString());
                // 查询文章的类别表
                dh.TargetTableName = "blog_Article, blog_Category";
                dh.DbSelectRecordFields = "log_title, log_author, log_trackbackURL, log_content, log_postTime, log_commentCount, log_viewCount, log_trackbackCount, cat_id, cat_name";
                // Pairs log_catID with cat_id to join the article to its category; the next
                // condition limits the result to the requested article.
                dh.DbConditionAdd("log_catID", "cat_id");
                dh.DbConditionAdd("log_id", id.ToString(), OleDbType.BigInt);
                OleDbDataReader dr = dh.ExecuteReader();
                // When no article matches, the reader and helper are closed, the browser goes to
                // the cached base URL, and the method returns before any comment work.
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        cat_id = dr["cat_id"].ToString();
                        ltl_Category.Text = dr["cat_name"].ToString();
                        ltl_log_author.Text = dr["log_author"].ToString();
                        ltl_log_commentCount.Text = dr["log_commentCount"].ToString();
                        ltl_log_content.Text = dr["log_content"].ToString();
                        ltl_log_postTime.Text = dr["log_postTime"].ToString();
                        ltl_log_title.Text = dr["log_title"].ToString();
                        blog_Title = dr["log_title"].ToString();
                        ltl_log_trackbackCount.Text = dr["log_trackbackCount"].ToString();
                        ltl_log_viewCount.Text = dr["log_viewCount"].ToString();
                    }
                }
                else
                {
                    dr.Close();
                    dh.Close();
                    Response.Redirect(Cache["baseURL"].ToString());
                    return;
                }
                dr.Close();
                // Clears the article query's tables, fields and conditions so that the comment
                // query, which reuses the same helper, starts clean.
                dh.Reset();
                // 查询文章对应的评论
                dh.TargetTableName = "blog_Comment";
                dh.DbSelectRecordFields = "comm_id, comm_content, comm_author, comm_Email, comm_postTime, comm_ip";
                dh.DbSelectArrayFields = "comm_postTime";
                dh.DbConditionAdd("log_id", id.ToString(), OleDbType.BigInt);
                rpt_Comment.DataSource = dh.ExecuteDataSet().Tables[0].DefaultView;
                rpt_Comment.DataBind();
                // 取得表情图标
                if (Cache["Page_Smilies"] == null)
                {
                    dh.Reset();
                    // 查询表情图标
                    dh.TargetTableName = "blog_Smilies";
                    dh.DbSelectArrayFields = "sm_id";
                    DataSet ds = dh.ExecuteDataSet();
                    rpt_Smilies.DataSource = ds.Tables[0].DefaultView;
                    Cache.Insert("Page_Smilies", ds);
                    ds.Dispose();
                }
                else
                {
                    rpt_Smilies.DataSource = ((DataSet)Cache["Page_Smilies"]).Tables[0].DefaultView;
                }
                rpt_Smilies.DataBind();
                dh.Close();

                # region 自动填写发表评论的用户信息
                if (Request.Cookies["CommUser"] != null)
                {
                    // The cookie value has the form "name|email", as written by btn_Save_Click
                    // when the remember box is ticked. Part 0 is the name and part 1 the email.
                    string[] CommUser = Request.Cookies["CommUser"].Value.Split('|');
                    txt_comm_username.Text = CommUser[0];
                    txt_comm_Email.Text = CommUser[1];
                    chk_AutoLogin.Checked = true;
                }

                // 验证用户是否登录，登录的话显示管理选项
                if (UserModule.UserName != null)
                {
                    // string.Format runs first: {0} and {2} take the article id, {1} and {3} the
                    // skin, and {4} the delete token. The $...$ markers are then replaced with
                    // localised text, so any literal brace added to this template must be doubled.
                    string tmpStr = "<a href=\"BlogEdit.aspx?act=Edit&id={0}\" title=\"$T_edit$\"><img src=\"skins/{1}/images/icon_edit.gif\" alt=\"$T_edit$\" /></a> |\r\n" +
                        "<a href=\"Item_Delete.ashx?act=Delete&id={2}&token={4}\" title=\"$T_delete$\" onclick=\"return confirm('$T_confirm_delete_article$?')\"><img src=\"skins/{3}/images/icon_del.gif\" alt=\"$T_delete$\" /></a> |";
                    string tmp = string.Format(tmpStr, id, Cache["blogSkin"].ToString(), id, Cache["blogSkin"].ToString(), UserModule.DeleteToken);
                    ltl_Admin_Opt.Text = tmp.Replace("$T_edit$", lan.T_edit).Replace("$T_delete$", lan.T_delete).Replace("$T_confirm_delete_article$", lan.T_confirm_delete_article);
                }
                #endregion
            }
            
        }
        #endregion

        #region 发表评论

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            string ErrMessage="";
            // Parsed again because this handler runs on a postback, where the first-load code did
            // not run.
            int id = int.Parse(Request.QueryString["id"]);
            string comm_content = message.Value;
            string comm_author = txt_comm_username.Text;
            string comm_Email = txt_comm_Email.Text;
            string CheckCode = txt_CheckCode.Text;
            string comm_ip = Request.UserHostAddress;
            byte comm_hidden;

            if (chk_comm_hidden.Checked)
                comm_hidden = 1;
            else
                comm_hidden = 0;

            // Each failed check appends one list item. For example, a blank name and a wrong code
            // give two items, and a heading item is then placed in front of them.
            if (comm_author.Trim() == "")
                ErrMessage = string.Format("<li>{0}</li>", lan.T_username_invalid);
            if (comm_Email.Trim() == "")
                ErrMessage += string.Format("<li>{0}</li>", lan.T_email_invalid);
            if (comm_content.Trim() == "")
                ErrMessage += string.Format("<li>{0}</li>", lan.T_content_blank);
            // Compared with the code kept in session under "CheckCode_comm". If session has no
            // such entry, the cast yields null, which never equals the TextBox text, so the check
            // fails.
            if (CheckCode != (string)Session["CheckCode_comm"])
                ErrMessage += string.Format("<li>{0}</li>", lan.T_scode_invalid);

            if (ErrMessage != "")
            {
                // The error list and category are handed to the message page through session, and
                // the method stops without writing anything.
                ErrMessage = string.Format("<li>{0}</li>", lan.T_form_incomplete) + ErrMessage;
                Session["ErrMessage"] = ErrMessage;
                Session["ErrCategory"] = lan.T_login_error;
                Response.Redirect("BlogEdit.aspx?act=ErrMsg");
                return;
            }

            if (chk_AutoLogin.Checked)
            {
                // Remembers "name|email" for 100 days, in the format that Page_Load splits to
                // prefill the form.
                HttpCookie cookie = new HttpCookie("CommUser", comm_author + "|" + comm_Email);
                cookie.Expires = System.DateTime.Now.AddDays(100);
                Response.Cookies.Add(cookie);
            }

            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Comment";
            dh.DbParameterAdd("log_id", id.ToString(), OleDbType.Integer);
            dh.DbParameterAdd("comm_content", comm_content, OleDbType.LongVarChar);
            dh.DbParameterAdd("comm_author", comm_author, OleDbType.VarChar);
            dh.DbParameterAdd("comm_Email", comm_Email, OleDbType.VarChar);
            // Holds 1 when the hidden box is checked, otherwise 0.
            dh.DbParameterAdd("comm_hidden", comm_hidden.ToString(), OleDbType.TinyInt);
            dh.DbParameterAdd("comm_ip", comm_ip, OleDbType.VarChar);
            dh.DbParameterAdd("comm_postTime", "NOW()");
            // 写入新评论
            dh.ExecuteInsert();
            // 评论计数 +1
            dh.ExecuteSqlSentence("UPDATE blog_Article SET log_commentCount = log_commentCount + 1 WHERE log_id = " + id);
            dh.Close();

            //清空页面缓存
            new BlogDefaultLayout().PageCacheClear("Page");

            //跳转到发来请求的页面
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }
        #endregion
        #region 取得管理选项

        /// <summary>
        /// Markers are filled in two steps: Page_Load replaces $T_delete$,
        /// $T_confirm_delete_comment$, $log_id$ and $token$ once per request, and Get_Admin_Opt
        /// replaces $comm_id$ and $blogSkin$ on each call.
        /// </summary>
        private string Admin_Opt = " <a href=\"Item_Delete.ashx?act=CommDelete&id=$log_id$&cid=$comm_id$&token=$token$\" title=\"$T_delete$\" onclick=\"return confirm('$T_confirm_delete_comment$?')\"><img src=\"skins/$blogSkin$/images/icon_del.gif\" alt=\"$T_delete$\" /></a> |";

        /// <summary>
        /// Returns the delete link for one comment only when a user name is known, and empty text
        /// otherwise. A complete link depends on Page_Load having already filled the other markers
        /// in the same request.
        /// </summary>
        protected string Get_Admin_Opt(string comm_id)
        {
            if (UserModule.UserName != null)
                return Admin_Opt.Replace("$comm_id$", comm_id).Replace("$blogSkin$", Cache["blogSkin"].ToString());
            else
                return "";
        }
        #endregion
    }
}
