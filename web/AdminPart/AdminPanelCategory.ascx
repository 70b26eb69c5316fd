<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelCategory" %>
<table>
<tr><th>Name</th><th>Order</th><th>Hidden</th><th>Locked</th><th>Select</th><th>Move here</th><th>Articles</th></tr>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
<tr><td><input type="hidden" name="id" value="<%# Eval("cat_id") %>" /><input type="text" name="name" value="<%# Eval("cat_name") %>" /></td>
  <td><input type="text" name="order" size="3" value="<%# Eval("cat_order") %>" /></td>
  <td><input type="checkbox" name="hidden" value="<%# Eval("cat_id") %>" <%# GetChecked(Eval("cat_hidden")) %> /></td>
  <td><input type="checkbox" name="locked" value="<%# Eval("cat_id") %>" <%# GetChecked(Eval("cat_locked")) %> /></td>
  <td><input type="checkbox" name="selected" value="<%# Eval("cat_id") %>" /></td>
  <td><input type="radio" name="moveTo" value="<%# Eval("cat_id") %>" /></td>
  <td><%# Eval("cat_artCount") %></td></tr>
</ItemTemplate></asp:Repeater>
<tr><td><input type="hidden" name="id" value="0" /><input type="text" name="name" value="" /></td>
  <td><input type="text" name="order" size="3" value="0" /></td>
  <td><input type="checkbox" name="newHidden" value="1" /></td>
  <td><input type="checkbox" name="newLocked" value="1" /></td><td></td><td></td><td></td></tr>
</table>
<asp:DropDownList ID="ddl_Action" runat="server"><asp:ListItem Value="update" /><asp:ListItem Value="move" /><asp:ListItem Value="delete" /></asp:DropDownList>
<asp:Button ID="btn_Execute" runat="server" OnClick="btn_Execute_Click" />
