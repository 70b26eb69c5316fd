/*
 * Sets up application-wide state when the site starts and keeps a count of live sessions.
 * Application_Start turns the configured relative database paths into physical paths under three
 * Application keys, which the data-access code reads later, then constructs BlogDefaultLayout.
 * Session_Start and Session_End raise and lower the shared OnlineUser counter between
 * Application.Lock and UnLock, so concurrent sessions don't lose each other's updates.
 */
using System;
using System.Web;
using System.Web.SessionState;
using telrevex.Layout;
using System.Configuration;//关于连接数据库的配置信息

namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute]
    public class global_asax : System.Web.HttpApplication
    {
        static bool __initialized;

        void Application_Start(object sender, EventArgs e)
        {
            // 在应用程序启动时运行的代码

            Application["ConnectionString_Access"] = "Provider=Microsoft.Jet.OLEDB.4.0;Password=;User ID=admin;Data Source=" + Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
            Application["Bk.DataHandle.OleDb"] = Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
            Application["Prirolor.DataHandle.OleDb"] = Server.MapPath(ConfigurationManager.ConnectionStrings["Prirolor.DataHandle.OleDb"].ConnectionString);
            // The instance is dropped at once and is built only for what its constructor does. The
            // LanguageInit base classes make the same call when Cache["Language"] is missing.
            new BlogDefaultLayout();
        }

        void Application_End(object sender, EventArgs e)
        {
            //  在应用程序关闭时运行的代码

        }

        void Application_Error(object sender, EventArgs e)
        {
            // 在出现未处理的错误时运行的代码

        }

        void Session_Start(object sender, EventArgs e)
        {
            // 在新会话启动时运行的代码
            //在线人数统计
            int User_Count;

            Application.Lock();
            // The first session finds no key and starts the count at 1. Later sessions unbox the
            // stored Int32 and add one, so the key must only ever hold an Int32.
            if (Application["OnlineUser"] == null)
            {
                User_Count = 1;
                Application["OnlineUser"] = User_Count;
            }
            else
            {
                User_Count = (Int32)Application["OnlineUser"];
                User_Count += 1;
                Application["OnlineUser"] = User_Count;
            }
            Application.UnLock();
        }

        void Session_End(object sender, EventArgs e)
        {
            // 在会话结束时运行的代码。 
            // 注意: 只有在 Web.config 文件中的 sessionstate 模式设置为
            // InProc 时，才会引发 Session_End 事件。如果会话模式
            // 设置为 StateServer 或 SQLServer，则不会引发该事件。

            //在线人数统计（减去一位，因为会话结束了）
            Application.Lock();
            if (Application["OnlineUser"] != null)
            {
                Int32 User_Count = (Int32)Application["OnlineUser"];
                User_Count -= 1;
                Application["OnlineUser"] = User_Count;

            }
            Application.UnLock();
        }
    }
}
