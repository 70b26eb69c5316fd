/*
 * Shows the physical path and size of the Access database, lists the backup copies kept in the
 * dbback folder, and performs backup, compaction, restore and deletion of those copies. The
 * database path comes from the ConnectionString_Access connection string entry, mapped through
 * Server.MapPath as a site-relative file path, while compaction passes the Application-level value
 * of the same name as its source. Backup and compact run as button postbacks and report through
 * Session values before redirecting to BlogEdit.aspx?act=MsgBox; restore and delete arrive as GET
 * links carrying UserModule.DeleteToken and are handled on the first load, after the backup list
 * has been built.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using System.Runtime.InteropServices;

using Prirolor.DataHandle.OleDb;

namespace telrevex
{
    public class AdminPart_AdminPanelDatabase : LanguageInit_UserControl
    {
        protected Literal ltl_Db_Root;
        protected Literal ltl_Db_Size;
        protected LinkButton lbtn_Back;
        protected LinkButton lbtn_Compact;
        protected Literal ltl_DbBack;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                try
                {
                    // The configured entry is treated as a site-relative path to the database
                    // file, since it goes through Server.MapPath.
                    string FullPathDBName = Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
                    // Size in whole kilobytes by integer division; a missing file makes Length
                    // throw.
                    long DbSize = new System.IO.FileInfo(FullPathDBName).Length / 1024;
                    ltl_Db_Root.Text = FullPathDBName;
                    ltl_Db_Size.Text = DbSize.ToString();
                    DbBack_List();
                    DbFileAction();
                }
                catch (System.Exception)
                {
                    // Any error in these lines is replaced by this one generic exception, and the
                    // original exception is not kept.
                    throw new Exception("DataBase is not Exist！");
                }
            }
        }
        /// <summary>
        /// 压缩数据库
        /// </summary>
        protected void lbtn_Compact_Click(object sender, System.EventArgs e)
        {
            string FullPathDBName = Server.MapPath(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
            // On failure CompactAccessDB has already written its message, so the method stops
            // without setting the session values or redirecting.
            if (!CompactAccessDB(Application["ConnectionString_Access"].ToString(), FullPathDBName))
                return;
            // MsgBoxUrl and MsgBoxMessage are set for the message page requested next; the
            // referrer is stored as the address to return to.
            Session["MsgBoxUrl"] = Request.UrlReferrer;
            Session["MsgBoxMessage"] = "DataBase compact succeed!";
            Response.Redirect("BlogEdit.aspx?act=MsgBox");

        }
        /// <summary>
        /// 备份数据库
        /// </summary>
        protected void lbtn_Back_Click(object sender, System.EventArgs e)
        {
            try
            {
                string FullPathDBName = Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
                string FullPathDBBefoureBackName = Server.MapPath("dbback/");

                if (!System.IO.Directory.Exists(FullPathDBBefoureBackName))
                {
                    System.IO.Directory.CreateDirectory(FullPathDBBefoureBackName);
                }
                System.IO.FileInfo DBFile = new System.IO.FileInfo(FullPathDBName);
                // The backup name is the database name, then an underscore and the digits of the
                // current time, then the old extension plus .bak, e.g. data.mdb becomes
                // data_<digits>.mdb.bak. CopyTo does not overwrite, so a second backup that gets
                // the same timestamp throws and lands in the catch.
                DBFile.CopyTo(FullPathDBBefoureBackName + DBFile.Name.Replace(DBFile.Extension, "") + File_Date_Name() + DBFile.Extension + ".bak");
                Session["MsgBoxUrl"] = Request.UrlReferrer;
                Session["MsgBoxMessage"] = "DataBase BackUp succeed!";
                Response.Redirect("BlogEdit.aspx?act=MsgBox");
            }
            catch (System.Exception)
            {
                Response.Write("数据库文件不存在或备份出错！");
            }
        }
        /// <summary>
        /// 压缩数据库的方法，出错时写出错误并返回 false
        /// </summary>
        private bool CompactAccessDB(string connectionString, string mdwfilename)
        {
            try
            {
                // Late-bound through the JRO.JetEngine COM ProgID; if that ProgID is not
                // registered, GetTypeFromProgID returns null, CreateInstance throws, and the catch
                // reports the failure.
                object objJRO = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
                // CompactDatabase takes the source connection string and a destination connection
                // string; the compacted copy is written to tempdb.mdb in the application root.
                object[] Parameters = 
            	{
                connectionString,
                string.Format(
				  @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}tempdb.mdb;Jet OLEDB:Engine Type=5",HttpContext.Current.Request.PhysicalApplicationPath)};
                objJRO.GetType().InvokeMember("CompactDatabase", BindingFlags.InvokeMethod, null, objJRO, Parameters);
                // The original file must be deleted first because File.Move does not overwrite an
                // existing file.
                System.IO.File.Delete(mdwfilename);
                System.IO.File.Move(HttpContext.Current.Request.PhysicalApplicationPath + "tempdb.mdb", mdwfilename);
                Marshal.ReleaseComObject(objJRO);
                objJRO = null;
                return true;
            }
            catch (System.Exception)
            {
                Response.Write("数据库压缩中出现错误！");
                return false;
            }
        }
        /// <summary>
        /// Get File_Date_Name
        /// </summary>
        private string File_Date_Name()
        {
            // DateTime.Now.ToString() follows the server culture; only slashes, dashes, colons and
            // spaces are stripped, so other characters of that format, such as a dot or an AM/PM
            // marker, stay in the name.
            return "_" + System.DateTime.Now.ToString().Replace("/", "").Replace("-", "").Replace(":", "").Replace(" ", "");
        }
        /// <summary>
        /// 备份文件列表
        /// </summary>
        private void DbBack_List()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("");
            try
            {
                string FullPathDBBefoureBackName = Server.MapPath("dbback/");
                System.IO.DirectoryInfo DBFile = new System.IO.DirectoryInfo(FullPathDBBefoureBackName);
                System.IO.FileInfo[] DBList = DBFile.GetFiles();
                string Token = UserModule.DeleteToken;
                foreach (System.IO.FileInfo fi in DBList)
                {
                    sb.AppendFormat("<a href=\"dbback/{0}\"><img src=\"skins/{1}/images/icon_file.gif\" /> <b>{2}</b></a> |", fi.Name, Cache["blogSkin"].ToString(), fi.Name);
                    sb.AppendFormat("{0} Kb |", fi.Length / 1024);
                    // Restore and delete links carry the bare file name and the token that
                    // DbFileAction requires; the confirm text and link label come from the
                    // language resources.
                    sb.AppendFormat("<a href=\"?in=Database&act=Restore&file={0}&token={1}\" onclick=\"return confirm('" + lan.T_confirm_restore + "')\">" + lan.T_restore + "</a> |", fi.Name, Token);
                    sb.AppendFormat("<a href=\"?in=Database&act=Delete&file={0}&token={1}\" onclick=\"return confirm('" + lan.T_confirm_delete_file + "')\">" + lan.T_delete + "</a><br />", fi.Name, Token);
                }
                ltl_DbBack.Text = sb.ToString();
            }
            catch (System.Exception)
            {
                // Any listing failure, such as a missing dbback folder, leaves the literal empty
                // and writes a plain message instead.
                Response.Write("列出数据库备份列表时出错！");
            }
        }
        /// <summary>
        /// 备份文件操作
        /// </summary>
        private void DbFileAction()
        {
            try
            {
                //只有带本次登录防伪令牌的链接才操作，别的网站引来的请求什么也不做
                string Act = Request.QueryString["token"] == UserModule.DeleteToken ? Request.QueryString["act"] : null;
                string FileName = Request.QueryString["file"];
                string FullPathDBName = Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString_Access"].ConnectionString);
                string FullPathDBBefoureBackName = Server.MapPath("dbback/");
                // Encoded because it ends up inside a single-quoted script string; with no
                // referrer the browser goes to the database page.
                string BackUrl = HttpUtility.JavaScriptStringEncode(Request.UrlReferrer == null ? "?in=Database" : Request.UrlReferrer.ToString());
                if (Act == "Restore")
                {
                    string FullPathFile = PathInFolder(FullPathDBBefoureBackName, FileName);
                    if (FullPathFile != null && System.IO.File.Exists(FullPathFile))
                    {
                        // Overwrites the live database file with the chosen backup; the name first
                        // passes PathInFolder, so only files inside dbback are used.
                        System.IO.File.Copy(FullPathFile, FullPathDBName, true);
                        Response.Write("<script language='javascript'>alert('数据库备份文件恢复成功!');window.location='" + BackUrl + "'</script>");
                    }
                    else
                    {
                        Response.Write("<script language='javascript'>alert('数据库备份文件不存在!');window.location='" + BackUrl + "'</script>");
                    }
                }
                // Restore and Delete test the same Act value, so at most one of the two branches
                // runs.
                if (Act == "Delete")
                {
                    string FullPathFile = PathInFolder(FullPathDBBefoureBackName, FileName);
                    if (FullPathFile != null && System.IO.File.Exists(FullPathFile))
                    {
                        System.IO.File.Delete(FullPathFile);
                        Response.Write("<script language='javascript'>alert('数据库备份文件删除成功!');window.location='" + BackUrl + "'</script>");
                    }
                    else
                    {
                        Response.Write("<script language='javascript'>alert('数据库备份文件不存在!');window.location='" + BackUrl + "'</script>");
                    }
                }
            }
            catch (System.Exception)
            {
                Response.Write("备份文件操作时出错！");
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
            // Same containment check as in the attachment panel: the trailing separator keeps a
            // sibling folder such as dbbackX from passing the prefix test.
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            // GetFullPath collapses .. segments, so a name that climbs out of dbback fails the
            // case-insensitive prefix test and yields null.
            string fullPath = System.IO.Path.GetFullPath(basePath + fileName);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                return null;
            return fullPath;
        }
    }
}
