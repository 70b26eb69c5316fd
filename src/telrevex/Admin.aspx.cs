/*
 * Serves the admin area: after a login-state check, it picks one admin panel user control from the
 * "in" query-string value and hosts it in the ph_Part placeholder. A missing or unknown value
 * falls back to the basic panel, so a panel is added on every request. Each loaded control gets a
 * fixed ID equal to its key. This keeps its child control IDs stable between requests, so posted
 * values and events reach the same control again.
 */
using System;
using System.Web;
using System.Web.UI;

namespace telrevex
{
    public partial class Admin : LanguageInit_Page, System.Web.SessionState.IRequiresSessionState
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the switch, so the state check happens ahead of loading any panel.
            UserModule.User_State_Check();
            Control TempControl;
            // There is no IsPostBack test: the panel must be loaded again on every request,
            // postbacks included, so its button events and view state can be restored. Matching is
            // case-sensitive, so "basic" falls through to the default branch.
            switch (Request.QueryString["in"])
            {
                case "Announce":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelAnnounce.ascx");
                    TempControl.ID = "Announce";
                    break;
                case "Attachment":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelAttachment.ascx");
                    TempControl.ID = "Attachment";
                    break;
                case "Basic":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelBasic.ascx");
                    TempControl.ID = "Basic";
                    break;
                case "Category":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelCategory.ascx");
                    TempControl.ID = "Category";
                    break;
                case "Database":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelDatabase.ascx");
                    TempControl.ID = "Database";
                    break;
                case "Filter":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelFilter.ascx");
                    TempControl.ID = "Filter";
                    break;
                case "Group":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelGroup.ascx");
                    TempControl.ID = "Group";
                    break;
                case "Links":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelLinks.ascx");
                    TempControl.ID = "Links";
                    break;
                case "Misc":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelMisc.ascx");
                    TempControl.ID = "Misc";
                    break;
                case "Settings":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelSettings.ascx");
                    TempControl.ID = "Settings";
                    break;
                case "Smilies":
                    TempControl = Page.LoadControl("AdminPart/AdminPanelSmilies.ascx");
                    TempControl.ID = "Smilies";
                    break;
                // Handles a missing "in" value (null) and any value not listed above, for example
                // "in=Foo", by loading the same panel as "Basic".
                default:
                    TempControl = Page.LoadControl("AdminPart/AdminPanelBasic.ascx");
                    TempControl.ID = "Basic";
                    break;
            }
            // Adding the control during Page_Load brings it up to the current lifecycle stage, so
            // its own Page_Load runs right after this call.
            ph_Part.Controls.Add(TempControl);
        }
    }
}
