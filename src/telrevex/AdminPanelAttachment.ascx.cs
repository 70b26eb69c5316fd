/*
 * Lists the files in each direct subfolder of the uploads folder as HTML links, each with its size
 * in kilobytes and a delete link, and carries out a delete request that arrives on the same page.
 * On the first, non-postback load Attachment_List runs before AFileAction, so the list built on a
 * delete request still shows the state before the deletion, and the alert script then sends the
 * browser back to reload it. Delete links carry UserModule.DeleteToken, and the file name from the
 * query string is resolved through PathInFolder before any file is touched.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace telrevex
{
    /// <summary>
    /// 附件管理
    /// </summary>
    public class AdminPart_AdminPanelAttachment : LanguageInit_UserControl
    {
        /// <summary>
        /// Receives the whole HTML list built by Attachment_List in one assignment.
        /// </summary>
        protected Literal ltl_Attachment;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                Attachment_List();
                AFileAction();
            }
        }

        /// <summary>
        /// 附件列表
        /// </summary>
        private void Attachment_List()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            try
            {
                string FullPathUploads = Server.MapPath("uploads/");
                // Only the direct subfolders of uploads are walked, and only the files directly
                // inside each of them, so files lying in uploads itself or in deeper folders never
                // appear.
                System.IO.DirectoryInfo[] DirList = new System.IO.DirectoryInfo(FullPathUploads).GetDirectories();
                string Token = UserModule.DeleteToken;
                foreach(System.IO.DirectoryInfo di in DirList)
                {
                    System.IO.FileInfo[] FileList = new System.IO.DirectoryInfo(di.FullName).GetFiles();
                    // The skin name is read from Cache["blogSkin"]; if that entry is missing,
                    // ToString throws and the catch below takes over.
                    sb.AppendFormat("<img src=\"skins/{0}/images/icon_folder.gif\" /> <b>{1}</b></a> <br />",Cache["blogSkin"].ToString(),di.Name);
                foreach (System.IO.FileInfo fi in FileList)
                {
                    sb.AppendFormat("<a href=\"uploads/{0}/{1}\" target=\"_blank\"><img src=\"skins/{2}/images/icon_file.gif\" /> <b>{3}</b></a> |",di.Name, fi.Name, Cache["blogSkin"].ToString(), fi.Name);
                    // Integer division truncates, so a 1500-byte file shows as 1 Kb and anything
                    // under 1024 bytes shows as 0 Kb.
                    sb.AppendFormat("{0} Kb |", fi.Length / 1024);
                    // The file parameter is the URL-encoded folder name and file name joined by
                    // one backslash, so folder img and file a b.png give file=img\a+b.png, which
                    // AFileAction appends to the uploads path.
                    sb.AppendFormat("<a href=\"?in=Attachment&act=Delete&file={0}\\{1}&token={2}\" onclick=\"return confirm('你确认删除此文件??')\">删除</a><br />", Server.UrlEncode(di.Name), Server.UrlEncode(fi.Name), Token);
                }
                }
                ltl_Attachment.Text = sb.ToString();
            }
            catch (System.Exception)
            {
                // Any failure while listing, such as a missing uploads folder, leaves the literal
                // empty and writes a plain text message into the response.
                Response.Write("列出数据库备份列表时出错！");
            }
        }
        /// <summary>
        /// 附件删除操作
        /// </summary>
        private void AFileAction()
        {
            try
            {
                //只有带本次登录防伪令牌的链接才删除，别的网站引来的请求什么也不删
                string Act = Request.QueryString["token"] == UserModule.DeleteToken ? Request.QueryString["act"] : null;
                // QueryString values arrive already URL-decoded, so FileName is back in the
                // folder\file form built by Attachment_List.
                string FileName = Request.QueryString["file"];
                string FullPathUploads = Server.MapPath("uploads/");
                // The referrer is JavaScript-string encoded because it is placed inside a
                // single-quoted script string below; with no referrer the browser is sent to the
                // attachment page.
                string BackUrl = HttpUtility.JavaScriptStringEncode(Request.UrlReferrer == null ? "?in=Attachment" : Request.UrlReferrer.ToString());
                if (Act == "Delete")
                {
                    // A null result means the name was empty or resolved outside uploads, and it
                    // is reported exactly like a file that does not exist.
                    string FullPathFile = PathInFolder(FullPathUploads, FileName);
                    if (FullPathFile != null && System.IO.File.Exists(FullPathFile))
                    {
                        System.IO.File.Delete(FullPathFile);
                        Response.Write("<script language='javascript'>alert('附件删除成功!');window.location='" + BackUrl + "'</script>");
                    }
                    else
                    {
                        Response.Write("<script language='javascript'>alert('附件不存在!');window.location='" + BackUrl + "'</script>");
                    }
                }
            }
            catch (System.Exception)
            {
                Response.Write("附件删除操作时出错！");
            }
        }
        /// <summary>
        /// 取得目录内文件的完整路径，不在目录内时返回null
        /// </summary>
        private string PathInFolder(string folder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            string basePath = System.IO.Path.GetFullPath(folder);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            // GetFullPath collapses .. segments, so img\..\..\web.config resolves above uploads
            // and then fails the prefix test.
            string fullPath = System.IO.Path.GetFullPath(basePath + fileName);
            // The comparison ignores letter case, so a path that differs from the base only in
            // case is still accepted.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                return null;
            return fullPath;
        }
    }
}
