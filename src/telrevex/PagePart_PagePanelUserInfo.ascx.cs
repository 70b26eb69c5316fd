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
            ListItem listItem1 = new ListItem(lan.T_gender0, "0");
            listItem1.Selected = true;
            this.rbtnl_Gender.Items.Add(listItem1);
            ListItem listItem2 = new ListItem(lan.T_gender1, "1");
            this.rbtnl_Gender.Items.Add(listItem2);
            ListItem listItem3 = new ListItem(lan.T_gender2, "2");
            this.rbtnl_Gender.Items.Add(listItem3);
        }

        protected void btn_Save_Change_Click(object sender, EventArgs e)
        {
            string str1 = "";
            string str2 = UserModule.UserName;
            string text1 = this.txt_CheckCode.Text;
            string text2 = this.txt_Password.Text;
            string text3 = this.txt_NewPassword.Text;
            string text4 = this.txt_ReNewPassword.Text;
            string text5 = this.txt_Email.Text;
            string text6 = this.txt_HomePage.Text;
            int int32 = int.Parse(this.ddl_GroupID.SelectedValue);
            byte num1 = byte.Parse(this.rbtnl_Gender.SelectedValue);
            byte num2 = !this.chk_HideEmail.Checked ? (byte)0 : (byte)1;
            if (text2.Trim() == "")
                str1 += string.Format("<li>{0}</li>", (object)lan.T_password_invalid);
            if (text1 != (string)this.Session["CheckCode_ue"])
                str1 += string.Format("<li>{0}</li>", (object)lan.T_scode_invalid);
            if (text3 != "" && text4 != text3)
                str1 += string.Format("<li>{0}</li>", (object)lan.T_old_password_invalid);
            if (str1 != "")
            {
                this.Session["ErrMessage"] = (object)str1;
                this.Session["ErrCategory"] = (object)"";
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
            else
            {
                string str3 = FormsAuthentication.HashPasswordForStoringInConfigFile(text2, "md5").Substring(5, 20).Trim();
                if (text3 != "")
                    text3 = FormsAuthentication.HashPasswordForStoringInConfigFile(text3, "md5").Substring(5, 20).Trim();
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_User";
                dataHandle.DbParameterAdd("user_email", text5, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbParameterAdd("user_homepage", text6, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbParameterAdd("user_groupID", int32.ToString(), System.Data.OleDb.OleDbType.Integer);
                dataHandle.DbParameterAdd("user_gender", num1.ToString(), System.Data.OleDb.OleDbType.TinyInt);
                dataHandle.DbParameterAdd("user_hideEmail", num2.ToString(), System.Data.OleDb.OleDbType.TinyInt);
                if (text3 != "")
                    dataHandle.DbParameterAdd("user_password", text3, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbConditionAdd("user_name", str2, System.Data.OleDb.OleDbType.VarChar);
                dataHandle.DbConditionAdd("user_password", str3, System.Data.OleDb.OleDbType.VarChar);
                int num3 = (int)dataHandle.ExecuteUpdate();
                dataHandle.Close();
                if (num3 > 0)
                {
                    this.Session["MsgBoxUrl"] = (object)(this.Request.UrlReferrer ?? this.Request.Url).ToString();
                    this.Session["MsgBoxMessage"] = (object)lan.T_profile_updated;
                    this.Response.Redirect("BlogEdit.aspx?act=MsgBox");
                }
                else
                {
                    this.Session["ErrMessage"] = (object)lan.T_login_fail;
                    this.Session["ErrCategory"] = (object)"";
                    this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
                }
            }
        }
    }
}
