/*
 * Measures, shortens and strips text for article listings, counting every char above code 255 as
 * two units and any other as one. Blog_Split strips the tags and measures the plain text. Only
 * when that text exceeds the limit does it return the shortened plain text followed by a link to
 * the full article. Url_Rewrite turns such PermaLink.aspx?id=N links into articleN.aspx.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace telrevex.CharsHandle
{
    /// <summary>
    /// 字符处理：截取、去除HTML标签、长度、文章摘要、短地址
    /// </summary>
    public class CharsClass
    {
        /// <summary>
        /// 文字长度，中文等双字节字符计为2
        /// </summary>
        public int Text_Length(string text)
        {
            int length = 0;
            foreach (char c in text)
                length += c > 255 ? 2 : 1;
            return length;
        }

        /// <summary>
        /// 按 Text_Length 的长度截取文字，截去部分以 "..." 表示
        /// </summary>
        public string Text_Substring(string text, int length)
        {
            if (Text_Length(text) <= length)
                return text;
            StringBuilder sb = new StringBuilder();
            int used = 0;
            foreach (char c in text)
            {
                used += c > 255 ? 2 : 1;
                // Example: Text_Substring("ab中文", 4) counts a=1, b=2, 中=4 (kept), 文=6 (stop),
                // giving "ab中..."; the "..." is not counted against length.
                if (used > length)
                    break;
                sb.Append(c);
            }
            return sb.Append("...").ToString();
        }

        public string Text_Remove_WebTag(string html)
        {
            // Only &nbsp; is decoded; other entities stay as written.
            return Regex.Replace(html, "<[^>]*>", "").Replace("&nbsp;", " ");
        }

        /// <summary>
        /// 文章摘要：正文长于 length 时取其开头的文字，并链接到全文
        /// </summary>
        public string Blog_Split(string content, int length, int log_id)
        {
            string text = Text_Remove_WebTag(content);
            // Short articles return unchanged with their markup, but long ones lose all markup
            // because the cut is taken from the stripped text.
            if (Text_Length(text) <= length)
                return content;
            return string.Format("{0} <a href=\"PermaLink.aspx?id={1}\" class=\"more\">&raquo;&raquo;</a>", Text_Substring(text, length), log_id);
        }

        /// <summary>
        /// 把 PermaLink.aspx?id=N 的链接改写为短地址 articleN.aspx
        /// </summary>
        public string Url_Rewrite(string html)
        {
            return Regex.Replace(html, @"PermaLink\.aspx\?id=(\d+)", "article$1.aspx", RegexOptions.IgnoreCase);
        }
    }
}
