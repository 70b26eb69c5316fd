/*
 * Lets a signed-in user reply to one guestbook entry, chosen by the id query value. On first load
 * GBook_Init shows the entry and any existing reply, the smilies list is bound, and the referring
 * page is stored. btn_Save_Click checks the reply and the check code, writes the reply with the
 * user name and time, clears page caches and returns to the stored page.
 */
namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using telrevex.Layout;
    using System;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelGBookEdit : LanguageInit_UserControl
    {
        protected Repeater rpt_Smilies;
        protected TextBox txt_CheckCode;
        protected HtmlTextArea entry;
        protected HtmlTextArea message;
        protected HtmlForm frm_MsgEdit;
        protected Button btn_Save;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack)
            {
                return;
            }

            this.GBook_Init();
            this.btn_Save.Text = lan.T_post;
            var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
            dataHandle.TargetTableName = "blog_Smilies";
            dataHandle.DbSelectArrayFields = "sm_id";
            this.rpt_Smilies.DataSource = dataHandle.ExecuteDataSet().Tables[0].DefaultView;
            this.rpt_Smilies.DataBind();
            dataHandle.Close();
            // Saved on first load so that the save handler returns to the page that opened the
            // editor, not to this page.
            this.ViewState.Add("ReUrl", this.Request.UrlReferrer);
        }

        protected void btn_Save_Click(object sender, EventArgs e)
        {
            string ErrMessage = "";
            // The id must still be in the query string on postback; without it, int.Parse throws.
            int gb_id = int.Parse(this.Request.QueryString["id"]);
            string gb_reply = this.message.Value;
            string CheckCode = this.txt_CheckCode.Text;
            if (gb_reply.Trim() == "")
                ErrMessage += string.Format("<li>{0}</li>", lan.T_content_blank);
            // The code must match Session CheckCode_msg exactly, including case and spaces. With
            // no session value, every typed code fails, because a TextBox's Text is never null.
            if (CheckCode != (string)this.Session["CheckCode_msg"])
                ErrMessage += string.Format("<li>{0}</li>", lan.T_scode_invalid);
            if (ErrMessage != "")
            {
                this.Session["ErrMessage"] = string.Format("<li>{0}</li>", lan.T_form_incomplete) + ErrMessage;
                this.Session["ErrCategory"] = lan.T_login_error;
                // The default Redirect ends the response, so nothing is written when validation
                // fails.
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
            else
            {
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "GuestBook";
                dataHandle.DbParameterAdd("gb_reply", gb_reply, OleDbType.LongVarChar);
                dataHandle.DbParameterAdd("gb_replyUsername", UserModule.UserName, OleDbType.VarChar);
                dataHandle.DbParameterAdd("gb_replyTime", "NOW()");
                dataHandle.DbConditionAdd("gb_id", gb_id.ToString(), OleDbType.BigInt);
                dataHandle.ExecuteUpdate();
                dataHandle.Close();
                new BlogDefaultLayout().PageCacheClear("Page");
                this.Response.Redirect((this.ViewState["ReUrl"] ?? "Default.aspx").ToString());
            }
        }

        private void GBook_Init()
        {
            // A Redirect without false ends the response here, so the int.Parse below never runs
            // for a missing id.
            if (this.Request.QueryString["id"] == null)
            {
                this.Session["ErrMessage"] = string.Format("<li>{0}</li>", lan.T_no_entry);
                this.Session["ErrCategory"] = lan.T_guestbook;
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
            int gb_id = int.Parse(this.Request.QueryString["id"]);
            var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
            dataHandle.TargetTableName = "GuestBook";
            dataHandle.DbSelectRecordFields = "gb_content, gb_reply";
            dataHandle.DbConditionAdd("gb_id", gb_id.ToString(), OleDbType.BigInt);
            OleDbDataReader oleDbDataReader = dataHandle.ExecuteReader();
            // If no entry has this id, both text areas stay empty.
            while (oleDbDataReader.Read())
            {
                this.entry.Value = oleDbDataReader["gb_content"].ToString();
                this.message.Value = oleDbDataReader["gb_reply"].ToString();
            }

            oleDbDataReader.Close();
            dataHandle.Close();
        }
    }
}
