/*
 * Lists comments joined to their articles, newest first, paged with a PagedDataSource, and can
 * filter them by the text in the q query value. The unfiltered result is cached under Page_Comment
 * for 30 minutes. Searches always query the database and are never cached. Get_Admin_Opt builds a
 * per-row delete link for signed-in users from the Admin_Opt template; Page_Load fills the
 * template's shared placeholders.
 */
namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using telrevex.Layout;
    using System;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.Caching;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelComment : LanguageInit_UserControl
    {
        protected telrevex.Layout.WebRuntime WebR = new telrevex.Layout.WebRuntime();
        protected System.Web.UI.WebControls.Literal ltl_Page_Head_Navigate;
        protected System.Web.UI.WebControls.Repeater rptComment;
        protected System.Web.UI.WebControls.Literal ltl_Page_Foot_Navigate;
        /// <summary>
        /// Template with $name$ placeholders. Page_Load replaces the text and token ones once, and
        /// Get_Admin_Opt replaces log_id, comm_id and blogSkin for each row.
        /// </summary>
        private string Admin_Opt = " <a href=\"Item_Delete.ashx?act=CommDelete&id=$log_id$&cid=$comm_id$&token=$token$\" title=\"$T_delete$\" onclick=\"return confirm('$T_confirm_delete_comment$?')\"><img src=\"skins/$blogSkin$/images/icon_del.gif\" alt=\"$T_delete$\" /></a> |";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack)
                return;
            PagedDataSource pagedDataSource = new PagedDataSource();
            this.Admin_Opt = this.Admin_Opt.Replace("$T_delete$", lan.T_delete).Replace("$T_confirm_delete_comment$", lan.T_confirm_delete_comment).Replace("$token$", UserModule.DeleteToken);
            // page defaults to 1, and values below 1 are clamped further down. A non-numeric page
            // throws.
            int pageNum = this.Request.QueryString["page"] == null || this.Request.QueryString["page"] == "" ? 1 : int.Parse(this.Request["page"]);
            string Request_q = this.Request.QueryString["q"] == null || this.Request.QueryString["q"] == "" ? "" : this.Request.QueryString["q"];
            if (this.Cache["Page_Comment"] != null && Request_q == "")
            {
                pagedDataSource.DataSource = ((DataSet)this.Cache["Page_Comment"]).Tables[0].DefaultView;
            }
            else
            {
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_Article, blog_Comment";
                dataHandle.DbSelectRecordFields = "blog_Article.log_id, log_title, comm_id, comm_author, comm_Email, comm_postTime, comm_content, comm_editmark";
                dataHandle.DbSelectArrayFields = "comm_postTime DESC";
                if (Request_q == "")
                {
                    // Joins the two tables by matching log_id. The search branch also adds a LIKE
                    // condition on comm_content, with single quotes in q doubled.
                    dataHandle.DbConditionAdd("blog_Article.log_id", "blog_Comment.log_id");
                }
                else
                {
                    dataHandle.DbConditionAdd("blog_Article.log_id", "blog_Comment.log_id");
                    dataHandle.DbConditionAdd("comm_content LIKE '%" + Request_q.Replace("'", "''") + "%'", "");
                }

                DataSet dataSet = dataHandle.ExecuteDataSet();
                pagedDataSource.DataSource = dataSet.Tables[0].DefaultView;
                if (Request_q == "")
                    this.Cache.Insert("Page_Comment", dataSet, null, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                dataSet.Dispose();
                dataHandle.Close();
            }

            pagedDataSource.AllowPaging = true;
            // The cached listEntryPerPage must be a boxed short. Any other type fails this
            // unboxing cast.
            pagedDataSource.PageSize = (short)this.Cache["listEntryPerPage"];
            if (pageNum < 1)
                pageNum = 1;
            // Page numbers start at 1 and the index starts at 0. page=3 with 10 entries per page
            // shows rows 20 to 29.
            pagedDataSource.CurrentPageIndex = pageNum - 1;
            this.rptComment.DataSource = pagedDataSource;
            this.rptComment.DataBind();
            string Page_Navigate;
            // Search links carry q URL-encoded, so every page in the navigation keeps the same
            // filter.
            if (Request_q == "")
                Page_Navigate = this.WebR.Page_Navigate(pagedDataSource.PageCount, pageNum, "&act=Comment");
            else
                Page_Navigate = this.WebR.Page_Navigate(pagedDataSource.PageCount, pageNum, "&act=Comment&q=" + HttpUtility.UrlEncode(Request_q));
            this.ltl_Page_Head_Navigate.Text = Page_Navigate;
            this.ltl_Page_Foot_Navigate.Text = Page_Navigate;
        }

        protected string Get_Admin_Opt(string log_id, string comm_id)
        {
            // Anonymous visitors (null UserName) get an empty string, so no delete link appears.
            // The link is complete only after Page_Load has filled the shared placeholders on a
            // first load.
            return UserModule.UserName != null ? this.Admin_Opt.Replace("$comm_id$", comm_id).Replace("$log_id$", log_id).Replace("$blogSkin$", this.Cache["blogSkin"].ToString()) : "";
        }
    }
}
