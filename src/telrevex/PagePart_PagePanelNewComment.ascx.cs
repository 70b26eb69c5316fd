/*
 * Lists the most recent comments, newest first by comm_postTime, with log_id, comm_id and
 * comm_content per row. The DataSet is kept in the Page_NewComment cache entry, so later requests
 * bind from memory without querying.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
	public class PagePart_PagePanelNewComment : LanguageInit_UserControl
	{
		protected Repeater rptList;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Cache["Page_NewComment"] == null)
			{
				DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
				dh.TargetTableName = "blog_Comment";
				// The row limit comes from the recentCommentList cache entry, which must hold a
				// boxed Int16 for the cast to succeed.
				dh.DbSelectRecordCount = (Int16)this.Page.Cache["recentCommentList"];
				dh.DbSelectRecordFields = "log_id, comm_id, comm_content";
				dh.DbSelectArrayFields = "comm_postTime DESC";
				DataSet ds = dh.ExecuteDataSet();
				Cache.Insert("Page_NewComment", ds);
				rptList.DataSource = ds.Tables[0].DefaultView;
                rptList.DataBind();
				ds.Dispose();
				dh.Close();
			}
			else
			{
				rptList.DataSource = ((DataSet)Cache["Page_NewComment"]).Tables[0].DefaultView;
				rptList.DataBind();
			}

		}
	}
}
