<%@ Control Language="C#" Inherits="telrevex.PageFoot" %>
<div id="footer">Powered by <asp:Literal ID="ltl_Powered" runat="server" /> &middot; <asp:Literal ID="ltl_Copyright" runat="server" /></div>
