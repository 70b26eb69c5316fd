/*
 * Counts site visits: Init hooks BeginRequest, and for each request whose path does not end in a
 * js or css extension the handler opens a DataHandle on the connection string kept in application
 * state and updates blog_VisitorCount. A private Systems helper maps Windows version strings to
 * display names.
 */
using System;
using System.Web;
using Prirolor.DataHandle.OleDb;

namespace telrevex.HttpHandle
{
    public class StatModule : IHttpModule
    {
        #region IHttpModule 成员

        public void Init(HttpApplication Application)
        {
            Application.BeginRequest += new EventHandler(Application_BeginRequest);
        }

        /// <summary>
        /// 网站被访问时，统计访问量。
        /// </summary>
        private void Application_BeginRequest(object sender, EventArgs e)
        {
            HttpApplication myApplication = (HttpApplication)sender;

            string reqExt = myApplication.Request.Url.AbsolutePath;
            // The extension is the text after the last dot, so "/blog/a.js" gives "js". With no
            // dot, LastIndexOf gives -1 and the whole path is kept. The comparison is
            // case-sensitive, so "A.JS" is still counted.
            reqExt = reqExt.Substring(reqExt.LastIndexOf(".") + 1);

            if (reqExt != "js" && reqExt != "css")
            {
                // If the "Bk.DataHandle.OleDb" application entry is absent, ToString throws on
                // null.
                DataHandle dh = new DataHandle(myApplication.Application["Bk.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_VisitorCount";

                dh.DbParameterAdd("vr_count", "vr_count + 1");

                dh.ExecuteUpdate();
                dh.Close();
            }
        }

        public void Dispose()
        {
        }

        #endregion

        private static string Systems(string strPara)
        {
            string strBack = null;
            switch (strPara.Trim())
            {
                case "Windows 4.10":
                    strBack = "Windows 98";
                    break;

                case "Windows 4.9":
                    strBack = "Windows Me";
                    break;

                case "Windows NT 5.0":
                    strBack = "Windows 2000";
                    break;

                case "Windows NT 5.1":
                    strBack = "Windows XP";
                    break;

                case "Windows NT 5.2":
                    strBack = "Windows Server 2003";
                    break;

                // Any string that is not an exact match after trimming falls back to the default
                // label.
                default:
                    strBack = "其他系统";
                    break;
            }

            return strBack;
        }
    }
}
