<%@ Page Language="C#" Inherits="telrevex.BlogEdit" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= Cache["blogTitle"] %></title></head>
<body>
<uc:PageHead ID="PageHead1" runat="server" />
<div id="main"><div id="content"><asp:PlaceHolder ID="phControl" runat="server" /></div></div>
<uc:PageFoot ID="PageFoot1" runat="server" />
</body>
</html>
