<%@ Page Inherits="TestApi._index" ContentType="text/html; charset=utf-8" %>
<form id="form1" runat="server">
    <asp:Label ID="label" runat="server" Text="论坛 API 测试" /><br />
    <asp:Button ID="Button1" runat="server" Text="登录并返回 token" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="注册用户" OnClick="Button2_Click" />
    <asp:Button ID="Button3" runat="server" Text="发表新帖" OnClick="Button3_Click" />
    <asp:Button ID="Button4" runat="server" Text="修改用户资料" OnClick="Button4_Click" />
    <asp:Button ID="Button5" runat="server" Text="发送通知" OnClick="Button5_Click" />
    <asp:Button ID="Button6" runat="server" Text="发送邮件" OnClick="Button6_Click" />
    <asp:Button ID="Button7" runat="server" Text="查看论坛" OnClick="Button7_Click" />
    <asp:Button ID="Button8" runat="server" Text="添加论坛" OnClick="Button8_Click" /><br />
    <asp:Label ID="Label1" runat="server" Text="用户ID：" /><asp:TextBox ID="UserID" runat="server" />
    <asp:Label ID="Label2" runat="server" Text="密码：" /><asp:TextBox ID="Password" runat="server" TextMode="Password" />
    <asp:Button ID="Button9" runat="server" Text="登录" OnClick="Button9_Click" /><br />
    <asp:Label ID="Label3" runat="server" Text="用户名：" /><asp:TextBox ID="UserName" runat="server" />
    <asp:Label ID="Label4" runat="server" Text="密码：" /><asp:TextBox ID="Password0" runat="server" TextMode="Password" />
    <asp:Button ID="Button10" runat="server" Text="登录" OnClick="Button10_Click" />
</form>
