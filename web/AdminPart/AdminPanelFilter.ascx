<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelFilter" %>
<table>
<tr><th>Text</th><th>Replace</th><th>Mode</th><th>RegExp</th><th>Select</th></tr>
<asp:Repeater ID="rptList" runat="server"><ItemTemplate>
<tr><td><input type="hidden" name="id" value="<%# Eval("wf_id") %>" /><input type="text" name="text" value="<%# Eval("wf_text") %>" /></td>
  <td><input type="text" name="replace" value="<%# Eval("wf_replace") %>" /></td>
  <td><select name="mode"><option value="0" <%# Filter_Mode((byte)Eval("wf_mode"), 0) %>>Replace</option><option value="1" <%# Filter_Mode((byte)Eval("wf_mode"), 1) %>>Forbid</option></select></td>
  <td><input type="checkbox" name="regexp" value="<%# Eval("wf_id") %>" <%# Filter_Regexp((byte)Eval("wf_regExp")) %> /></td>
  <td><input type="checkbox" name="selected" value="<%# Eval("wf_id") %>" /></td></tr>
</ItemTemplate></asp:Repeater>
<tr><td><input type="hidden" name="id" value="0" /><input type="text" name="text" value="" /></td>
  <td><input type="text" name="replace" value="" /></td>
  <td><select name="mode"><option value="0">Replace</option><option value="1">Forbid</option></select></td>
  <td><input type="checkbox" name="newRegexp" value="1" /></td><td></td></tr>
</table>
<asp:DropDownList ID="ddl_Action" runat="server"><asp:ListItem Value="update" /><asp:ListItem Value="delete" /></asp:DropDownList>
<asp:Button ID="btn_Execute" runat="server" OnClick="btn_Execute_Click" />
