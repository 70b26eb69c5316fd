/*
 * Dispatches the front page. The "act" query value selects the user-edit, comment or guestbook
 * panel, or logs the user out; each of these cases returns early. Any other request chooses
 * between the full-content view and the list view, remembers the choice in a "bvMode" cookie, and
 * hosts the chosen control in phContent with view state disabled.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace telrevex
{
    public partial class _Default : LanguageInit_Page, System.Web.SessionState.IRequiresSessionState
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            switch (Request.QueryString["act"])
            {
                case "UserEdit":
                    // Of the four actions, only the user-edit panel runs the login state check
                    // first.
                    UserModule.User_State_Check();
                    Control UserEdit = Page.LoadControl("PagePart/PagePanelUserInfo.ascx");
                    UserEdit.ID = "UserEdit";
                    phContent.Controls.Add(UserEdit);
                    return;
                case "LoginOut":
                    UserLoginOut();
                    return;
                case "Comment":
                    Control Comment = Page.LoadControl("PagePart/PagePanelComment.ascx");
                    Comment.ID = "Comment";
                    // Turns off view state for the placeholder and the panel hosted in it.
                    phContent.EnableViewState = false;
                    phContent.Controls.Add(Comment);
                    return;
                case "Gb":
                    Control GBook = Page.LoadControl("PagePart/PagePanelGBook.ascx");
                    GBook.ID = "GBook";
                    phContent.EnableViewState = false;
                    phContent.Controls.Add(GBook);
                    return;
            }

            string SelectUri = "";
            // Built up front but sent only when the query names a mode. An Expires of
            // DateTime.MinValue makes it a session cookie, which the browser drops when it closes.
            HttpCookie cookie = new HttpCookie("bvMode");
            cookie.Expires = DateTime.MinValue;
            // With no mode in the query, the stored cookie decides: a missing cookie or "Normal"
            // gives the content view, and any other value gives the list view.
            if (Request.QueryString["mode"] == null)
            {
                if (Request.Cookies["bvMode"] == null)
                {
                    SelectUri = "PagePart/PagePanelContent.ascx";
                }
                else if (Request.Cookies["bvMode"].Value == "Normal")
                {
                    SelectUri = "PagePart/PagePanelContent.ascx";
                }
                else
                {
                    SelectUri = "PagePart/PagePanelBlogList.ascx";
                }
            }
            else
            {
                // Only the exact value "Normal" picks the content view. For example, "?mode=list"
                // shows the list view and stores "List" in the cookie.
                if (Request.QueryString["mode"] == "Normal")
                {
                    SelectUri = "PagePart/PagePanelContent.ascx";
                    cookie.Value = "Normal";
                }
                else
                {
                    SelectUri = "PagePart/PagePanelBlogList.ascx";
                    cookie.Value = "List";
                }
                Response.Cookies.Add(cookie);
            }
            Control TempControl = Page.LoadControl(SelectUri);
            TempControl.ID = "Default";
            phContent.EnableViewState = false;
            phContent.Controls.Add(TempControl);
        }

        /// <summary>
        /// Logs out by sending a "blUser" cookie dated yesterday, which makes the browser discard
        /// its copy. This happens only when the request carried that cookie.
        /// </summary>
        private void UserLoginOut()
        {
            if (Request.Cookies["blUser"] != null)
            {
                HttpCookie cookie = new HttpCookie("blUser");
                cookie.Expires = DateTime.Now.AddDays(-1);
                Response.Cookies.Add(cookie);
            }
            // 跳转到消息页面
            Session["MsgBoxUrl"] = Request.UrlReferrer == null ? "Default.aspx" : Request.UrlReferrer.ToString();
            Session["MsgBoxMessage"] = lan.T_logout_done;
            Response.Redirect("BlogEdit.aspx?act=MsgBox");
        }
    }
}
