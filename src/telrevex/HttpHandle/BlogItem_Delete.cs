/*
 * Deletes posts, comments, guestbook messages and trackbacks by ids taken from the query string,
 * then lowers the counters kept on the parent rows. Each method opens its own DataHandle on the
 * Bk.DataHandle.OleDb path, runs its statements on it and closes it. A missing or non-numeric id
 * makes int.Parse throw before anything is deleted.
 */
using System;
using System.Web;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb; //引用OLEDB数据库操作函数

namespace telrevex.HttpHandle
{
    internal class BlogItem_Delete
    {
        public void blog_Delete(HttpRequest Request)
        {
            //删除日志

            Prirolor.DataHandle.OleDb.DataHandle dhDelBlog = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            int log_id = int.Parse(Request.QueryString["id"]);
            dhDelBlog.TargetTableName = "blog_Article";
            // The log_id condition added here is the only condition set before all three deletes;
            // only the table name changes between them.
            dhDelBlog.DbConditionAdd("log_id", log_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
            dhDelBlog.DbSelectRecordFields = "log_catID";
            // log_catID is read while the article row still exists. It names the category whose
            // cat_artCount is lowered afterwards.
            String cat_id = dhDelBlog.ExecuteField();
            dhDelBlog.ExecuteDelete();

            dhDelBlog.TargetTableName = "blog_Comment";
            dhDelBlog.ExecuteDelete();

            dhDelBlog.TargetTableName = "blog_Trackback";
            dhDelBlog.ExecuteDelete();

            dhDelBlog.ExecuteSqlSentence("UPDATE blog_Category SET cat_artCount = cat_artCount - 1 WHERE cat_id = " + cat_id);

            dhDelBlog.Close();

        }


        public void comment_Delete(HttpRequest Request)
        {
            //删除评论

            int log_id = int.Parse(Request.QueryString["id"]);
            int comm_id = int.Parse(Request.QueryString["cid"]);

            Prirolor.DataHandle.OleDb.DataHandle dhDelComm = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dhDelComm.TargetTableName = "blog_Comment";
            dhDelComm.DbConditionAdd("comm_id", comm_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
            dhDelComm.ExecuteDelete();

            // The comment row is removed first, then the post's log_commentCount drops by one. In
            // the query, id names the post and cid the comment, as in ?id=5&cid=12.
            dhDelComm.ExecuteSqlSentence("UPDATE blog_Article SET log_commentCount = log_commentCount - 1 WHERE log_id = " + log_id);

            dhDelComm.Close();
        }


        public void message_Delete(HttpRequest Request)
        {
            //删除留言

            int gb_id = int.Parse(Request.QueryString["id"]);

            Prirolor.DataHandle.OleDb.DataHandle dhDelMes = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dhDelMes.TargetTableName = "GuestBook";
            dhDelMes.DbConditionAdd("gb_id", gb_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
            dhDelMes.ExecuteDelete();
            dhDelMes.Close();
        }



        public void Trackback_Delete(HttpRequest Request)
        {
            //删除引用通告

            int log_id = int.Parse(Request.QueryString["id"]);
            int tb_id = int.Parse(Request.QueryString["tid"]);

            Prirolor.DataHandle.OleDb.DataHandle dhDelTb = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dhDelTb.TargetTableName = "blog_Trackback";
            dhDelTb.DbConditionAdd("tb_id", tb_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
            dhDelTb.ExecuteDelete();

            // Trackbacks are paired the same way as comments: tid selects the trackback, and id
            // names the post whose log_trackbackCount drops by one.
            dhDelTb.ExecuteSqlSentence("UPDATE blog_Article SET log_trackbackCount = log_trackbackCount - 1 WHERE log_id = " + log_id);

            dhDelTb.Close();

        }
    }
}
