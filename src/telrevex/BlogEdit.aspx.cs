/*
 * Chooses which user control fills the phControl placeholder from the act query value. The message
 * panels (UserLogin, ErrMsg, MsgBox) load without a login check and with view state turned off on
 * the placeholder. GbEdit, Edit and any other value first call UserModule.User_State_Check, which
 * redirects visitors who aren't signed in to the error panel. Edit and the default case load the
 * same blog editor control, so a missing act also opens that editor.
 */
using System;
using System.Web; //用于初始化
using Prirolor.DataHandle.OleDb; //引用数据库自定义模块
using System.Data.OleDb; //引用OLEDB数据库操作函数
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using telrevex.Language; //用于初始化语言文件
using telrevex.CharsHandle;//用于截字符串



namespace telrevex
{
    public partial class BlogEdit : LanguageInit_Page
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
            switch (Request.QueryString["act"])
            {
                case "UserLogin":
                    Control ucUserLogin = this.Page.LoadControl("PagePart/PagePanelUserLogin.ascx");
                    // Page_Load rebuilds the control on every request, so a fixed ID keeps its
                    // client and view-state names the same across postbacks.
                    ucUserLogin.ID="UserLogin";
                    phControl.EnableViewState = false;
                    phControl.Controls.Add(ucUserLogin);

                    break;
                case "ErrMsg":
                    Control ucErrMsg = this.Page.LoadControl("PagePart/PagePanelErrorMessage.ascx");
                    ucErrMsg.ID = "ErrMsg";
                    phControl.EnableViewState = false;
                    phControl.Controls.Add(ucErrMsg);

                    break;
                case "MsgBox":
                    Control ucMsgBox = this.Page.LoadControl("PagePart/PagePanelMessageBox.ascx");
                    ucMsgBox.ID = "MsgBox";
                    phControl.EnableViewState = false;
                    phControl.Controls.Add(ucMsgBox);

                    break;
                case "GbEdit":
                    // The check runs before the control loads. A failed check calls
                    // Response.Redirect, which by default ends the request there, so the editor is
                    // never added.
                    UserModule.User_State_Check();
                    Control ucGBookEdit = this.Page.LoadControl("PagePart/PagePanelGBookEdit.ascx");
                    ucGBookEdit.ID = "GBook";
                    phControl.Controls.Add(ucGBookEdit);

                    break;
                case "Edit": //修改日志
                    UserModule.User_State_Check();
                    Control ucBlogEdit = this.Page.LoadControl("PagePart/PagePanelBlogEdit.ascx");
                    ucBlogEdit.ID = "BEdit";
                    phControl.Controls.Add(ucBlogEdit);

                    break;
                default: //新建日志

                    UserModule.User_State_Check();
                    Control ucDefault = this.Page.LoadControl("PagePart/PagePanelBlogEdit.ascx");
                    ucDefault.ID = "BEdit";
                    phControl.Controls.Add(ucDefault);
                    break;
            }

        }
    }
}
