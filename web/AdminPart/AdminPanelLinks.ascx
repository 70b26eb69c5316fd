<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelLinks" %>
<table>
<tr><th>Name</th><th>Link</th><th>RSS</th><th>Select</th></tr>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
<tr><td><input type="hidden" name="id" value="<%# Eval("lnk_ID") %>" /><input type="text" name="name" value="<%# Eval("lnk_Name") %>" /></td>
  <td><input type="text" name="link" value="<%# Eval("lnk_Link") %>" /></td>
  <td><input type="text" name="rss" value="<%# Eval("lnk_Rss") %>" /></td>
  <td><input type="checkbox" name="selected" value="<%# Eval("lnk_ID") %>" /></td></tr>
</ItemTemplate></asp:Repeater>
<tr><td><input type="hidden" name="id" value="0" /><input type="text" name="name" value="" /></td>
  <td><input type="text" name="link" value="" /></td><td><input type="text" name="rss" value="" /></td><td></td></tr>
</table>
<asp:DropDownList ID="ddl_Action" runat="server"><asp:ListItem Value="update" /><asp:ListItem Value="delete" /></asp:DropDownList>
<asp:Button ID="btn_Execute" runat="server" OnClick="btn_Execute_Click" />
