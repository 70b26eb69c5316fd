/*
 * Routes requests for three handler endpoints by the last segment of the URL path: an XML feed, a
 * random image code kept in session state, and a delete action for blog items. Only the exact
 * capitalised or all-lowercase spelling of each name matches, and any other name writes nothing.
 * IRequiresSessionState gives the image-code and delete paths access to Session, and IsReusable
 * returning false stops ASP.NET from reusing one instance across requests.
 */
using System;
using System.Web;
using System.Web.Caching;

namespace telrevex.HttpHandle
{
    public class BlogHttpHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        #region IHttpHandler 成员
        public void ProcessRequest(HttpContext context)
        {
            HttpRequest Request = context.Request;
            HttpResponse Response = context.Response;
            string RequestURL = Request.Url.AbsolutePath;
            // Keeps everything after the last slash, e.g. /blog/Feed.ashx gives Feed.ashx, while a
            // spelling such as FEED.ashx matches no case.
            switch (RequestURL.Substring(RequestURL.LastIndexOf("/") + 1))
            {
                case "Feed.ashx":
                case "feed.ashx":
                    threadFeed(Request, Response, context.Cache);
                    break;
                case "ImageCode.ashx":
                case "imagecode.ashx":
                    threadImageCode(Request, Response);
                    break;
                case "Item_Delete.ashx":
                case "item_delete.ashx":
                    threadItem_Delete(Request, Response);
                    break;
            }
        }

        private void threadFeed(HttpRequest Request, HttpResponse Response, Cache cache)
        {
            Response.ContentType = "text/xml";
            Response.Write((new BlogFeed()).CreateRss(Request, cache));
        }

        private void threadImageCode(HttpRequest Request, HttpResponse Response)
        {
            BlogImageCode ImageCode = new BlogImageCode();
            string CodeName = "";
            string CodeValue = "";
            // The it query value picks the session key, e.g. it=2 stores under CheckCode_2, so
            // different it values keep separate codes in one session.
            if (Request.QueryString["it"] != null)
            {
                CodeName = "CheckCode_" + Request.QueryString["it"];
            }
            else
            {
                CodeName = "CheckCode";
            }

            //验证码只存在服务器端的会话中，不发给客户端
            CodeValue = ImageCode.RndNum(4);
            // Overwrites any earlier code under the same key, so only the most recently drawn
            // image matches what is stored.
            HttpContext.Current.Session[CodeName] = CodeValue;
            ImageCode.CreateImages(CodeValue);
        }

        private void threadItem_Delete(HttpRequest Request, HttpResponse Response)
        {
            // Runs the login check before anything is deleted.
            UserModule.User_State_Check();
            BlogItem_Delete ItemDelList = new BlogItem_Delete();
            //只有带本次登录防伪令牌的链接才删除，别的网站引来的请求什么也不删
            switch (Request.QueryString["token"] == UserModule.DeleteToken ? Request.QueryString["act"] : null)
            {
                case "Delete":
                    ItemDelList.blog_Delete(Request);
                    break;
                case "CommDelete":
                    ItemDelList.comment_Delete(Request);
                    break;
                case "MsgDelete":
                    ItemDelList.message_Delete(Request);
                    break;
                case "TbDelete":
                    ItemDelList.Trackback_Delete(Request);
                    break;
            }

            // Drops cache entries whose keys start with Page_, so cached lists and smilies are
            // rebuilt on next use.
            new Layout.BlogDefaultLayout().PageCacheClear("Page");
            // Returns to the referring page, or to Default.aspx when the request sent no Referer.
            Response.Redirect(Request.UrlReferrer == null ? "Default.aspx" : Request.UrlReferrer.ToString());
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
