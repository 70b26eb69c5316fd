/*
 * Builds an RSS 2.0 document as a string, listing either recent posts or recent comments depending
 * on the q query value. CreateRss reads its filters from the query string, configures one
 * DataHandle query and opens a reader. It then writes the channel header from settings held in the
 * ASP.NET cache and emits one item per row. The cache keys for counts, titles, base URL and split
 * length must already be filled, and the counts are unboxed as short. The reader and the data
 * handle are closed before the closing tags are appended and the text is returned.
 */
using System;
using System.Web;
using System.Text;
using System.Web.Caching;
using System.Data.OleDb;
using telrevex.CharsHandle;
using Prirolor.DataHandle.OleDb; //引用OLEDB数据库操作函数


namespace telrevex.HttpHandle
{
    internal class BlogFeed
    {
        public string CreateRss(HttpRequest Request, Cache cache)
        {
            //初始化字符函数
            CharsClass charsClass = new CharsClass();

            //用于生成RSS的字符串
            StringBuilder strRss = new StringBuilder("");

            //获得URL参数
            int cat, log_id;
            // An empty or absent cat or id becomes 0, which adds no filter. A non-numeric value
            // makes int.Parse throw FormatException, so a URL like ?cat=abc fails the whole
            // request.
            if (Request.QueryString["cat"] != null && Request.QueryString["cat"] != "")
            {
                cat = int.Parse(Request.QueryString["cat"]);
            }
            else
            {
                cat = 0;
            }
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                log_id = int.Parse(Request.QueryString["id"]);
            }
            else
            {
                log_id = 0;
            }

            string q = Request.QueryString["q"];
            string selected = Request.QueryString["selected"];


            //初始化数据库
            Prirolor.DataHandle.OleDb.DataHandle bhLatestArticles = new Prirolor.DataHandle.OleDb.DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            bhLatestArticles.TargetTableName = "blog_Article, blog_Category";
            // The cached value must be a boxed short; any other type makes the cast throw
            // InvalidCastException.
            bhLatestArticles.DbSelectRecordCount = (short)cache["recentArticleList"];
            bhLatestArticles.DbSelectRecordFields = "log_id, log_catID, log_title, log_author, log_content, log_postTime, cat_name";
            bhLatestArticles.DbSelectArrayFields = "log_postTime DESC";
            bhLatestArticles.DbConditionAdd("log_catID", "cat_id");
            bhLatestArticles.DbConditionAdd("log_mode", "1");
            // Only a positive cat adds the cat_id condition, passed as BigInt, so ?cat=3 filters
            // on cat_id 3. The selected=true test is an exact, case-sensitive string match.
            if (cat > 0)
            {
                bhLatestArticles.DbConditionAdd("cat_id", cat.ToString(), System.Data.OleDb.OleDbType.BigInt);
            }
            if (selected == "true")
            {
                bhLatestArticles.DbConditionAdd("log_selected", "1");
            }
            if (q == "comment") //如果是生成评论列表
            {
                // The article settings above are applied even for comment feeds. Reset comes
                // before the comment settings, which then set the table pair, count, fields, order
                // and conditions again. With ?q=comment&id=7, the extra condition limits the
                // comments to post 7.
                bhLatestArticles.Reset();
                bhLatestArticles.TargetTableName = "blog_Article, blog_Comment";
                bhLatestArticles.DbSelectRecordCount = (short)cache["recentCommentList"];
                bhLatestArticles.DbSelectRecordFields = "blog_Article.log_id, log_title, comm_id, comm_content, comm_author, comm_Email, comm_postTime";
                bhLatestArticles.DbSelectArrayFields = "comm_postTime DESC";
                bhLatestArticles.DbConditionAdd("blog_Article.log_id", "blog_Comment.log_id");
                bhLatestArticles.DbConditionAdd("log_mode", "1");
                bhLatestArticles.DbConditionAdd("comm_hidden", "0");
                if (log_id > 0)
                {
                    bhLatestArticles.DbConditionAdd("blog_Article.log_id", log_id.ToString(), System.Data.OleDb.OleDbType.BigInt);
                }
            }

            // The query runs before any feed text is built, so a failing query throws out of
            // CreateRss and no partial document is returned.
            OleDbDataReader odrLatestArticles = bhLatestArticles.ExecuteReader();

