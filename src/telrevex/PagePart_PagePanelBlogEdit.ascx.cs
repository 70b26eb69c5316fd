namespace telrevex
{
    using Prirolor.DataHandle.OleDb;
    using telrevex.CharsHandle;
    using telrevex.Layout;
    using FredCK.FCKeditorV2;
    using System;
    using System.Data.OleDb;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class PagePart_PagePanelBlogEdit : LanguageInit_UserControl
    {
        protected Literal ltl_User;
        protected DropDownList ddl_log_catid;
        protected DropDownList ddl_log_mode;
        protected CheckBox chk_log_locked;
        protected TextBox txt_log_title;
        protected CheckBox chk_log_selected;
        protected TextBox txt_log_postTime;
        protected FCKeditor fckMessage;
        protected TextBox txt_log_trackbackurl;
        protected HtmlForm frm_BlogEdit;
        protected Button btn_Submit;
        protected Button btn_Reset;
        protected Button btn_Cancel;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack)
            {
                return;
            }

            this.ltl_User.Text = this.Cache["blogWebMaster"].ToString();
            this.txt_log_postTime.Text = DateTime.Now.ToString();
            this.btn_Submit.Attributes.Add("OnClick", "return CheckInputForm();");
            this.btn_Reset.Attributes.Add("OnClick", "this.form.reset();return false;");
            this.btn_Cancel.Attributes.Add("OnClick", "window.history.back();return false;");
            this.ViewState.Add("ReUrl", (object)this.Request.UrlReferrer);
            this.BlogInfo_Init();
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            try
            {
                string str1 = "";
                string str2 = "";
                string text1 = this.ddl_log_catid.SelectedValue;
                string text2 = this.txt_log_title.Text;
                string text3 = UserModule.UserName;
                string text4 = this.txt_log_trackbackurl.Text;
                string text5 = this.fckMessage.Value;
                byte num1 = byte.Parse(this.ddl_log_mode.SelectedValue);
                string userHostAddress = this.Request.UserHostAddress;
                num1 = byte.Parse(this.ddl_log_mode.SelectedValue);
                int num3 = this.Request.QueryString["id"] == null || this.Request.QueryString["id"] == "" ? 0 : int.Parse(this.Request.QueryString["id"]);
                byte num4 = !this.chk_log_locked.Checked ? (byte)0 : (byte)1;
                byte num5 = !this.chk_log_selected.Checked ? (byte)0 : (byte)1;
                string dateString = this.txt_log_postTime.Text.Trim() == "" ? DateTime.Now.ToString() : this.txt_log_postTime.Text;
                if (text2.Trim() == "")
                    str1 = str1 + string.Format("<li>{0}</li>", (object)lan.T_title_invalid);
                if (text5.Trim() == "")
                    str1 += string.Format("<li>{0}</li>", (object)lan.T_content_blank);
                if (str1 != "")
                {
                    string str3 = string.Format("<li>{0}</li>", (object)lan.T_form_incomplete) + str1;
                    this.Session["ErrMessage"] = (object)str3;
                    this.Session["ErrCategory"] = (object)lan.T_new_article;
                    this.Response.Redirect("BlogEdit.aspx?act=ErrMsg", false);
                }
                else
                {
                    var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                    dataHandle.TargetTableName = "blog_Article";
                    dataHandle.DbParameterAdd("log_catID", text1, OleDbType.Integer);
                    dataHandle.DbParameterAdd("log_title", text2, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_author", text3, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_trackbackURL", text4, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_content", text5, OleDbType.LongVarChar);
                    dataHandle.DbParameterAdd("log_mode", num1.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_locked", num4.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_selected", num5.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_postTime", dateString, OleDbType.Date);
                    dataHandle.DbParameterAdd("log_ip", userHostAddress, OleDbType.VarChar);
                    this.blog_Category_Update(num3, text1);
                    if (num3 > 0)
                    {
                        dataHandle.DbConditionAdd("log_id", num3.ToString(), OleDbType.BigInt);
                        int num6 = (int)dataHandle.ExecuteUpdate();
                    }
                    else
                    {
                        int num6 = (int)dataHandle.ExecuteInsert();
                    }
                    if (num3 == 0)
                    {
                        this.Session["MsgBoxUrl"] = (object)"Default.aspx";
                        str2 = lan.T_save_done;
                        if (text4.Trim() != "")
                        {
                            var charsClass = new CharsClass();
                            var trackbackClass = new Trackback_Class();
                            dataHandle.Reset();
                            dataHandle.TargetTableName = "blog_Article";
                            dataHandle.DbSelectRecordCount = 1;
                            dataHandle.DbSelectRecordFields = "log_id";
                            dataHandle.DbSelectArrayFields = "log_id DESC";
                            dataHandle.DbConditionAdd("log_title", text2, OleDbType.VarWChar);
                            string fieldValue = dataHandle.ExecuteField();
                            string text6 = charsClass.Text_Remove_WebTag(text5);
                            string text7 = charsClass.Text_Substring(text6, 248);
                            trackbackClass.SendPing(text4, this.Cache["baseURL"].ToString() + "PermaLink.aspx?id=" + fieldValue, this.Cache["blogWebMaster"].ToString(), text2, text7);
                            str2 = str2 + "<br/>" + lan.T_trackback_update_done;
                        }
                    }
                    else
                    {
                        this.Session["MsgBoxUrl"] = (object)(this.ViewState["ReUrl"] ?? "Default.aspx").ToString();
                        str2 = lan.T_update_done;
                    }
                    var blogDefaultLayout = new BlogDefaultLayout();
                    blogDefaultLayout.PageCacheClear("Page");
                    dataHandle.Close();
                    this.Session["MsgBoxMessage"] = (object)str2;
                    this.Response.Redirect("BlogEdit.aspx?act=MsgBox", false);
                }
            }
            catch (Exception ex)
            {
                this.Session["ErrMessage"] = (object)string.Format("<li>{0}</li>", (object)ex.ToString());
                this.Session["ErrCategory"] = (object)lan.T_new_article;
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
        }

        private void BlogInfo_Init()
        {
            try
            {
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_Category";
                dataHandle.DbSelectArrayFields = "cat_order";
                this.ddl_log_catid.DataSource = (object)dataHandle.ExecuteDataSet().Tables[0].DefaultView;
                this.ddl_log_catid.DataTextField = "cat_name";
                this.ddl_log_catid.DataValueField = "cat_id";
                this.ddl_log_catid.DataBind();
                if (this.Request.QueryString["id"] != null && this.Request.QueryString["id"] != "")
                {
                    int num = int.Parse(this.Request.QueryString["id"]);
                    dataHandle.Reset();
                    dataHandle.TargetTableName = "blog_Article";
                    dataHandle.DbConditionAdd("log_id", num.ToString(), OleDbType.BigInt);
                    OleDbDataReader oleDbDataReader = dataHandle.ExecuteReader();
                    while (oleDbDataReader.Read())
                    {
                        this.ddl_log_catid.SelectedValue = oleDbDataReader["log_catID"].ToString();
                        this.txt_log_title.Text = oleDbDataReader["log_title"].ToString();
                        this.txt_log_trackbackurl.Text = oleDbDataReader["log_trackbackURL"].ToString();
                        this.fckMessage.Value = oleDbDataReader["log_content"].ToString();
                        this.ddl_log_mode.SelectedValue = oleDbDataReader["log_mode"].ToString();
                        if ((byte)oleDbDataReader["log_locked"] == (byte)1)
                            this.chk_log_locked.Checked = true;
                        else
                            this.chk_log_locked.Checked = false;
                        if ((byte)oleDbDataReader["log_selected"] == (byte)1)
                            this.chk_log_selected.Checked = true;
                        else
                            this.chk_log_selected.Checked = false;
                        this.txt_log_postTime.Text = oleDbDataReader["log_postTime"].ToString();
                    }

                    oleDbDataReader.Close();
                }

                dataHandle.Close();
            }
            catch (Exception ex)
            {
                this.Response.Write(ex.ToString());
            }
        }

        private void blog_Category_Update(int log_id, string log_catID)
        {
            var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
            if (log_id > 0)
            {
                dataHandle.TargetTableName = "blog_Category";
                dataHandle.DbParameterAdd("cat_artCount", "cat_artCount - 1");
                dataHandle.DbConditionAdd("cat_id", "(SELECT log_catID FROM blog_Article WHERE log_id = " + log_id.ToString() + ")");
                int num = (int)dataHandle.ExecuteUpdate();
            }

            dataHandle.Reset();
            dataHandle.TargetTableName = "blog_Category";
            dataHandle.DbParameterAdd("cat_artCount", "cat_artCount + 1");
            dataHandle.DbConditionAdd("cat_id", log_catID, OleDbType.Integer);
            int num1 = (int)dataHandle.ExecuteUpdate();
            dataHandle.Close();
        }
    }
}
