/*
 * Edits the blog settings stored in blog_Settings by mapping control IDs to column names: a
 * TextBox named txt_s_X holds column X, a CheckBox named chk_b_X holds X as 1 or 0, and three
 * radio-button groups are mapped by hand. On the first load the settings are read into the
 * controls, and the skin and language dropdowns are filled from the skins folder and the language
 * resource table with the stored values preselected. Saving runs three updates, one per kind of
 * control, then a fourth for skin and language, clears the page cache and redirects back. The
 * loops walk only the direct children of this user control, so a control placed inside a container
 * is neither loaded nor saved.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;

using Prirolor.DataHandle.OleDb;
using telrevex.Layout;
using telrevex.SkinHandle;
using telrevex.Language;

namespace telrevex
{
    /// <summary>
    /// BlogSetting
    /// 博客基本设置
    /// </summary>
    public class AdminPart_AdminPanelSettings : LanguageInit_UserControl
    {
        protected TextBox txt_s_blogTitle;
        protected TextBox txt_s_blogDescription;
        protected TextBox txt_s_baseURL;
        protected TextBox txt_s_logoImage;
        protected TextBox txt_s_blogWebMaster;
        protected TextBox txt_s_blogWebMasterEmail;
        protected DropDownList ddl_blogLanguage;
        protected TextBox txt_s_blogRssLanguage;
        protected RadioButton rdb_b_defaultViewMode_Base;
        protected RadioButton rdb_b_defaultViewMode_List;
        protected TextBox txt_s_articlePerPageNormal;
        protected TextBox txt_s_articlePerPageList;
        protected TextBox txt_s_listEntryPerPage;
        protected TextBox txt_s_commentPerPage;
        protected RadioButton rdb_b_commentTimeOrder_Asc;
        protected RadioButton rdb_b_commentTimeOrder_Desc;
        protected CheckBox chk_b_showTrackbackWithComment;
        protected RadioButton rdb_b_showTrackbackPosition_General;
        protected RadioButton rdb_b_showTrackbackPosition_After;
        protected RadioButton rdb_b_showTrackbackPosition_Front;
        protected TextBox txt_s_recentArticleList;
        protected TextBox txt_s_recentCommentList;
        protected CheckBox chk_b_enableDynamicCalendar;
        protected CheckBox chk_b_enableContentAutoSplit;
        protected TextBox txt_s_contentAutoSplitChars;
        protected CheckBox chk_b_enableRegister;
        protected CheckBox chk_b_enableSecurityCode;
        protected CheckBox chk_b_enableTrackbackIn;
        protected CheckBox chk_b_enableTrackbackOut;
        protected CheckBox chk_b_enableComment;
        protected TextBox txt_s_maxCommentLength;
        protected CheckBox chk_b_enableGuestBook;
        protected TextBox txt_s_entryPerPageGuestBook;
        protected DropDownList ddl_blogSkin;
        protected TextBox txt_s_minPostDuration;
        protected CheckBox chk_b_enableVisitorRecord;
        protected TextBox txt_s_maxVisitorRecord;
        protected CheckBox chk_b_enableUpload;
        protected TextBox txt_s_uploadSize;
        protected TextBox txt_s_uploadPath;
        protected TextBox txt_s_uploadTypes;
        protected Button btn_Save;

        /// <summary>
        /// Set while reading the settings and used afterwards by BlogSkinInit and BlogLanguageInit
        /// to pick the selected item, so they must be filled before those two run.
        /// </summary>
        private string blogSkin="";
        private string blogLanguage="";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                try
                {
                    DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                    btn_Save.Text = lan.T_save_change;
                    dh.TargetTableName = "blog_Settings";
                    System.Data.OleDb.OleDbDataReader dr = dh.ExecuteReader();
                    while (dr.Read())
                    {
                        // Every direct child TextBox must carry an ID of the form txt_s_<column>;
                        // an ID with no matching column makes the reader's indexer throw, and the
                        // outer catch writes that to the page.
                        foreach (Control control in this.Controls)
                        {
                            if (control is TextBox)
                            {
                                TextBox txt = (TextBox)control;
                                txt.Text = dr[control.ID.Replace("txt_s_", "")].ToString();
                            }
                            if (control is CheckBox)
                            {
                                CheckBox chk = (CheckBox)control;
                                // The prefix test comes first, so a CheckBox without the chk_b_
                                // prefix is skipped rather than looked up; boxes are only ever set
                                // to checked here.
                                if(control.ID.Substring(0,6)=="chk_b_" && (dr[control.ID.Replace("chk_b_", "")].ToString()=="1"))
                                    chk.Checked = true;
                            }
                            // These assignments sit inside the control loop and repeat once per
                            // control, with the same result each time.
                            if (dr["defaultViewMode"].ToString() == "0")
                                rdb_b_defaultViewMode_Base.Checked = true;
                            else
                                rdb_b_defaultViewMode_List.Checked=true;
                            if (dr["commentTimeOrder"].ToString() == "0")
                                rdb_b_commentTimeOrder_Asc.Checked = true;
                            else
                                rdb_b_commentTimeOrder_Desc.Checked=true;
                            // showTrackbackPosition 0, 1 or 2 selects General, After or Front; any
                            // other value leaves all three unchecked.
                            if (dr["showTrackbackPosition"].ToString() == "0")
                                rdb_b_showTrackbackPosition_General.Checked = true;
                            if (dr["showTrackbackPosition"].ToString() == "1")
                                rdb_b_showTrackbackPosition_After.Checked = true;
                            if (dr["showTrackbackPosition"].ToString() == "2")
                                rdb_b_showTrackbackPosition_Front.Checked = true;
                            blogSkin = dr["blogSkin"].ToString();
                            blogLanguage = dr["blogLanguage"].ToString();
                        }
                    }
                    dh.Close();
                    // Both dropdowns are filled only after the reader loop, once blogSkin and
                    // blogLanguage hold the stored values.
                    BlogSkinInit();
                    BlogLanguageInit();
                }
                catch (Exception ex)
                {
                    // Any load error is written to the response as the full exception text.
                    Response.Write(ex.ToString());
                }
            }
        }
        /// <summary>
        /// 获博客主题列表
        /// </summary>
        private void BlogSkinInit()
        {

            Skin skin = new Skin();
            // Each skin name returned for the skins folder becomes both the text and the value of
            // an item; the one equal to the stored blogSkin is preselected.
            string[] SkinList = skin.SkinList(Server.MapPath("skins"));
            foreach (string SkinName in SkinList)
            {
                ListItem li = new ListItem(SkinName, SkinName);
                if (SkinName == blogSkin)
                    li.Selected = true;
                ddl_blogSkin.Items.Add(li);
            }
        }
        /// <summary>
        /// 博客语言列表
        /// </summary>
        private void BlogLanguageInit()
        {
            LanguageResource lanres = new LanguageResource();
            Hashtable ht=lanres.Get_LanguageResource();
            foreach (DictionaryEntry entry in ht)
            {
                // The key becomes the item value saved into blogLanguage and the entry value
                // becomes the visible text; Hashtable enumeration order is not defined, so the
                // list order may vary.
                ListItem li = new ListItem(entry.Value.ToString(), entry.Key.ToString());
                if (entry.Key.ToString() == blogLanguage)
                    li.Selected = true;
                ddl_blogLanguage.Items.Add(li);
            }

        }
        protected void btn_Save_Click(object sender, System.EventArgs e)
        {
            // Each save opens its own DataHandle and runs its own update; an exception from any of
            // them propagates out of this handler and skips the saves after it.
            BlogSettings_TextBox_Save();
            BlogSettings_CheckBox_Save();
            BlogSettings_RadioButton_Save();
            DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
            dh.TargetTableName = "blog_Settings";
            // Skin and language are written in a separate fourth update from the selected dropdown
            // values.
            dh.DbParameterAdd("blogSkin", ddl_blogSkin.SelectedValue, System.Data.OleDb.OleDbType.VarChar);
            dh.DbParameterAdd("blogLanguage", ddl_blogLanguage.SelectedValue, System.Data.OleDb.OleDbType.VarChar);
            dh.ExecuteUpdate();
            dh.Close();
            // Clears the page cache with the All scope, as the clear button on the basic panel
            // does, then returns to the referrer or the current URL.
            new BlogDefaultLayout().PageCacheClear("All");
            Response.Redirect((Request.UrlReferrer ?? Request.Url).ToString());
        }
        /// <summary>
        /// 保存设置中的文本框信息
        /// </summary>
        private void BlogSettings_TextBox_Save()
        {
            try
            {

                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Settings";
                TextBox tb;

                foreach (Control cont in this.Controls)
                {
                    if (cont is TextBox)
                    {
                        tb = (TextBox)cont;
                        // The column name is the ID with txt_s_ removed, and every text is trimmed
                        // and stored as VarChar, numeric settings included: txt_s_uploadSize saves
                        // its text into uploadSize.
                        dh.DbParameterAdd(tb.ID.Replace("txt_s_", ""), tb.Text.Trim(), System.Data.OleDb.OleDbType.VarChar);
                    }
                }
                dh.ExecuteUpdate();
                dh.Close();
            }
            catch (Exception e)
            {
                // The original exception's full text becomes the message of a plain Exception;
                // nothing in btn_Save_Click catches it.
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// 保存设置中的多选信息
        /// </summary>
        private void BlogSettings_CheckBox_Save()
        {
            try
            {
                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Settings";
                CheckBox cb;
                foreach (Control cont in this.Controls)
                {
                    // Unlike loading, every prefixed checkbox is written, unchecked ones as 0, so
                    // clearing a box in the form clears its column.
                    if (cont is CheckBox && cont.ID.Substring(0, 6) == "chk_b_")
                    {
                        cb = (CheckBox)cont;
                        if (cb.Checked)
                            dh.DbParameterAdd(cb.ID.Replace("chk_b_", ""), "1", System.Data.OleDb.OleDbType.TinyInt);
                        else
                            dh.DbParameterAdd(cb.ID.Replace("chk_b_", ""), "0", System.Data.OleDb.OleDbType.TinyInt);
                    }
                }
                dh.ExecuteUpdate();
                dh.Close();
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }

        }
        /// <summary>
        /// 保存设置中的单选信息
        /// </summary>
        private void BlogSettings_RadioButton_Save()
        {
            try
            {

                DataHandle dh = new DataHandle(Application["Prirolor.DataHandle.OleDb"].ToString());
                dh.TargetTableName = "blog_Settings";
                // Base stores 0 and anything else 1, the same mapping the load side reads.
                if (rdb_b_defaultViewMode_Base.Checked)
                    dh.DbParameterAdd("defaultViewMode", "0", System.Data.OleDb.OleDbType.TinyInt);
                else
                    dh.DbParameterAdd("defaultViewMode", "1", System.Data.OleDb.OleDbType.TinyInt);
                if (rdb_b_commentTimeOrder_Asc.Checked)
                    dh.DbParameterAdd("commentTimeOrder", "0", System.Data.OleDb.OleDbType.TinyInt);
                else
                    dh.DbParameterAdd("commentTimeOrder", "1", System.Data.OleDb.OleDbType.TinyInt);
                // The three positions are separate tests; if none is checked,
                // showTrackbackPosition is left out of this update.
                if (rdb_b_showTrackbackPosition_General.Checked)
                    dh.DbParameterAdd("showTrackbackPosition", "0", System.Data.OleDb.OleDbType.TinyInt);
                if (rdb_b_showTrackbackPosition_After.Checked)
                    dh.DbParameterAdd("showTrackbackPosition", "1", System.Data.OleDb.OleDbType.TinyInt);
                if (rdb_b_showTrackbackPosition_Front.Checked)
                    dh.DbParameterAdd("showTrackbackPosition", "2", System.Data.OleDb.OleDbType.TinyInt);
                dh.ExecuteUpdate();
                dh.Close();
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }

        }
    }
}
