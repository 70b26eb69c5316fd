/*
 * Renders the blog article list for a user control, optionally filtered by date, category, search
 * text or a selected flag taken from the query string, then paged through a PagedDataSource bound
 * to a repeater. The unfiltered list is cached under Page_BlogList, so a delete that clears Page_
 * keys forces the next view to reload from the database. Page size and preview length come from
 * settings that BlogDefaultLayout cached as shorts. The same pager HTML goes above and below the
 * list. The repeater template calls Content_Substring and Get_Admin_Opt, and the latter yields
 * edit and delete links only while a user name is set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
    #region 页面部件
    /// <summary>
    /// 页面列表部件
    /// </summary>
    public class PagePart_PagePanelBlogList : LanguageInit_UserControl
    {
        protected PagePart_PagePanelAnnounce PagePanelAnnounce1;
        protected System.Web.UI.WebControls.Literal ltl_ViewDate;
        protected System.Web.UI.WebControls.Literal ltl_Page_Head_Navigate;
        protected System.Web.UI.WebControls.Repeater rptList;
        protected System.Web.UI.WebControls.Literal ltl_Page_Foot_Navigate;

        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get
            {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }

        private CharsHandle.CharsClass ChrCls = new CharsHandle.CharsClass();
        /// <summary>
        /// Admin links are filled in two stages: labels and the delete token once per load in
        /// Page_Load, then log_id and skin per row in Get_Admin_Opt. The delete link carries the
        /// token that the Item_Delete handler compares before deleting.
        /// </summary>
        private string Admin_Opt = "<a href=\"BlogEdit.aspx?act=Edit&id=$log_id$\" title=\"$T_edit$\"><img src=\"skins/$blogSkin$/images/icon_edit.gif\" alt=\"$T_edit$\" /></a> |\r\n<a href=\"Item_Delete.ashx?act=Delete&id=$log_id$&token=$token$\" title=\"$T_delete$\" onclick=\"return confirm('$T_confirm_delete_article$?')\"><img src=\"skins/$blogSkin$/images/icon_del.gif\" alt=\"$T_delete$\" /></a> |";

        // 展示列表页面
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                string strPage_Navigate = "";
                PagedDataSource pds = new PagedDataSource();

                // Fills the per-load markers, including the current delete token, leaving $log_id$
                // and $blogSkin$ for each row.
                Admin_Opt = Admin_Opt.Replace("$T_edit$", lan.T_edit).Replace("$T_delete$", lan.T_delete).Replace("$T_confirm_delete_article$", lan.T_confirm_delete_article).Replace("$token$", UserModule.DeleteToken);

                int pageNumber;
                if (Request.QueryString["page"] != null && Request.QueryString["page"] != "")
                {
                    // int.Parse throws on a non-numeric page value; values below 1 are raised to 1
                    // further down.
                    pageNumber = int.Parse(Request["page"]);
                }
                else
                {
                    pageNumber = 1;
                }

                DateTime vd;
                if (Request.QueryString["date"] != null && Request.QueryString["date"] != "")
                {
                    vd = DateTime.Parse(Request.QueryString["date"]);
                }
                else
                {
                    // DateTime.MinValue stands for no date filter in every check below.
                    vd = DateTime.MinValue;
                }

                int cat;
                if (Request.QueryString["cat"] != null && Request.QueryString["cat"] != "")
                {
                    cat = int.Parse(Request.QueryString["cat"]);
                }
                else
                {
                    // Zero means no category filter; only positive ids filter.
                    cat = 0;
                }

                string q;
                if (Request.QueryString["q"] != null && Request.QueryString["q"] != "")
                {
                    q = Request.QueryString["q"];
                }
                else
                {
                    q = "";
                }

                string Selected;
                if (Request.QueryString["Selected"] != null && Request.QueryString["Selected"] != "")
                {
                    Selected = Request.QueryString["Selected"];
                }
                else
                {
                    Selected = "false";
                }

                // The cached list is used only for the plain view with no date, category, search
                // or selected filter.
                if (Cache["Page_BlogList"] != null && vd == DateTime.MinValue && cat <= 0 && q == "" && Selected != "true")
                {
                    pds.DataSource = ((DataSet)(Cache["Page_BlogList"])).Tables[0].DefaultView;
                }
                else
                {
                    DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
                    dh.TargetTableName = "blog_Article, blog_Category";
                    dh.DbSelectRecordFields = "log_id, log_catID, log_title, log_author, log_content, log_postTime, log_commentCount, log_viewCount, log_trackbackCount, cat_name";
                    dh.DbSelectArrayFields = "log_postTime DESC";
                    // Every filter branch passes the log_catID/cat_id pair and log_mode 1, so
                    // those conditions are present whichever filter applies.
                    if (vd == DateTime.MinValue && cat <= 0 && q == "" && Selected != "true")
                    {
                        dh.DbConditionAdd("log_catID", "cat_id");
                        dh.DbConditionAdd("log_mode", "1");
                    }
                    if (cat > 0)
                    {
                        dh.DbConditionAdd("log_catID", "cat_id");
                        dh.DbConditionAdd("log_catID", cat.ToString(), OleDbType.BigInt);
                        dh.DbConditionAdd("log_mode", "1");
                    }
                    if (vd != DateTime.MinValue)
                    {
                        dh.DbConditionAdd("log_catID", "cat_id");
                        dh.DbConditionAdd("log_mode", "1");
                        // Access DATEDIFF returning 0 for year, month and day keeps only articles
                        // posted on the same calendar day as vd.
                        dh.DbConditionAdd("DATEDIFF('yyyy', log_postTime, #" + vd + "#)", "0");
                        dh.DbConditionAdd("DATEDIFF('m', log_postTime, #" + vd + "#)", "0");
                        dh.DbConditionAdd("DATEDIFF('d', log_postTime, #" + vd + "#)", "0");
                        // Shows the month, the localised month word, then the year, e.g. 3 then
                        // the word then 2007.
                        ltl_ViewDate.Text = vd.Month + lan.T_month + vd.Year;
                    }
                    if (q != "")
                    {
                        dh.DbConditionAdd("log_catID", "cat_id");
                        dh.DbConditionAdd("log_mode", "1");
                        // Single quotes in q are doubled so the text stays inside the LIKE
                        // literal; an article matches when q appears in its title or content.
                        dh.DbConditionAdd("(log_title LIKE '%" + q.Replace("'", "''") + "%' OR log_content LIKE '%" + q.Replace("'", "''") + "%')", "");
                    }
                    if (Selected == "true")
                    {
                        dh.DbConditionAdd("log_catID", "cat_id");
                        dh.DbConditionAdd("log_mode", "1", OleDbType.TinyInt);
                        dh.DbConditionAdd("log_selected", "1", OleDbType.TinyInt);
                    }
                    DataSet ds = dh.ExecuteDataSet();
                    pds.DataSource = ds.Tables[0].DefaultView;
                    // Caching tests Selected == "false" while the cache read tests != "true", so
                    // any other Selected value is served unfiltered from the database but never
                    // stored.
                    if (vd == DateTime.MinValue && cat <= 0 && q == "" && Selected == "false")
                    {
                        Cache.Insert("Page_BlogList", ds);
                    }
                    ds.Dispose();
                    dh.Close();
                }

                pds.AllowPaging = true;
                // Cast back to short because the setting was cached as a boxed Int16.
                pds.PageSize = (short)Cache["articlePerPageList"];

                if ((pageNumber < 1))
                {
                    pageNumber = 1;
                }
                // PagedDataSource pages start at 0, so page 1 is index 0.
                pds.CurrentPageIndex = (pageNumber - 1);
                rptList.DataSource = pds;
                rptList.DataBind();

                // Later assignments overwrite earlier ones, so with several filters the last
                // matching one picks UrlPara; Selected=true alone first gets the plain pager, then
                // the Selected one replaces it.
                if (vd == DateTime.MinValue && cat <= 0 && q == "")
                {
                    strPage_Navigate = new Layout.WebRuntime().Page_Navigate(pds.PageCount, pageNumber, "");
                }
                if (vd != DateTime.MinValue)
                {
                    strPage_Navigate = new Layout.WebRuntime().Page_Navigate(pds.PageCount, pageNumber, "&date=" + vd);
                }
                if (cat > 0)
                {
                    strPage_Navigate = new Layout.WebRuntime().Page_Navigate(pds.PageCount, pageNumber, "&cat=" + cat);
                }
                if (q != "")
                {
                    // The search text is URL-encoded so spaces and symbols survive in the href.
                    strPage_Navigate = new Layout.WebRuntime().Page_Navigate(pds.PageCount, pageNumber, "&q=" + HttpUtility.UrlEncode(q));
                }
                if (Selected == "true")
                {
                    strPage_Navigate = new Layout.WebRuntime().Page_Navigate(pds.PageCount, pageNumber, "&Selected=" + Selected);
                }

                ltl_Page_Head_Navigate.Text = strPage_Navigate;
                ltl_Page_Foot_Navigate.Text = strPage_Navigate;
            }
        }

        protected string Content_Substring(string Content, int log_id)
        {
            // A limit of 0 or less yields an empty preview; otherwise Blog_Split gets the
            // character limit and the article id.
            if ((short)Cache["contentAutoSplitChars"] > 0)
            {
                return ChrCls.Blog_Split(Content, (short)Cache["contentAutoSplitChars"], log_id);
            }
            else
            {
                return "";
            }
        }

        protected string Get_Admin_Opt(string log_id)
        {
            // Admin links appear only when UserModule.UserName is non-null; everyone else gets an
            // empty string.
            if (UserModule.UserName != null)
            {
                return Admin_Opt.Replace("$log_id$", log_id).Replace("$blogSkin$", Cache["blogSkin"].ToString());
            }
            else
            {
                return "";
            }
        }
    }
    #endregion
}
