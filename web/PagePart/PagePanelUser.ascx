<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelUser" %>
<div class="panel" id="userpanel">
<asp:MultiView ID="UserStateView" runat="server">
  <asp:View ID="view_Login" runat="server">
    <asp:TextBox ID="txt_UserName" runat="server" /><br />
    <asp:TextBox ID="txt_Password" runat="server" TextMode="Password" /><br />
    <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=login" alt="" /><br />
    <asp:Button ID="btn_Login" runat="server" OnClick="btn_Login_Click" />
  </asp:View>
  <asp:View ID="view_LoginSucceed" runat="server">
    <b><asp:Literal ID="ltl_UserName" runat="server" /></b><br />
    <a href="BlogEdit.aspx"><%= lan.T_new_article %></a> | <a href="Admin.aspx">Admin</a> | <a href="Default.aspx?act=UserEdit"><%= lan.T_edit %></a> |
    <asp:HyperLink ID="hlnk_LoginOut" runat="server" NavigateUrl="~/Default.aspx?act=LoginOut" />
  </asp:View>
</asp:MultiView>
</div>
