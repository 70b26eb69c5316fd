<%@ Control Language="C#" Inherits="telrevex.AdminPart_AdminPanelMisc" %>
