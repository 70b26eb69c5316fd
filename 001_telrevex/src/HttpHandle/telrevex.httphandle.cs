using System;
using System.Web;
using System.Web.Caching;

namespace telrevex.HttpHandle
{
    public class BlogHttpHandler : IHttpHandler
    {

        #region IHttpHandler 成员
        public void ProcessRequest(HttpContext context)
        {
            HttpRequest Request = context.Request;
            HttpResponse Response = context.Response;
            string RequestURL = Request.Url.AbsolutePath;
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
            string CookieName = "";
            string CodeValue = "";
            if (Request.QueryString["it"] != null)
            {
                CookieName = "CheckCode_" + Request.QueryString["it"];
            }
            else
            {
                CookieName = "CheckCode";
            }

            CodeValue = ImageCode.RndNum(4);
            HttpCookie ImageCodeCookie = new HttpCookie(CookieName, CodeValue);
            ImageCodeCookie.Expires = DateTime.MinValue;
            Response.Cookies.Add(ImageCodeCookie);
            ImageCode.CreateImages(CodeValue);
        }

        private void threadItem_Delete(HttpRequest Request, HttpResponse Response)
        {
            UserModule.User_State_Check();
            BlogItem_Delete ItemDelList = new BlogItem_Delete();
            switch (Request.QueryString["act"])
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

            new Layout.BlogDefaultLayout().PageCacheClear("Page");
            Response.Redirect(Request.UrlReferrer.ToString());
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
