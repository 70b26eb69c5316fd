<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelUserLogin" %>
<form id="frm_Login" runat="server">
<div class="panel" id="login">
  <h3><%= lan.T_login %></h3>
  <asp:TextBox ID="txt_UserName" runat="server" /><br />
  <asp:TextBox ID="txt_Password" runat="server" TextMode="Password" /><br />
  <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=login" alt="" /><br />
  <asp:RadioButtonList ID="rbtnl_CookiesDay" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="1" Selected="True" /><asp:ListItem Value="30" /><asp:ListItem Value="365" />
  </asp:RadioButtonList>
  <asp:Button ID="btn_Login" runat="server" OnClick="btn_Login_Click" />
</div>
</form>
