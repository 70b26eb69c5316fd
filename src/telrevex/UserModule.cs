/*
 * Identifies the signed-in administrator from the blUser cookie and guards admin pages. UserCookie
 * replaces a login cookie's user name with an encrypted forms ticket, and UserName decrypts that
 * ticket again on later requests. User_State_Check and DeleteToken both read the same cookie.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using telrevex.Language;

namespace telrevex
{
    /// <summary>
    /// UserModule 的摘要说明
    /// </summary>
    public class UserModule : LanguageInit_Class
    {
        //管理后台用户身份验证。
        public static void User_State_Check()
        {
            HttpResponse Response = HttpContext.Current.Response;
            HttpSessionState session = HttpContext.Current.Session;
            
            // A visitor without a valid ticket gets the no-rights message in session and a
            // redirect to BlogEdit's error panel. Response.Redirect ends the request by default,
            // so callers stop here.
            if (UserName == null)
            {
                session["ErrMessage"] = "";
                session["ErrCategory"] = new UserModule().lan.T_no_rights;
                Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
        }

        //已登录的用户名：取自 blUser Cookie 中加密签名的登录票据，没有或无效时为 null。
        public static string UserName
        {
            get
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies["blUser"];
                FormsAuthenticationTicket ticket = null;
                try
                {
                    ticket = cookie == null ? null : FormsAuthentication.Decrypt(cookie.Value);
                }
                catch (Exception)
                {
                }
                // A missing cookie, a value that fails to decrypt (caught in the empty catch) and
                // an expired ticket all count as not signed in.
                return ticket == null || ticket.Expired ? null : ticket.Name;
            }
        }

        //登录 Cookie：把其中的用户名换成加密签名的登录票据，票据与 Cookie 同时过期（关闭浏览器即失效的 Cookie 票据一年）。
        public static HttpCookie UserCookie(HttpCookie cookie)
        {
            // Expires stays DateTime.MinValue unless it was set. For example, a cookie set to
            // expire in 14 days gives a persistent ticket with that same expiry.
            bool persistent = cookie.Expires != DateTime.MinValue;
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, cookie.Value, DateTime.Now,
                persistent ? cookie.Expires : DateTime.Now.AddYears(1), persistent, "");
            cookie.Value = FormsAuthentication.Encrypt(ticket);
            return cookie;
        }

        //删除、恢复链接的防伪令牌：由登录 Cookie 得出，别的网站无从知道。
        public static string DeleteToken
        {
            get
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies["blUser"];
                // The token is the SHA-1 hex digest of the encrypted cookie value, so it changes
                // whenever a new ticket is issued and matches only for the same cookie.
                return FormsAuthentication.HashPasswordForStoringInConfigFile(cookie == null ? "" : cookie.Value, "sha1");
            }
        }
    }
}
