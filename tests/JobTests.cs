// 每个按钮一个测试：取页面，带隐藏字段、输入和按钮名回发
using System.Text.RegularExpressions;
using Xunit;

public class JobTests
{
    private const string Index = "http://localhost:8080/_index.aspx", Token = "http://localhost/token.aspx?api_key=YOUR_API_KEY";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own client. The default
    /// handler keeps cookies and follows redirects, so a forum_auth cookie set by one request in a
    /// test is sent on the later ones.
    /// </summary>
    private readonly HttpClient client = new HttpClient();

    //返回最后到达的地址和页面
    private string Click(string page, string button, params string[] fields)
    {
        // Copies every input whose name starts with two underscores, the page's hidden state
        // fields, into the form. The pattern only matches when name, id and value appear in that
        // order, and a repeated name makes ToDictionary throw.
        Dictionary<string, string> form = Regex.Matches(client.GetStringAsync(page).Result, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // Posting a field named after the button makes the page handle that button's click.
        form[button] = button;
        // Extra fields come as name/value pairs and overwrite hidden fields of the same name; an
        // odd count throws on fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        HttpResponseMessage response = client.PostAsync(page, new FormUrlEncodedContent(form)).Result;
        // After redirects, RequestMessage is the last request, so the first line is where the
        // redirects ended.
        return response.RequestMessage.RequestUri + "\n" + response.Content.ReadAsStringAsync().Result;
    }

    //在论坛登录页登录（密码同用户名），返回到达的地址
    private string SignIn(string name = "")
    {
        // Without a matching name and no forum_auth cookie, token.aspx does not redirect and the
        // address stays Token; with either, it ends at the callback page with auth_token in the
        // query.
        return client.PostAsync(Token, new FormUrlEncodedContent(new Dictionary<string, string> { { "username", name }, { "password", name } })).Result.RequestMessage.RequestUri + "";
    }

    private static string Log()
    {
        return File.ReadAllText(Environment.GetEnvironmentVariable("FORUM_LOG"));
    }

    [Fact]
    public void IndexButton1_SendsToTheForumSignIn()
    {
        Assert.StartsWith(Token + "\n", Click(Index, "Button1"));
    }

    [Fact]
    public void IndexButton2_RegistersOnce_Button10_SignsIn()
    {
        Click(Index, "Button2");
        // This login sets the forum_auth cookie, so the nameless SignIn below is let through by
        // the cookie alone.
        Click(Index, "Button10", "UserName", "sampleuser", "Password0", "123123");
        Assert.Contains("auth_token=", SignIn());
        Assert.Contains("user name taken", Click(Index, "Button2"));
    }

    [Fact]
    public void IndexButton3_PostsTopic()
    {
        Assert.Contains("<h1>123456</h1>", Click(Index, "Button3"));
    }

    [Fact]
    public void IndexButton4_EditsUser238_ApiTestPageButton7_Shows()
    {
        Click(Index, "Button4");
        Assert.Contains("abc@example.com<br/><br />回复人ID:238<br/><br />回复人位置:beijing", Click(SignIn("user8"), "Button7"));
    }

    [Fact]
    public void IndexButton5_Notifies233_ApiTestPageButton4_Counts()
    {
        Assert.Contains("unknown auth_token", Click("http://localhost:8080/ApiTestPage.aspx", "Button4"));
        // The redirect address carries auth_token, so clicking on it acts as user233.
        string page = SignIn("user233"), before = Click(page, "Button4");
        Click(Index, "Button5");
        Assert.NotEqual(before, Click(page, "Button4"));
    }

    [Fact]
    public void IndexButton6_MailsUsers233And11()
    {
        Click(Index, "Button6");
        // (.|\n)* lets the match span lines, since . stops at a newline.
        Assert.Matches("user233@example.com subject: 1{22}(.|\n)*user11@example.com subject: 1{22}", Log());
    }

    [Fact]
    public void IndexButton7_ShowsForum143()
    {
        Assert.Matches("主题数：1<br />(.|\n)*主题id：1853", Click(Index, "Button7"));
    }

    [Fact]
    public void IndexButton8_CreatesForumUnder161()
    {
        Assert.Contains("API 添加添加成功", Click(Index, "Button8"));
        // A new fid is the largest fid plus one, so 162 on the first run and higher if forums were
        // added before.
        Assert.Matches("ForumCreate => 16[2-9]", Log());
    }

    [Fact]
    public void ApiTestPageButton1_PostsTopic()
    {
        Assert.Contains("<br />新帖 A</p>", Click(SignIn("user8"), "Button1", "txtCreateTopic", "新帖 A"));
    }

    [Fact]
    public void ApiTestPageButton2_SetsUser239Password_IndexButton9_SignsIn()
    {
        // An empty UserID fails, so no cookie is set and SignIn() must stay at Token.
        Click(Index, "Button9", "UserID", "", "Password", "123456");
        Assert.StartsWith(Token, SignIn());
        Click(SignIn("user239"), "Button2");
        Click(Index, "Button9", "UserID", "239", "Password", "123456");
        Assert.Contains("auth_token=", SignIn());
    }

    [Fact]
    public void ApiTestPageButton3_AddsExtCredits()
    {
        Click(SignIn("user8"), "Button3");
        // The log sorts fields ordinally and drops sig, so method=SetExtCredits is followed
        // directly by session_key and values.
        Assert.Matches("SetExtCredits&session_key=\\w+&values=-1,-1.3,0,0,0,0,0,0 => true", Log());
    }

    [Fact]
    public void ApiTestPageButton6_Replies_Button7_Lists()
    {
        Assert.Contains("unknown auth_token", Click("http://localhost:8080/ApiTestPage.aspx?auth_token=wrong", "Button6"));
        string page = SignIn("user11");
        Assert.Contains("1853回复成功", Click(page, "Button6"));
        Assert.Contains("回复人员的:user11<br/><br />回复信息:api reply", Click(page, "Button7"));
    }
}
