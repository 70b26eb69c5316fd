/*
 * Serves two roles on one page. With act=List it shows a paged, searchable list of received
 * trackbacks; for any other act it treats the request as an incoming trackback ping and answers
 * with Trackback_Class's XML. The unsearched list is cached for 30 minutes under Page_Trackback,
 * while searches always query the database. Signed-in users get a delete link on each row that
 * carries a token tied to their login cookie.
 */
using System;
using System.Web; //用于初始化
using Prirolor.DataHandle.OleDb; //引用数据库自定义模块
using System.Data;
using System.Data.OleDb; //引用OLEDB数据库操作函数
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using telrevex.Layout;//用于重新分析CACHE中的要素

namespace telrevex
{
    public partial class TrackbackList : LanguageInit_Page
    {

        //一些从语言文件读取语言的变量
        private string Admin_Opt = " <a href=\"Item_Delete.ashx?act=TbDelete&id=$log_id$&tid=$tb_id$&token=$token$\" title=\"$T_delete$\" onclick=\"return confirm('$T_confirm_delete_trackback$?')\"><img src=\"skins/$blogSkin$/images/icon_del.gif\" alt=\"$T_delete$\" /></a> |";

        protected void Page_Load(object sender, System.EventArgs e)
        {

            //读取语言文件

            Admin_Opt = Admin_Opt.Replace("$T_delete$", lan.T_delete).Replace("$T_confirm_delete_trackback$", lan.T_confirm_delete_trackback).Replace("$token$", UserModule.DeleteToken);

            string act = Request.QueryString["act"];

            switch (act)
            {
                case "List":
                    Trackback_DataBind();
                    break;
                default: //一切错误请求都通告其重新发送请求
                    Trackback_Class tbClass = new Trackback_Class();

                    // Disabling the form and clearing the response leave only the XML, and
                    // Response.End stops the page before anything else renders. A missing or
                    // non-numeric id becomes -1, which ProcessPing answers with an error message.
                    frm_Default.Disabled = true; //禁止表单，因为本页面的返回不需要任何页面元素
                    Response.Clear();
                    Response.ContentType = "text/xml";

                    Response.Write(tbClass.ProcessPing(Request, int.TryParse(Request.QueryString["id"], out int id) ? id : -1));
                    Response.End();

                    break;
            }
        }

        private void Trackback_DataBind()
        {
            string strPage_Navigate = "";

            //分析页数
            PagedDataSource pdsTrackbackList = new PagedDataSource();
            int page;
            if (Request.QueryString["page"] != null && Request.QueryString["page"] != "")
            {
                // Request["page"] searches the query string, form, cookies and server variables in
                // turn. A non-numeric value throws FormatException.
                page = int.Parse(Request["page"]);
            }
            else
            {
                page = 1;
            }
            string key;
            if (Request.QueryString["q"] != null && Request.QueryString["q"] != "")
            {
                key = Request.QueryString["q"];
            }
            else
            {
                key = "";
            }

            //用数据集绑定引用列表
            if (Cache["Page_Trackback"] != null && key == "")
            {
                pdsTrackbackList.DataSource = ((DataSet)Cache["Page_Trackback"]).Tables[0].DefaultView;
            }
            else
            {

                Prirolor.DataHandle.OleDb.DataHandle dhTrackbackList = new Prirolor.DataHandle.OleDb.DataHandle(Application["Bk.DataHandle.OleDb"].ToString());

                dhTrackbackList.TargetTableName = "blog_Trackback LEFT OUTER JOIN blog_Article ON blog_Trackback.log_id = blog_Article.log_id";
                dhTrackbackList.DbSelectRecordFields = "blog_Trackback.log_id, tb_id, tb_url, tb_title, tb_blog, tb_excerpt, tb_time, log_title";

                if (key != "")
                {
                    // The search text goes into the SQL with single quotes doubled, so q=it's
                    // becomes LIKE '%it''s%'.
                    dhTrackbackList.DbConditionAdd("tb_excerpt LIKE '%" + key.Replace("'", "''") + "%'", "");
                }



                DataSet dsTrackbackList = dhTrackbackList.ExecuteDataSet();

                pdsTrackbackList.DataSource = dsTrackbackList.Tables[0].DefaultView;
                if (key == "")
                {
                    // The entry has an absolute expiry 30 minutes after insertion and no sliding
                    // expiry.
                    Cache.Insert("Page_Trackback", dsTrackbackList, null, DateTime.Now.AddMinutes(30), TimeSpan.Zero); //缓存
                }

                dsTrackbackList.Dispose();
                dhTrackbackList.Close();
            }

            pdsTrackbackList.AllowPaging = true;
            pdsTrackbackList.PageSize = (short)Cache["listEntryPerPage"];

            // Page numbers below 1 become 1. CurrentPageIndex is zero-based, so page 3 maps to
            // index 2.
            if (page < 1)
            {
                page = 1;
            }

            pdsTrackbackList.CurrentPageIndex = (page - 1);
            rptTrackback.DataSource = pdsTrackbackList;
            rptTrackback.DataBind();

            
            if (key == "")
            {
                strPage_Navigate = new WebRuntime().Page_Navigate(pdsTrackbackList.PageCount, page, "&act=List");
            }
            else
            {
                // The search term is URL-encoded into the navigation links, so later pages repeat
                // the same search.
                strPage_Navigate = new WebRuntime().Page_Navigate(pdsTrackbackList.PageCount, page, "&act=List&q=" + HttpUtility.UrlEncode(key));
            }

            ltl_Page_Head_Navigate.Text = strPage_Navigate;
            ltl_Page_Foot_Navigate.Text = strPage_Navigate;

        }


        protected string Get_Admin_Opt(string log_id, string tb_id)
        { 
            //管理员的删除链接
            if (UserModule.UserName != null)
            {
                // A row gets the link only when UserName resolves from a valid login ticket. The
                // row's ids and the cached skin fill the remaining placeholders.
                return Admin_Opt.Replace("$tb_id$", tb_id).Replace("$log_id$", log_id).Replace("$blogSkin$", Cache["blogSkin"].ToString());
            }
            else
            {
                return "";
            }
        }
    }
}
