<%@ Control Language="C#" Inherits="telrevex.PagePart_PagePanelUserInfo" %>
<div class="panel" id="userinfo">
  <h3><asp:Literal ID="ltl_UserName" runat="server" /></h3>
  <asp:TextBox ID="txt_Password" runat="server" TextMode="Password" /> password<br />
  <asp:TextBox ID="txt_NewPassword" runat="server" TextMode="Password" /> new password<br />
  <asp:TextBox ID="txt_ReNewPassword" runat="server" TextMode="Password" /> new password again<br />
  <asp:DropDownList ID="ddl_GroupID" runat="server"><asp:ListItem Value="1" Text="Administrator" /><asp:ListItem Value="2" Text="Writer" /></asp:DropDownList><br />
  <asp:RadioButtonList ID="rbtnl_Gender" runat="server" RepeatDirection="Horizontal" />
  <asp:TextBox ID="txt_Email" runat="server" /> e-mail <asp:CheckBox ID="chk_HideEmail" runat="server" Text="hidden" /><br />
  <asp:TextBox ID="txt_HomePage" runat="server" /> home page<br />
  <asp:TextBox ID="txt_CheckCode" runat="server" Columns="4" /> <img src="ImageCode.ashx?it=ue" alt="" />
  <asp:Button ID="btn_Save_Change" runat="server" OnClick="btn_Save_Change_Click" />
</div>
