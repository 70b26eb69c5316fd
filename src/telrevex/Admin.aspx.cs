using System;
using System.Web;
using System.Web.UI;

namespace telrevex
{
    public partial class Admin : LanguageInit_Page, System.Web.SessionState.IRequiresSessionState
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            UserModule.User_State_Check();
            Control TempControl = new Control();
            switch (Request.QueryString["in"])
            {
                case "Announce":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelAnnounce.ascx");
                    TempControl.ID = "Announce";
                    break;
                case "Attachment":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelAttachment.ascx");
                    TempControl.ID = "Attachment";
                    break;
                case "Basic":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelBasic.ascx");
                    TempControl.ID = "Basic";
                    break;
                case "Category":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelCategory.ascx");
                    TempControl.ID = "Category";
                    break;
                case "Database":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelDatabase.ascx");
                    TempControl.ID = "Database";
                    break;
                case "Filter":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelFilter.ascx");
                    TempControl.ID = "Filter";
                    break;
                case "Group":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelGroup.ascx");
                    TempControl.ID = "Group";
                    break;
                case "Links":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelLinks.ascx");
                    TempControl.ID = "Links";
                    break;
                case "Misc":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelMisc.ascx");
                    TempControl.ID = "Misc";
                    break;
                case "Settings":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelSettings.ascx");
                    TempControl.ID = "Settings";
                    break;
                case "Smilies":
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelSmilies.ascx");
                    TempControl.ID = "Smilies";
                    break;
                default:
                    TempControl = (Control)Page.LoadControl("AdminPart/AdminPanelBasic.ascx");
                    TempControl.ID = "Basic";
                    break;
            }
            ph_Part.Controls.Add(TempControl);
        }
    }
}
