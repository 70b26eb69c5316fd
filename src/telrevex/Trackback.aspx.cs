/*
 * Trackback endpoint. "act=List" transfers to the list page with the form and query string kept.
 * Any other request has its response cleared and replaced by the XML that
 * Trackback_Class.ProcessPing returns for the request and article id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace telrevex
{
    public partial class Trackback : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            switch (Request.QueryString["act"])
            {
                case "List":
                    Server.Transfer("TrackbackList.aspx", true);
                    return;
            }
            Trackback_Class blogTB = new Trackback_Class();
            Response.Clear();
            Response.ContentType = "text/xml";
            // A missing or non-numeric id is passed to ProcessPing as -1.
            Response.Write(blogTB.ProcessPing(Request, int.TryParse(Request.QueryString["id"], out int id) ? id : -1));
        }
    }
}
