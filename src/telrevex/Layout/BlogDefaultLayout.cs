/*
 * Loads site settings from the blog_Settings table into the application cache, then builds the
 * page-head HTML and the smilies lookup that other code reads from that cache. The constructor
 * does all of this, so creating an instance is how the cache gets refilled. PageCacheClear with
 * mode Page removes only keys prefixed Page_, such as the smilies table. Any other mode empties
 * the whole cache and constructs a new instance to reload it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;
using System.Collections;
using System.IO;

namespace telrevex.Layout
{
    public class BlogDefaultLayout
    {
        /// <summary>
        /// Language strings are built for the fixed code cn, not from the blogLanguage setting
        /// cached below.
        /// </summary>
        protected telrevex.Language.BLanguage lan;
        private Cache cache;
        protected string Blog_Title = "";
        protected string Blog_Style = "";

        public BlogDefaultLayout()
        {
            lan = new Language.BLanguage("cn");
            cache = HttpContext.Current.Cache;

            DataHandle dh = new DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Settings";
            DataSet ds = dh.ExecuteDataSet();
            // Only the first settings row is read; with no rows nothing is cached and Blog_Title
            // and Blog_Style stay empty.
            if (ds.Tables[0].Rows.Count > 0)
            {
                Blog_Title = ds.Tables[0].Rows[0]["blogTitle"].ToString();
                Blog_Style = ds.Tables[0].Rows[0]["blogSkin"].ToString();
                cache.Insert("blogTitle", Blog_Title);
                cache.Insert("blogSkin", Blog_Style);
                cache.Insert("blogDescription", ds.Tables[0].Rows[0]["blogDescription"].ToString());
                cache.Insert("baseURL", ds.Tables[0].Rows[0]["baseURL"].ToString());
                cache.Insert("logoImage", ds.Tables[0].Rows[0]["logoImage"].ToString());
                cache.Insert("blogWebMaster", ds.Tables[0].Rows[0]["blogWebMaster"].ToString());
                cache.Insert("blogWebMasterEmail", ds.Tables[0].Rows[0]["blogWebMasterEmail"].ToString());
                cache.Insert("Language", ds.Tables[0].Rows[0]["blogLanguage"].ToString());
                cache.Insert("blogRssLanguage", ds.Tables[0].Rows[0]["blogRssLanguage"].ToString());
                cache.Insert("defaultViewMode", ds.Tables[0].Rows[0]["defaultViewMode"].ToString());
                // These unbox straight to short, so each column's value must be a boxed Int16;
                // readers elsewhere cast the cached values back to short the same way.
                cache.Insert("articlePerPageNormal", (short)ds.Tables[0].Rows[0]["articlePerPageNormal"]);
                cache.Insert("articlePerPageList", (short)ds.Tables[0].Rows[0]["articlePerPageList"]);
                cache.Insert("listEntryPerPage", (short)ds.Tables[0].Rows[0]["listEntryPerPage"]);
                cache.Insert("contentAutoSplitChars", (short)ds.Tables[0].Rows[0]["contentAutoSplitChars"]);
                cache.Insert("recentArticleList", (short)ds.Tables[0].Rows[0]["recentArticleList"]);
                cache.Insert("recentCommentList", (short)ds.Tables[0].Rows[0]["recentCommentList"]);
            }
            dh.Close();

            // Order matters: PageHeadConfigInit reads baseURL from the cache, which the block
            // above has just set.
            PageHeadConfigInit();
            PageSmiliesInit();
        }

        #region Layout Config Zone
        public void PageHeadConfigInit()
        {
            string htmlConfig = "";
            HttpServerUtility serverPath = HttpContext.Current.Server;
            // A relative name given to MapPath resolves against the directory of the current
            // request.
            string currentDirectoryPath = serverPath.MapPath("PageHead.Config");
            if (File.Exists(currentDirectoryPath))
            {
                StreamReader sr2 = File.OpenText(currentDirectoryPath);
                htmlConfig = sr2.ReadToEnd();
                sr2.Close();
            }
            // With no file the text stays empty, so both head entries are cached as empty strings;
            // otherwise {Blog_Style} becomes the skin name and {Blog_Url} the cached baseURL.
            htmlConfig = htmlConfig.Replace("{Blog_Style}", Blog_Style).Replace("{Blog_Url}", cache["baseURL"].ToString());
            cache.Insert("PageHead", htmlConfig);
            // The admin head is cached as the same text as the public one.
            cache.Insert("PageHead_Admin", htmlConfig);
        }

        public void PageSmiliesInit()
        {
            Hashtable hl = new Hashtable();

            DataHandle dh = new DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Smilies";
            dh.DbSelectArrayFields = "sm_id";
            DataSet ds = dh.ExecuteDataSet();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Maps each smiley code to its image file name; Hashtable.Add throws on a
                // duplicate sm_code.
                hl.Add(dr["sm_code"].ToString(), dr["sm_image"].ToString());
            }
            // The Page_ prefix lets PageCacheClear in Page mode drop this table, after which
            // Smilies_CodeToImage rebuilds it.
            cache.Insert("Page_HtSmilies", hl);
            dh.Close();
        }

        public void PageCacheClear(string ClearMode)
        {
            cache = HttpContext.Current.Cache;
            IDictionaryEnumerator CacheEnum = cache.GetEnumerator();
            if (ClearMode == "Page")
            {
                while (CacheEnum.MoveNext())
                {
                    // Compares the first five characters of each key with Page_.
                    if (CacheEnum.Key.ToString().Substring(0, 5) == "Page_")
                    {
                        cache.Remove(CacheEnum.Key.ToString());
                    }
                }
            }
            else
            {
                while (CacheEnum.MoveNext())
                {
                    cache.Remove(CacheEnum.Key.ToString());
                }
                // Constructing a layout reloads settings, page head and smilies into the emptied
                // cache; the instance itself is discarded.
                new BlogDefaultLayout();
            }
        }
        #endregion
    }
}
