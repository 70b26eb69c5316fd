<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelBasic" %>
<h3>Version <asp:Literal ID="ltl_Version" runat="server" /></h3>
<p><asp:LinkButton ID="lbtn_SiteClose" runat="server" Text="Close the site" OnClick="lbtn_SiteClose_Click" /> |
  <asp:LinkButton ID="lbtn_CacheClear" runat="server" Text="Clear the cache" OnClick="lbtn_CacheClear_Click" /></p>
