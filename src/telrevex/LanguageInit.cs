/*
 * Gives pages, user controls and plain classes a lan field loaded from the language name in
 * Cache["Language"]. Each of the three constructors first rebuilds the cache through
 * BlogDefaultLayout when that key is missing, then reads it. The key must therefore exist after
 * that call, or ToString throws NullReferenceException.
 */
using System.Web;
using telrevex.Language; //用于初始化语言文件
using telrevex.CharsHandle; //用于截字符串
using telrevex.Layout; //用于重新分析CACHE中的要素


namespace telrevex
{
    /// <summary>
    /// 用于用户控件页面初始化globalResources中的语言文件
    /// </summary>
    public class LanguageInit_UserControl : System.Web.UI.UserControl
    {

        /// <summary>
        /// Set once per instance in the constructor. Subclasses read labels such as T_delete from
        /// it.
        /// </summary>
        protected BLanguage lan; //定义语言接口

        public LanguageInit_UserControl() //从CACHE中取出语言名称定义
        {
            //检查CACHE["Language"]是否存在，如果不存在，读取配置文件和数据库,并重新写入CACHE.
            if (HttpContext.Current.Cache["Language"] == null)
            {
                new BlogDefaultLayout();
            }
            //检查完成后，继续类的内容
            lan = new BLanguage(HttpContext.Current.Cache["Language"].ToString()); //语言接口初始化


        }

        /// <summary>
        /// Available to every control derived from this class for shortening titles; the length
        /// rules are those of CharsClass.Text_Substring.
        /// </summary>
        protected string Title_Substring(string Title, int Length) //截字符串
        {

            CharsClass cc = new CharsClass();
            return cc.Text_Substring(Title, Length);

        }


    }

    /// <summary>
    /// 用于页面初始化globalResources中的语言文件
    /// </summary>
    public class LanguageInit_Page : System.Web.UI.Page
    {

        protected BLanguage lan; //定义语言接口

        public LanguageInit_Page() //从CACHE中取出语言名称定义
        {
            //检查CACHE["Language"]是否存在，如果不存在，读取配置文件和数据库,并重新写入CACHE.
            if (HttpContext.Current.Cache["Language"] == null)
            {
                new BlogDefaultLayout();
            }
            //检查完成后，继续类的内容
            lan = new BLanguage(HttpContext.Current.Cache["Language"].ToString()); //语言接口初始化


        }

    }

    /// <summary>
    /// 用于Class初始化globalResources中的语言文件
    /// </summary>
    public class LanguageInit_Class
    {

        protected BLanguage lan; //定义语言接口

        public LanguageInit_Class() //从CACHE中取出语言名称定义
        {
            //检查CACHE["Language"]是否存在，如果不存在，读取配置文件和数据库,并重新写入CACHE.
            if (HttpContext.Current.Cache["Language"] == null)
            {
                new BlogDefaultLayout();
            }
            //检查完成后，继续类的内容
            lan = new BLanguage(HttpContext.Current.Cache["Language"].ToString()); //语言接口初始化


        }

    }
}