            //生成RSS
            strRss.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n");
            strRss.AppendFormat("<rss version=\"2.0\" xmlns:wfw=\"http://wellformedweb.org/CommentAPI/\">\r\n");
            strRss.Append("<channel>\r\n");
            strRss.AppendFormat("<title><![CDATA[{0}]]></title> \r\n", cache["blogTitle"].ToString());
            strRss.AppendFormat("<link>{0}</link> \r\n", cache["baseURL"].ToString());
            strRss.AppendFormat("<description><![CDATA[{0}]]></description> \r\n", cache["blogDescription"].ToString());
            strRss.AppendFormat("<language>{0}</language> \r\n", cache["blogRssLanguage"].ToString());
            strRss.AppendFormat("<copyright><![CDATA[Copyright {0}, {1}]]></copyright> \r\n", System.DateTime.Now.ToString("yyyy"), cache["blogTitle"].ToString());
            strRss.AppendFormat("<webMaster><![CDATA[{0} ({1})]]></webMaster> \r\n", cache["blogWebMasterEmail"].ToString(), cache["blogWebMaster"].ToString());
            strRss.AppendFormat("<generator>telrevex v1.0.511</generator> \r\n");
            strRss.AppendFormat("<pubDate>{0}</pubDate> \r\n", System.DateTime.Now.ToString("r"));
            // Under RSS 2.0, ttl is in minutes, so readers may cache the feed for 60 minutes.
            strRss.AppendFormat("<ttl>60</ttl>\r\n");

            if (q == "comment") //如果是生成评论列表
            {
                while (odrLatestArticles.Read())
                {
                    strRss.Append("<item>\r\n");
                    strRss.AppendFormat("      <title><![CDATA[Comment on: {0}]]></title> \r\n", odrLatestArticles["log_title"].ToString());
                    // Comment links append #comment and the comm_id, pointing at that comment's
                    // anchor on the post's PermaLink page.
                    strRss.AppendFormat("      <link>{0}PermaLink.aspx?id={1}#comment{2}</link> \r\n", cache["baseURL"].ToString(), odrLatestArticles["log_id"].ToString(), odrLatestArticles["comm_id"].ToString());
                    strRss.AppendFormat("      <author><![CDATA[{0} <{1}>]]></author> \r\n", odrLatestArticles["comm_author"].ToString(), odrLatestArticles["comm_Email"].ToString());
                    // comm_postTime must hold a DateTime; a DBNull value makes the cast throw
                    // InvalidCastException.
                    strRss.AppendFormat("      <pubDate>{0}</pubDate> \r\n", ((DateTime)odrLatestArticles["comm_postTime"]).ToString("r"));
                    strRss.AppendFormat("      <description><![CDATA[{0}]]></description>\r\n", odrLatestArticles["comm_content"].ToString());
                    strRss.Append("    </item>\r\n");
                }
            }
            else
            {
                while (odrLatestArticles.Read())
                {
                    strRss.Append("<item>\r\n");
                    strRss.AppendFormat("      <title><![CDATA[{0}]]></title> \r\n", odrLatestArticles["log_title"].ToString());
                    strRss.AppendFormat("      <link><![CDATA[{0}PermaLink.aspx?id={1}]]></link> \r\n", cache["baseURL"].ToString(), odrLatestArticles["log_id"].ToString());
                    strRss.AppendFormat("      <category><![CDATA[{0}]]></category> \r\n", odrLatestArticles["cat_name"].ToString());
                    // Article items give the webmaster name and email from the cache as the
                    // author.
                    strRss.AppendFormat("      <author><![CDATA[{0} <{1}>]]></author> \r\n", cache["blogWebMaster"].ToString(), cache["blogWebMasterEmail"].ToString());
                    strRss.AppendFormat("      <pubDate>{0}</pubDate> \r\n", ((DateTime)odrLatestArticles["log_postTime"]).ToString("r"));
                    // Tags are stripped first so the length test counts visible text only. With
                    // contentAutoSplitChars at 200 and 350 visible characters, the description
                    // becomes Text_Substring(tempstr, 200). Both the length and the cut follow
                    // CharsClass's own counting rules.
                    string tempstr = charsClass.Text_Remove_WebTag(odrLatestArticles["log_content"].ToString());
                    if (charsClass.Text_Length(tempstr) > (short)cache["contentAutoSplitChars"])
                    {
                        tempstr = charsClass.Text_Substring(tempstr, (short)cache["contentAutoSplitChars"]);
                    }
                    else
                    {
                        tempstr = odrLatestArticles["log_content"].ToString();
                    }
                    strRss.AppendFormat("      <description><![CDATA[{0}]]></description>\r\n", tempstr);
                    // Each article points to its own comment feed through wfw:commentRss:
                    // Feed.ashx with q=comment and the post's log_id, which is the query shape
                    // this method's comment branch reads.
                    strRss.AppendFormat("      <wfw:commentRss><![CDATA[{0}Feed.ashx?q=comment&id={1}]]></wfw:commentRss>\r\n", cache["baseURL"].ToString(), odrLatestArticles["log_id"].ToString());
                    strRss.Append("    </item>\r\n");
                }
            }




            //关闭数据集和数据连接
            odrLatestArticles.Close();
            // The reader is closed first, then the handle it was opened from.
            bhLatestArticles.Close();

            //返回RSS
            strRss.Append("</channel>");
            strRss.Append("</rss>");
            return strRss.ToString();
        }

    }
}
