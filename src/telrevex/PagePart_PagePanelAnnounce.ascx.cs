/*
 * Shows the announcement panel. On a cache miss it reads announce and announceDate from
 * blog_Announce rows where announceShow is 1 and fills the date and content literals. It also
 * stores both values in the Page_Announce cache entry as one string, date then '|' then content.
 * On a cache hit it splits that string back into the two literals. The content goes through the
 * smilies and URL rewriting helpers before it is shown and cached, so cached text is used as is.
 */
using System;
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
    public class PagePart_PagePanelAnnounce : LanguageInit_UserControl
    {
        protected Literal ltl_AnnDate;
        protected Literal ltl_AnnContent;

        protected WebRuntime WebR = new WebRuntime();
        protected void Page_Load(object sender, EventArgs e)
        {
            //检查是否从缓存中读取还是从数据库读取
            if (Cache["Page_Announce"] == null)
            {
                DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());

                dh.TargetTableName = "blog_Announce";
                dh.DbSelectRecordFields = "announce, announceDate";
                dh.DbConditionAdd("announceShow", "1", OleDbType.TinyInt);
                OleDbDataReader dr = dh.ExecuteReader();
                while (dr.Read())
                {
					// Each row overwrites the literals and the cache entry, so with several rows
					// the last row read is shown. With no rows nothing is cached, and the next
					// request queries again.
					ltl_AnnDate.Text = dr["announceDate"].ToString();
					ltl_AnnContent.Text = new CharsHandle.CharsClass().Url_Rewrite(WebR.Smilies_CodeToImage(dr["announce"].ToString()));
					Cache.Insert("Page_Announce", dr["announceDate"].ToString() + "|" + new CharsHandle.CharsClass().Url_Rewrite(WebR.Smilies_CodeToImage(dr["announce"].ToString())));
                }
                dr.Close();
                dh.Close();
            }
            else
            {
                string CacheSting = Cache["Page_Announce"].ToString();
                // Splitting into at most two parts keeps any '|' inside the content: "d|a|b" gives
                // "d" and "a|b".
                string[] CacheArray = CacheSting.Split(new char[] { '|' }, 2);
                ltl_AnnDate.Text = CacheArray[0];
                ltl_AnnContent.Text = CacheArray[1];
            }
        }
    }
}
