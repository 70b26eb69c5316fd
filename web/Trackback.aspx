<%@ Page Language="C#" Inherits="telrevex.Trackback" %>
