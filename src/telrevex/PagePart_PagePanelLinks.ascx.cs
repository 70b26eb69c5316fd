/*
 * Binds the link repeater to blog_Link rows ordered by lnk_Name. It serves the DataSet from the
 * Page_Links cache entry when present, and otherwise queries the table and stores the result there
 * for later requests.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Prirolor.DataHandle.OleDb;

namespace telrevex
{
	public class PagePart_PagePanelLinks : LanguageInit_UserControl
	{
		protected Repeater rptList;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (Cache["Page_Links"] == null)
			{
				DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
				dh.TargetTableName = "blog_Link";
				dh.DbSelectArrayFields = "lnk_Name";
				DataSet ds = dh.ExecuteDataSet();
				// The DataSet stays cached with no expiry, so new links appear only after this
				// entry is removed or evicted.
				Cache.Insert("Page_Links", ds);
				rptList.DataSource = ds.Tables[0].DefaultView;
				rptList.DataBind();
				dh.Close();
			}
			else
			{
				rptList.DataSource = ((DataSet)Cache["Page_Links"]).Tables[0].DefaultView;
				rptList.DataBind();
			}
		}
	}
}
