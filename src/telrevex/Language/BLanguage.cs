/*
 * Loads interface texts from lang/<code>.txt under the site root and fills every public T_ field
 * of BLanguage by its name. Each file is parsed once into a name-to-text dictionary. That
 * dictionary is kept in a static cache shared by all requests and guarded by a lock.
 * LanguageResource reads the same cache to list every installed language code with its
 * LanguageName entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;

namespace telrevex.Language
{
    /// <summary>
    /// 界面语言：从 lang/语言代码.txt 读取 "名称=文字" 行
    /// </summary>
    public class BLanguage
    {
        public string T_articles, T_comments, T_confirm_delete_article, T_confirm_delete_comment, T_confirm_delete_file,
            T_confirm_delete_trackback, T_confirm_restore, T_content_blank, T_delete, T_delete_cat, T_delete_links,
            T_delete_smilies, T_delete_wordfilter, T_disabled, T_edit, T_email_invalid, T_execute, T_form_incomplete,
            T_gender0, T_gender1, T_gender2, T_guestbook, T_login, T_login_already, T_login_error, T_login_fail, T_logout,
            T_logout_done, T_month, T_move_cat, T_new_article, T_no_entry, T_no_rights, T_old_password_invalid,
            T_password_invalid, T_post, T_profile_updated, T_restore, T_save_change, T_save_done, T_scode_invalid,
            T_search, T_show_announce, T_title_invalid, T_trackback_update_done, T_trackbacks, T_update_done,
            T_username_invalid, T_year;

        private static readonly Dictionary<string, Dictionary<string, string>> loaded = new Dictionary<string, Dictionary<string, string>>();

        public BLanguage(string language)
        {
            Dictionary<string, string> texts = Load(language);
            // A field name must match a key exactly, case included; a field with no line in the
            // file makes the indexer throw KeyNotFoundException.
            foreach (FieldInfo field in GetType().GetFields())
                field.SetValue(this, texts[field.Name]);
        }

        internal static string FilePath(string language)
        {
            // Depends on HttpContext.Current, so it works only while a request is being handled.
            return HttpContext.Current.Server.MapPath("~/lang/" + language + ".txt");
        }

        internal static Dictionary<string, string> Load(string language)
        {
            lock (loaded)
            {
                Dictionary<string, string> texts;
                if (!loaded.TryGetValue(language, out texts))
                {
                    texts = new Dictionary<string, string>();
                    foreach (string line in File.ReadAllLines(FilePath(language)))
                    {
                        int split = line.IndexOf('=');
                        // Lines without '=' or beginning with it are skipped, and only the first
                        // '=' splits, so "a=b=c" maps a to "b=c"; a later duplicate name
                        // overwrites the earlier one.
                        if (split > 0)
                            texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                    // The entry is never refreshed, so an edited file is not reread while the
                    // application stays loaded.
                    loaded[language] = texts;
                }
                return texts;
            }
        }
    }

    /// <summary>
    /// 已安装的语言：语言代码与其名称
    /// </summary>
    public class LanguageResource
    {
        public Hashtable Get_LanguageResource()
        {
            Hashtable languages = new Hashtable();
            // FilePath("cn") serves only to locate the lang folder; every *.txt file there is
            // loaded, and one without a LanguageName line throws KeyNotFoundException.
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(BLanguage.FilePath("cn")), "*.txt"))
            {
                string code = Path.GetFileNameWithoutExtension(file);
                languages.Add(code, BLanguage.Load(code)["LanguageName"]);
            }
            return languages;
        }
    }
}
