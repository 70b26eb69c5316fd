/*
 * Receives and sends trackback pings. ProcessPing checks an incoming POST and confirms that the
 * target post exists. It then stores the ping in blog_Trackback, raises the post's
 * log_trackbackCount and clears cached pages. Every outcome is answered with a small XML response
 * whose error element is 0 or 1. SendPing posts the form fields to another site and hands the
 * reply to a callback, so the caller doesn't wait for it.
 */
using System;
using System.Web;
using telrevex.Language;
using Prirolor.DataHandle.OleDb; //引用OLEDB数据库操作函数
using System.Text;
using System.Data;
using System.Net;
using System.IO;

namespace telrevex
{
    public class Trackback_Class
    {
        //访问 http://your-site/Trackback.aspx?id=xx ， 用于接受其它网站发送的引用通告

        string OkMsg = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\n" +
                       "<response>\n" +
                       "<error>0</error>\n" +
                       "</response>\n";

        string PreErrorMsg = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\n" +
                               "<response>\n" +
                               "<error>1</error>\n" +
                               "<message>";

        string PostErrorMsg = "</message>\n" +
                               "</response>\n";

        public Trackback_Class()
        {
        }

        /// <summary>
        /// PreErrorMsg and PostErrorMsg wrap a message. A null msg is the only way to get OkMsg;
        /// any other string, even an empty one, produces an error response.
        /// </summary>
        private string RespondMsg(string msg)
        {
            if (msg == null)
                return OkMsg;
            return PreErrorMsg + msg + PostErrorMsg;
        }

        /// <summary>
        /// A log_id below 0 covers the -1 that TrackbackList passes for a missing or unparsable id.
        /// </summary>
        public string ProcessPing(HttpRequest request, int log_id)
        {
            //检查ID,  ID必须存在于数据表blog_Article中

            if (request == null || log_id < 0)
                return RespondMsg("Invalid blog item referred.");


            //只接受POST请求

            if (!request.HttpMethod.Equals("POST"))
                return RespondMsg("Request MUST submitted in POST method.");


            //获得参数
            string title = request.Form["title"];
            string URL = request.Form["url"];
            string excerpt = request.Form["excerpt"];
            string blog_name = request.Form["blog_name"];
            string ip = request.UserHostAddress;

            //检查参数是否有效。

            if (URL == null || URL.Length == 0)
                return RespondMsg("The \"url\" not specified in the POST request.");

            if (title == null || title.Length == 0)
            {
                // 没有指定Title，按照要求从URL中截取40个字符作为Title。
                title = CutLeft(URL, 40);
            }

            Prirolor.DataHandle.OleDb.DataHandle dhLogInfo = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dhLogInfo.TargetTableName = "blog_Article";
            dhLogInfo.DbSelectRecordFields = "log_id";
            dhLogInfo.DbConditionAdd("log_id", log_id.ToString(), System.Data.OleDb.OleDbType.BigInt);

            // The existence check comes before any write, so a ping for an unknown post stores
            // nothing. The handle is also closed on this early return.
            if (!dhLogInfo.ExecuteHasRows())
            {
                dhLogInfo.Close();
                return RespondMsg("Invalid blog item referred.");
            }
            // Each statement after Reset sets its own table, parameters and conditions on the one
            // shared handle.
            dhLogInfo.Reset();

            dhLogInfo.TargetTableName = "blog_Trackback";
            dhLogInfo.DbParameterAdd("log_id", log_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
            dhLogInfo.DbParameterAdd("tb_url", URL, System.Data.OleDb.OleDbType.VarWChar);
            dhLogInfo.DbParameterAdd("tb_title", title, System.Data.OleDb.OleDbType.VarWChar);
            dhLogInfo.DbParameterAdd("tb_blog", blog_name, System.Data.OleDb.OleDbType.VarWChar);
            dhLogInfo.DbParameterAdd("tb_excerpt", excerpt, System.Data.OleDb.OleDbType.VarWChar);
            dhLogInfo.DbParameterAdd("tb_time", "NOW()");
            dhLogInfo.DbParameterAdd("tb_ip", ip, System.Data.OleDb.OleDbType.VarChar);

            dhLogInfo.ExecuteInsert();
            dhLogInfo.Reset();

            dhLogInfo.TargetTableName = "blog_Article";
            dhLogInfo.DbParameterAdd("log_trackbackCount", "log_trackbackCount + 1");
            dhLogInfo.DbConditionAdd("log_id", log_id, System.Data.OleDb.OleDbType.BigInt);
            dhLogInfo.ExecuteUpdate();

            dhLogInfo.Close();
            // PageCacheClear("Page") runs only after the insert and the counter update have
            // returned without throwing.
            new Layout.BlogDefaultLayout().PageCacheClear("Page");

            return RespondMsg(null);
        }

        public void SendPing(string targetUrl, string url,
            string blog_name, string title, string excerpt)
        {
            //建立连接,并且设定连接的属性。

            HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(targetUrl);
            wReq.Method = "POST";
            wReq.ContentType = "application/x-www-form-urlencoded" +
                "; charset=utf-8";

            //准备用POST方式发送数据。

            string postContents = "";
            // Each present field is URL-encoded and appended with a leading &, except url, which
            // has none. When url is null, the body therefore begins with "&blog_name=".
            if (url != null)
                postContents += "url=" + HttpUtility.UrlEncode(url);
            if (blog_name != null)
                postContents += "&blog_name=" + HttpUtility.UrlEncode(blog_name);
            if (title != null)
                postContents += "&title=" + HttpUtility.UrlEncode(title);
            if (excerpt != null)
                postContents += "&excerpt=" + HttpUtility.UrlEncode(excerpt);


            // ContentLength must be set before GetRequestStream is called, and it must equal the
            // number of bytes written.
            byte[] postData = Encoding.UTF8.GetBytes(postContents);
            wReq.ContentLength = postData.Length;
            Stream newStream = wReq.GetRequestStream();

            newStream.Write(postData, 0, postData.Length);
            newStream.Close();

            //不等待远程站点的返回，为了减少延迟，避免锁定；返回到达后关闭它，放开连接。

            wReq.BeginGetResponse(delegate (IAsyncResult result)
            {
                try { wReq.EndGetResponse(result).Close(); }
                catch (WebException e) { if (e.Response != null) e.Response.Close(); }
            }, null);
        }


        #region 以下为公用函数。

        /// <summary>
        /// Strings longer than len are cut to len-2 characters plus six dots. With len 40, a
        /// 60-character URL becomes 38 characters and "......", 44 in all. Shorter or equal strings
        /// come back unchanged.
        /// </summary>
        protected string CutLeft(string s, int len)
        {
            String result = s;

            if (result.Length > len)
                return result.Substring(0, len - 2) + "......";
            else
                return s;
        }

        #endregion
    }
}
