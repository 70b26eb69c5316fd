<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelDatabase" %>
<p><asp:Literal ID="ltl_Db_Root" runat="server" /> (<asp:Literal ID="ltl_Db_Size" runat="server" /> Kb)</p>
<p><asp:LinkButton ID="lbtn_Back" runat="server" Text="Backup" OnClick="lbtn_Back_Click" /> |
  <asp:LinkButton ID="lbtn_Compact" runat="server" Text="Compact" OnClick="lbtn_Compact_Click" /></p>
<asp:Literal ID="ltl_DbBack" runat="server" />
