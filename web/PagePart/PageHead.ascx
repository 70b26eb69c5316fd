<%@ Control Language="C#" Inherits="telrevex.PageHead" %>
<%= Cache["PageHead"] %>
<div id="header">
  <h1><a href="Default.aspx"><%= Cache["blogTitle"] %></a></h1>
  <p><%= Cache["blogDescription"] %></p>
  <ul id="nav">
    <li><a href="Default.aspx"><%= lan.T_articles %></a></li>
    <li><a href="Default.aspx?act=Comment"><%= lan.T_comments %></a></li>
    <li><a href="Default.aspx?act=Gb"><%= lan.T_guestbook %></a></li>
    <li><a href="Trackback.aspx?act=List"><%= lan.T_trackbacks %></a></li>
    <li><a href="Feed.ashx">RSS</a></li>
    <li><a href="BlogEdit.aspx"><%= lan.T_new_article %></a></li>
    <li><a href="Admin.aspx">Admin</a></li>
  </ul>
</div>
