<%-- 论坛的替身 --%><%@ Page ContentType="text/html; charset=utf-8" %>
<% Topic topic = Data.Topics[int.Parse(Request.QueryString["tid"])]; %>
<html>
<body>
    <h1><%: topic.Title %></h1>
    <% foreach (Discuz.Toolkit.Post post in topic.Posts) { %>
    <p><%: Data.Users[post.PosterId].Name %> <%: post.PostDateTime %><br /><%: post.Message %></p>
    <% } %>
</body>
</html>
