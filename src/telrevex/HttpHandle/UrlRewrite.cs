/*
 * Takes the first run of digits after the last slash of the request path as an article id and runs
 * PermaLink.aspx with it. Any error redirects to the site root.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;

namespace telrevex.HttpHandle
{
    class UrlRewrite : IHttpHandler
    {
        #region IHttpHandler 成员

        public void ProcessRequest(HttpContext Context)
        {
            try
            {
                HttpRequest myRequest = Context.Request;

                //得到文章编号
                string AbsolutePath = myRequest.Url.AbsolutePath;
                // "/post/123.html" gives Location 6, so the match is "123" and
                // PermaLink.aspx?id=123 runs. With no digits there, nothing is written.
                int Location = AbsolutePath.LastIndexOf("/") + 1;

                Regex regRigex = new Regex(@"\d+");

                if (regRigex.IsMatch(AbsolutePath, Location))
                {
                    Context.Server.Execute("~/PermaLink.aspx?id=" + regRigex.Match(AbsolutePath, Location).Value);
                }
            }
            catch
            {
                //出错时转到首页，转回本地址只会再出错，无限重定向
                Context.Response.Redirect("~/");
            }

        }

        //是否重用此实例，每一次请求处理程序都会生成一个新的实例，所以不需要重用
        public bool IsReusable
        {
            get { return false; }
        }

        #endregion
    }
}
