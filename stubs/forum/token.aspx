<%-- 论坛的替身 --%><%@ Page Inherits="Token" ContentType="text/html; charset=utf-8" %>
<html>
<body>
    <form method="post">
        用户名：<input name="username" /> 密码：<input name="password" type="password" /> <input type="submit" value="登录" />
    </form>
</body>
</html>
