<%@ Page Inherits="TestApi.ApiTestPage" ContentType="text/html; charset=utf-8" %>
<form id="form1" runat="server">
    <asp:TextBox ID="txtCreateTopic" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="发表新帖" OnClick="Button1_Click" /><br />
    <asp:Button ID="Button2" runat="server" Text="修改用户资料" OnClick="Button2_Click" />
    <asp:Button ID="Button3" runat="server" Text="修改积分" OnClick="Button3_Click" />
    <asp:Button ID="Button4" runat="server" Text="查看消息和通知" OnClick="Button4_Click" />
    <asp:Button ID="Button6" runat="server" Text="回复帖子" OnClick="Button6_Click" />
    <asp:Button ID="Button7" runat="server" Text="最近回复" OnClick="Button7_Click" />
</form>
