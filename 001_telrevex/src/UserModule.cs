using System.Web;
using System.Web.Caching;//用于访问Cache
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
            HttpRequest Request = HttpContext.Current.Request;
            HttpResponse Response = HttpContext.Current.Response;
            Cache cache = HttpContext.Current.Cache;
            
            if (Request.Cookies["blUser"] == null)
            {
                cache["ErrMessage"] = "";
                cache["ErrCategory"] = new UserModule().lan.T_no_rights;
                Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
        }
    }
}
