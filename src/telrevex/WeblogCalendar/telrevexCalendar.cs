/*
 * Renders a month calendar table for the sidebar. The month comes from ?calendar=yyyy-MM, or is
 * the current month when that value is missing or malformed. It reads the post time of every
 * published article, keeps the days in that month, and links those days to
 * Default.aspx?date=yyyy-MM-dd. MonthLink builds the previous and next links, keeping the page's
 * other query values and replacing only calendar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;
using Prirolor.DataHandle.OleDb;

namespace telrevex.WeblogCalendar
{
    /// <summary>
    /// 侧栏日历：有已发布文章的日子链接到 Default.aspx?date=...；
    /// 翻月用 ?calendar=yyyy-MM 的链接，不回发页面
    /// </summary>
    public class telrevexCalendar : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            HttpRequest Request = HttpContext.Current.Request;
            DateTime month;
            if (!DateTime.TryParseExact(Request.QueryString["calendar"], "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month))
                month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            Dictionary<int, bool> postDays = new Dictionary<int, bool>();
            DataHandle dh = new DataHandle(HttpContext.Current.Application["Bk.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Article";
            dh.DbSelectRecordFields = "log_postTime";
            dh.DbConditionAdd("log_mode", "1", OleDbType.TinyInt);
            // The month filter runs in memory, not in the query, so every published article's date
            // is read on each render.
            foreach (DataRow dr in dh.ExecuteDataTable().Rows)
            {
                DateTime postTime = (DateTime)dr["log_postTime"];
                if (postTime.Year == month.Year && postTime.Month == month.Month)
                    postDays[postTime.Day] = true;
            }
            dh.Close();

            writer.Write("<table class=\"calendar\"><tr><th><a href=\"{0}\">&lt;</a></th><th colspan=\"5\">{1:yyyy-MM}</th><th><a href=\"{2}\">&gt;</a></th></tr><tr>",
                MonthLink(Request, month.AddMonths(-1)), month, MonthLink(Request, month.AddMonths(1)));
            // Day-name arrays always start at Sunday, matching DayOfWeek's numbering, which sets
            // the blank cells below.
            foreach (string dayName in CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames)
                writer.Write("<th>{0}</th>", dayName);
            writer.Write("</tr><tr>");
            // Example: May 2008 begins on a Thursday (4), so four empty cells come before day 1.
            int column = (int)month.DayOfWeek;
            for (int blank = 0; blank < column; blank++)
                writer.Write("<td></td>");
            for (int day = 1; day <= DateTime.DaysInMonth(month.Year, month.Month); day++, column++)
            {
                // column also counts the leading blanks: with four blanks, day 4 lands on column 7
                // and opens the second row.
                if (column > 0 && column % 7 == 0)
                    writer.Write("</tr><tr>");
                if (postDays.ContainsKey(day))
                    writer.Write("<td><a href=\"Default.aspx?date={0:yyyy-MM}-{1:00}\">{1}</a></td>", month, day);
                else
                    writer.Write("<td>{0}</td>", day);
            }
            writer.Write("</tr></table>");
        }

        private static string MonthLink(HttpRequest Request, DateTime month)
        {
            var query = HttpUtility.ParseQueryString(Request.Url.Query);
            query["calendar"] = month.ToString("yyyy-MM");
            // Keeps only the last path segment, making a relative link; the encoding escapes the &
            // between query values for the href attribute.
            return HttpUtility.HtmlAttributeEncode(Request.Path.Substring(Request.Path.LastIndexOf('/') + 1) + "?" + query);
        }
    }
}
