<%@ Page Language="C#" Inherits="telrevex.Admin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Admin - <%= Cache["blogTitle"] %></title></head>
<body>
<form id="frm_Admin" runat="server">
<uc:PageHead ID="PageHead1" runat="server" />
<div id="main">
  <div id="sidebar" class="panel"><ul>
    <li><a href="Admin.aspx?in=Basic">Basic</a></li>
    <li><a href="Admin.aspx?in=Settings">Settings</a></li>
    <li><a href="Admin.aspx?in=Announce">Announce</a></li>
    <li><a href="Admin.aspx?in=Category">Categories</a></li>
    <li><a href="Admin.aspx?in=Links">Links</a></li>
    <li><a href="Admin.aspx?in=Smilies">Smilies</a></li>
    <li><a href="Admin.aspx?in=Filter">Word filter</a></li>
    <li><a href="Admin.aspx?in=Attachment">Attachments</a></li>
    <li><a href="Admin.aspx?in=Database">Database</a></li>
    <li><a href="Admin.aspx?in=Group">Groups</a></li>
    <li><a href="Admin.aspx?in=Misc">Misc</a></li>
  </ul></div>
  <div id="content" class="panel"><asp:PlaceHolder ID="ph_Part" runat="server" /></div>
</div>
<uc:PageFoot ID="PageFoot1" runat="server" />
</form>
</body>
</html>
