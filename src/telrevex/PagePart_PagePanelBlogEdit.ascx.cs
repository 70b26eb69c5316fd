/*
 * Lets a signed-in author write a new blog article or edit an existing one; the id query value
 * chooses which. On first load Page_Load sets up client-side button scripts, stores the referring
 * page in ViewState and calls BlogInfo_Init. BlogInfo_Init binds the category list and, when an id
 * is given, fills the form from blog_Article. On submit btn_Submit_Click validates the form,
 * adjusts category counts through blog_Category_Update, then updates or inserts the article and
 * may send a trackback ping for a new one. Results reach BlogEdit.aspx through Session values and
 * a redirect.
 */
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
            // On postback the controls already hold the posted values. Running the setup again
            // would rebind the category list and reload the stored article over the user's edits.
            if (this.Page.IsPostBack)
            {
                return;
            }

            this.ltl_User.Text = this.Cache["blogWebMaster"].ToString();
            // The current time is only the default. BlogInfo_Init overwrites it when an existing
            // article loads, so this line must stay before that call.
            this.txt_log_postTime.Text = DateTime.Now.ToString();
            // Submit posts only if CheckInputForm returns true. Reset and Cancel always return
            // false, so neither ever posts back.
            this.btn_Submit.Attributes.Add("OnClick", "return CheckInputForm();");
            this.btn_Reset.Attributes.Add("OnClick", "this.form.reset();return false;");
            this.btn_Cancel.Attributes.Add("OnClick", "window.history.back();return false;");
            // Stored only on first load, since on the later postback UrlReferrer would be this
            // page itself. After an update it becomes the return address, with Default.aspx as the
            // fallback when it is null.
            this.ViewState.Add("ReUrl", this.Request.UrlReferrer);
            this.BlogInfo_Init();
        }

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            try
            {
                string ErrMessage = "";
                string MsgBoxMessage = "";
                string log_catID = this.ddl_log_catid.SelectedValue;
                string log_title = this.txt_log_title.Text;
                string log_author = UserModule.UserName;
                string log_trackbackURL = this.txt_log_trackbackurl.Text;
                string log_content = this.fckMessage.Value;
                byte log_mode = byte.Parse(this.ddl_log_mode.SelectedValue);
                string userHostAddress = this.Request.UserHostAddress;
                // A missing or empty id gives 0, which means insert. A positive id means update
                // that log_id. A non-numeric id throws, and the catch below reports it.
                int id = this.Request.QueryString["id"] == null || this.Request.QueryString["id"] == "" ? 0 : int.Parse(this.Request.QueryString["id"]);
                byte log_locked = !this.chk_log_locked.Checked ? (byte)0 : (byte)1;
                byte log_selected = !this.chk_log_selected.Checked ? (byte)0 : (byte)1;
                // A blank post time falls back to now. Otherwise the text goes in unchanged as the
                // OleDbType.Date parameter.
                string dateString = this.txt_log_postTime.Text.Trim() == "" ? DateTime.Now.ToString() : this.txt_log_postTime.Text;
                if (log_title.Trim() == "")
                    ErrMessage = ErrMessage + string.Format("<li>{0}</li>", lan.T_title_invalid);
                if (log_content.Trim() == "")
                    ErrMessage += string.Format("<li>{0}</li>", lan.T_content_blank);
                if (ErrMessage != "")
                {
                    this.Session["ErrMessage"] = string.Format("<li>{0}</li>", lan.T_form_incomplete) + ErrMessage;
                    this.Session["ErrCategory"] = lan.T_new_article;
                    // Passing false keeps Redirect from ending the response. The default form
                    // raises ThreadAbortException, which the catch below would turn into an error
                    // report.
                    this.Response.Redirect("BlogEdit.aspx?act=ErrMsg", false);
                }
                else
                {
                    var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                    dataHandle.TargetTableName = "blog_Article";
                    dataHandle.DbParameterAdd("log_catID", log_catID, OleDbType.Integer);
                    dataHandle.DbParameterAdd("log_title", log_title, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_author", log_author, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_trackbackURL", log_trackbackURL, OleDbType.VarChar);
                    dataHandle.DbParameterAdd("log_content", log_content, OleDbType.LongVarChar);
                    dataHandle.DbParameterAdd("log_mode", log_mode.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_locked", log_locked.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_selected", log_selected.ToString(), OleDbType.TinyInt);
                    dataHandle.DbParameterAdd("log_postTime", dateString, OleDbType.Date);
                    dataHandle.DbParameterAdd("log_ip", userHostAddress, OleDbType.VarChar);
                    // This must run before the article update. For an edit it reads the article's
                    // stored log_catID to decrement the old category, and the update would
                    // overwrite that value. An edit that keeps the same category drops its count
                    // by one and raises it again.
                    this.blog_Category_Update(id, log_catID);
                    if (id > 0)
                    {
                        dataHandle.DbConditionAdd("log_id", id.ToString(), OleDbType.BigInt);
                        dataHandle.ExecuteUpdate();
                    }
                    else
                    {
                        dataHandle.ExecuteInsert();
                    }
                    if (id == 0)
                    {
                        this.Session["MsgBoxUrl"] = "Default.aspx";
                        MsgBoxMessage = lan.T_save_done;
                        if (log_trackbackURL.Trim() != "")
                        {
                            var charsClass = new CharsClass();
                            var trackbackClass = new Trackback_Class();
                            // The new log_id is found with a fresh query on the reset handle. It
                            // asks for one log_id of an article with this title, highest log_id
                            // first, so among duplicate titles the latest insert wins.
                            dataHandle.Reset();
                            dataHandle.TargetTableName = "blog_Article";
                            dataHandle.DbSelectRecordCount = 1;
                            dataHandle.DbSelectRecordFields = "log_id";
                            dataHandle.DbSelectArrayFields = "log_id DESC";
                            dataHandle.DbConditionAdd("log_title", log_title, OleDbType.VarWChar);
                            string log_id = dataHandle.ExecuteField();
                            // The excerpt is the content with web tags removed, cut by
                            // Text_Substring at 248. An article stored as log_id 42 pings with a
                            // permalink ending in PermaLink.aspx?id=42.
                            string text = charsClass.Text_Remove_WebTag(log_content);
                            string excerpt = charsClass.Text_Substring(text, 248);
                            trackbackClass.SendPing(log_trackbackURL, this.Cache["baseURL"].ToString() + "PermaLink.aspx?id=" + log_id, this.Cache["blogWebMaster"].ToString(), log_title, excerpt);
                            MsgBoxMessage = MsgBoxMessage + "<br/>" + lan.T_trackback_update_done;
                        }
                    }
                    else
                    {
                        this.Session["MsgBoxUrl"] = (this.ViewState["ReUrl"] ?? "Default.aspx").ToString();
                        MsgBoxMessage = lan.T_update_done;
                    }
                    // Runs after both insert and update. The panels in this document cache their
                    // data under keys that begin with Page_.
                    new BlogDefaultLayout().PageCacheClear("Page");
                    dataHandle.Close();
                    this.Session["MsgBoxMessage"] = MsgBoxMessage;
                    this.Response.Redirect("BlogEdit.aspx?act=MsgBox", false);
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes to the error page. This Redirect uses the default
                // form, which ends the response.
                this.Session["ErrMessage"] = string.Format("<li>{0}</li>", ex.ToString());
                this.Session["ErrCategory"] = lan.T_new_article;
                this.Response.Redirect("BlogEdit.aspx?act=ErrMsg");
            }
        }

        /// <summary>
        /// Categories are bound first, so that when editing, setting SelectedValue finds the stored
        /// category. A value missing from the list throws; the catch then writes the exception into
        /// the response instead of redirecting.
        /// </summary>
        private void BlogInfo_Init()
        {
            try
            {
                var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
                dataHandle.TargetTableName = "blog_Category";
                dataHandle.DbSelectArrayFields = "cat_order";
                this.ddl_log_catid.DataSource = dataHandle.ExecuteDataSet().Tables[0].DefaultView;
                this.ddl_log_catid.DataTextField = "cat_name";
                this.ddl_log_catid.DataValueField = "cat_id";
                this.ddl_log_catid.DataBind();
                if (this.Request.QueryString["id"] != null && this.Request.QueryString["id"] != "")
                {
                    int id = int.Parse(this.Request.QueryString["id"]);
                    dataHandle.Reset();
                    dataHandle.TargetTableName = "blog_Article";
                    dataHandle.DbConditionAdd("log_id", id.ToString(), OleDbType.BigInt);
                    OleDbDataReader oleDbDataReader = dataHandle.ExecuteReader();
                    // If no row matches, the form keeps its defaults, including the post time set
                    // in Page_Load. The casts below need log_locked and log_selected to come back
                    // as byte.
                    while (oleDbDataReader.Read())
                    {
                        this.ddl_log_catid.SelectedValue = oleDbDataReader["log_catID"].ToString();
                        this.txt_log_title.Text = oleDbDataReader["log_title"].ToString();
                        this.txt_log_trackbackurl.Text = oleDbDataReader["log_trackbackURL"].ToString();
                        this.fckMessage.Value = oleDbDataReader["log_content"].ToString();
                        this.ddl_log_mode.SelectedValue = oleDbDataReader["log_mode"].ToString();
                        if ((byte)oleDbDataReader["log_locked"] == 1)
                            this.chk_log_locked.Checked = true;
                        else
                            this.chk_log_locked.Checked = false;
                        if ((byte)oleDbDataReader["log_selected"] == 1)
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

        /// <summary>
        /// Keeps blog_Category.cat_artCount in step with articles. For an existing article (log_id
        /// &gt; 0), the first update targets the category picked by a subquery on the article's
        /// current log_catID, with the value cat_artCount - 1. The second update applies
        /// cat_artCount + 1 to the chosen category. For a new article (0) only the second update
        /// runs.
        /// </summary>
        private void blog_Category_Update(int log_id, string log_catID)
        {
            var dataHandle = new DataHandle(this.Application["Bk.DataHandle.OleDb"].ToString());
            if (log_id > 0)
            {
                dataHandle.TargetTableName = "blog_Category";
                dataHandle.DbParameterAdd("cat_artCount", "cat_artCount - 1");
                dataHandle.DbConditionAdd("cat_id", "(SELECT log_catID FROM blog_Article WHERE log_id = " + log_id.ToString() + ")");
                dataHandle.ExecuteUpdate();
            }

            dataHandle.Reset();
            dataHandle.TargetTableName = "blog_Category";
            dataHandle.DbParameterAdd("cat_artCount", "cat_artCount + 1");
            dataHandle.DbConditionAdd("cat_id", log_catID, OleDbType.Integer);
            dataHandle.ExecuteUpdate();
            dataHandle.Close();
        }
    }
}
