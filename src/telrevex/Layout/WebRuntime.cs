/*
 * Provides two page-rendering helpers: a pager that builds numbered page links as HTML, and a
 * filter that replaces bracketed smiley codes in text with image tags. Both are string transforms.
 * The smiley filter reads the Page_HtSmilies table and the blogSkin value from the application
 * cache, and rebuilds the table through BlogDefaultLayout when it has been cleared.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;
using System.Collections;
using System.Text.RegularExpressions;

namespace telrevex.Layout
{
    public class WebRuntime
    {
        private Cache cache;

        public WebRuntime()
        {
            cache = HttpContext.Current.Cache;
        }

        #region 页面导航函数
        /// <summary>
        /// Page_Navigate
        /// </summary>
        /// <param name="PageCount">总页数</param>
        /// <param name="Pageindex">当前页数</param>
        /// <param name="UrlPara">Url参数</param>
        /// <returns></returns>
        public string Page_Navigate(int PageCount, int Pageindex, string UrlPara)
        {
            // Largest number of numbered links shown at once; with more pages a window of this
            // size slides along with the current page.
            int keeppageindex = 15;
            StringBuilder sb = new StringBuilder();
            // Zero or one page renders only the current-page marker 1.
            if (PageCount <= 1)
            {
                sb.Append("<span class=\"pagelink-current\">1</span>\r\n");
            }

            // From 2 to 15 pages every page is listed, with a previous link unless on page 1 and a
            // next link unless on the last page.
            if ((PageCount > 1) && (PageCount <= keeppageindex))
            {
                if (Pageindex > 1)
                {
                    // Each href keeps the $para$ marker, which is replaced once with UrlPara at
                    // the end.
                    sb.AppendFormat(@"<a href=""?page={0}$para$""> &lt; </a> | " + "\r\n", Pageindex - 1);
                }
                for (int i = 1; i <= PageCount; i++)
                {
                    if (i == Pageindex)
                    {
                        sb.AppendFormat("<span class=\"pagelink-current\">{0}</span> | \r\n", i);
                    }
                    else
                    {
                        sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                    }
                }
                if (Pageindex < PageCount)
                {
                    sb.AppendFormat(@"<a href=""?page={0}$para$""> &gt; </a>" + "\r\n", Pageindex + 1);
                }
            }

            if (PageCount > keeppageindex)
            {
                // The << link to page 1 appears only when the current page is above 15.
                if (Pageindex > keeppageindex)
                {
                    sb.AppendFormat(@"<a href=""?page=1$para$""> &lt;&lt; </a> | " + "\r\n");
                }
                if (Pageindex > 1)
                {
                    sb.AppendFormat(@"<a href=""?page={0}$para$""> &lt; </a> | " + "\r\n", Pageindex - 1);
                }

                // Math.Round(7.5) rounds to even and gives 8, so pages 1 to 8 show the fixed
                // window 1..15.
                if (Pageindex <= Math.Round((float)keeppageindex / 2))
                {
                    for (int i = 1; i <= keeppageindex; i++)
                    {
                        if (i == Pageindex)
                        {
                            sb.AppendFormat("<span class=\"pagelink-current\">{0}</span> | \r\n", i);
                        }
                        else
                        {
                            sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                        }
                    }
                }
                else
                {
                    // Integer division gives 7 links on each side of the current page.
                    int seestep = keeppageindex / 2;

                    // Near the end the window is shifted left so it still shows 15 numbers: with
                    // 20 pages on page 18 the start is 18 - (7 + (7 - 2)) = 6, giving 6..17, then
                    // 18, then 19..20.
                    if (PageCount < Pageindex + seestep)
                    {
                        for (int i = Pageindex - ((seestep) + (seestep - (PageCount - Pageindex))); i < Pageindex; i++)
                        {
                            sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                        }
                        sb.AppendFormat("<span class=\"pagelink-current\">{0}</span> | \r\n", Pageindex);
                        for (int i = Pageindex + 1; i <= PageCount; i++)
                        {
                            sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                        }
                    }
                    else
                    {
                        // Otherwise the window is centred, e.g. page 10 of 30 shows 3..9, 10,
                        // 11..17.
                        for (int i = Pageindex - seestep; i < Pageindex; i++)
                        {
                            sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                        }
                        sb.AppendFormat("<span class=\"pagelink-current\">{0}</span> | \r\n", Pageindex);
                        for (int i = Pageindex + 1; i <= Pageindex + seestep; i++)
                        {
                            sb.AppendFormat(@"<a href=""?page={0}$para$""> {1} </a> | " + "\r\n", i, i);
                        }
                    }
                }
                // The next link and the >> last-page link share the same condition, so both
                // disappear together on the last page.
                if (Pageindex < PageCount)
                {
                    sb.AppendFormat(@"<a href=""?page={0}$para$""> &gt; </a> | " + "\r\n", Pageindex + 1);
                }
                if (Pageindex < PageCount)
                {
                    sb.AppendFormat(@"<a href=""?page={0}$para$""> &gt;&gt; </a>", PageCount);
                }
            }
            // For example UrlPara &cat=3 turns ?page=2$para$ into ?page=2&cat=3, and an empty
            // UrlPara just removes the marker.
            return sb.Replace("$para$", UrlPara).ToString();
        }
        #endregion

        #region 表情代码转图片
        public string Smilies_CodeToImage(string Content)
        {
            // Rebuilds the smilies table when it is missing, e.g. after a Page-mode PageCacheClear
            // removed it.
            if (cache["Page_HtSmilies"] == null)
            {
                new BlogDefaultLayout().PageSmiliesInit();
            }
            Hashtable hl = (Hashtable)cache["Page_HtSmilies"];
            // Matches letters between square brackets, such as [smile]; codes containing digits or
            // other characters are not matched.
            Regex r = new Regex("(\\[)[a-z]+(\\])", RegexOptions.IgnoreCase);
            MatchCollection arrM = r.Matches(Content);
            foreach (Match m in arrM)
            {
                // The lookup uses the text exactly as matched, and a default Hashtable compares
                // keys case-sensitively, so [Smile] finds only a Smile key even though the pattern
                // ignores case.
                if (hl[m.Value] != null)
                {
                    // String.Replace swaps every occurrence at once, so a code that appears
                    // several times is handled on its first match and later matches change
                    // nothing; the image file name also serves as the alt text.
                    Content = Content.Replace(m.Value, string.Format(@"<img src=""skins/{0}/images/smilies/{1}"" alt=""{2}"" />",
                        cache["blogSkin"].ToString(), hl[m.Value].ToString(), hl[m.Value].ToString()));
                }
            }
            return Content;
        }
        #endregion
    }
}
