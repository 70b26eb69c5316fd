/*
 * Lets the signed-in user change profile fields and, optionally, the password. Page_Load fills the
 * gender choices on first load. btn_Save_Change_Click validates the form, then runs one update on
 * blog_User matched on both the user name and the hash of the current password, so the updated row
 * count doubles as the password check. The outcome reaches BlogEdit.aspx through Session values
 * and a redirect.
 */
namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using System;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelUserInfo : LanguageInit_UserControl
    {
        protected System.Web.UI.WebControls.Literal ltl_UserName;
        protected System.Web.UI.WebControls.TextBox txt_Password;
        protected System.Web.UI.WebControls.TextBox txt_CheckCode;
        protected System.Web.UI.WebControls.TextBox txt_NewPassword;
        protected System.Web.UI.WebControls.TextBox txt_ReNewPassword;
        protected System.Web.UI.WebControls.DropDownList ddl_GroupID;
        protected RadioButtonList rbtnl_Gender;
        protected System.Web.UI.WebControls.TextBox txt_Email;
        protected CheckBox chk_HideEmail;
        protected System.Web.UI.WebControls.TextBox txt_HomePage;
        protected Button btn_Save_Change;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack)
                return;
            this.btn_Save_Change.Text = lan.T_save_change;
            this.ltl_UserName.Text = UserModule.UserName;
            // The first option, value 0, is preselected, so SelectedValue still parses on submit
            // when the user picks nothing. The list survives postbacks in ViewState, which is why
            // it is filled only on first load.
            ListItem listItem = new ListItem(lan.T_gender0, "0");
            listItem.Selected = true;
            this.rbtnl_Gender.Items.Add(listItem);
            this.rbtnl_Gender.Items.Add(new ListItem(lan.T_gender1, "1"));
            this.rbtnl_Gender.Items.Add(new ListItem(lan.T_gender2, "2"));
        }

        protected void btn_Save_Change_Click(object sender, EventArgs e)
        {
            string ErrMessage = "";
            string UserName = UserModule.UserName;
            string CheckCode = this.txt_CheckCode.Text;
            string Password = this.txt_Password.Text;
            string NewPassword = this.txt_NewPassword.Text;
            string ReNewPassword = this.txt_ReNewPassword.Text;
            string Email = this.txt_Email.Text;
            string HomePage = this.txt_HomePage.Text;
            int GroupID = int.Parse(this.ddl_GroupID.SelectedValue);
            byte Gender = byte.Parse(this.rbtnl_Gender.SelectedValue);
            byte HideEmail = !this.chk_HideEmail.Checked ? (byte)0 : (byte)1;
            // The current password is required, and the check code must equal Session CheckCode_ue
            // exactly. A non-empty new password must be typed the same twice; a blank new password
            // keeps the old one.
            if (Password.Trim() == "")
                ErrMessage += string.Format("<li>{0}</li>", lan.T_password_invalid);
            if (CheckCode != (string)this.Session["CheckCode_ue"])
                ErrMessage += string.Format("<li>{0}</li>", lan.T_scode_invalid);
            if (NewPassword != "" && ReNewPassword != NewPassword)
                ErrMessage += string.Format("<li>{0}</li>", lan.T_old_password_invalid);
            if (ErrMessage != "")
            {
                this.Session["ErrMessage"] = ErrMessage;
                this.Session["ErrCategory"] = "";
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
            else
            {
                // HashPasswordForStoringInConfigFile returns the MD5 digest as 32 hex characters,
                // and Substring(5, 20) keeps characters 5 to 24. Stored passwords must be built
                // the same way, or the condition below matches no row.
                string PasswordHash = FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "md5").Substring(5, 20).Trim();
                if (NewPassword != "")
                    NewPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(NewPassword, "md5").Substring(5, 20).Trim();
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_User";
                dataHandle.DbParameterAdd("user_email", Email, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbParameterAdd("user_homepage", HomePage, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbParameterAdd("user_groupID", GroupID.ToString(), System.Data.OleDb.OleDbType.Integer);
                dataHandle.DbParameterAdd("user_gender", Gender.ToString(), System.Data.OleDb.OleDbType.TinyInt);
                dataHandle.DbParameterAdd("user_hideEmail", HideEmail.ToString(), System.Data.OleDb.OleDbType.TinyInt);
                // user_password appears twice. The new hash is the value that gets set, while the
                // condition below uses the current hash.
                if (NewPassword != "")
                    dataHandle.DbParameterAdd("user_password", NewPassword, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbConditionAdd("user_name", UserName, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbConditionAdd("user_password", PasswordHash, System.Data.OleDb.OleDbType.VarChar);
                int UpdatedRows = dataHandle.ExecuteUpdate();
                dataHandle.Close();
                // Zero rows means the name and current password did not match, so the user sees a
                // login failure. On success the message box returns to the referrer, or to this
                // page when there is none.
                if (UpdatedRows > 0)
                {
                    this.Session["MsgBoxUrl"] = (this.Request.UrlReferrer ?? this.Request.Url).ToString();
                    this.Session["MsgBoxMessage"] = lan.T_profile_updated;
                    this.Response.Redirect("BlogEdit.aspx?act=MsgBox");
                }
                else
                {
                    this.Session["ErrMessage"] = lan.T_login_fail;
                    this.Session["ErrCategory"] = "";
                    this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
                }
            }
        }
    }
}
