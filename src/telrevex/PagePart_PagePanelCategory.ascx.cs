/*
 * Binds the category repeater to cat_id, cat_name and cat_artCount rows from blog_Category,
 * ordered by cat_order. It reuses the DataSet in the Page_Category cache entry when present, and
 * otherwise queries the table and caches the result.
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
	public class PagePart_PagePanelCategory : LanguageInit_UserControl
	{
		protected Repeater rptList;

		protected void Page_Load(object sender, EventArgs e)
		{
			if(Cache["Page_Category"] == null)
			{
				DataHandle dh = new DataHandle(Application["Bk.DataHandle.OleDb"].ToString());
				dh.TargetTableName = "blog_Category";
				dh.DbSelectRecordFields = "cat_id, cat_name, cat_artCount";
				dh.DbSelectArrayFields = "cat_order";
				DataSet ds = dh.ExecuteDataSet();
				// Cache.Insert with no expiry keeps this DataSet for later requests until the
				// entry is removed or evicted, so category changes appear only after that.
				Cache.Insert("Page_Category", ds);
				rptList.DataSource = ds.Tables[0].DefaultView;
                rptList.DataBind();
				ds.Dispose();
				dh.Close();
			}
			else
			{
				rptList.DataSource = ((DataSet)Cache["Page_Category"]).Tables[0].DefaultView;
                rptList.DataBind();
			}
		}
	}
}
