// 论坛的替身：内存中的数据，api.aspx 与 token.aspx 的代码
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using Discuz.Toolkit;

public class User
{
    public int Uid;
    public string Name;
    public UserForEditing Info;
    public List<int> Notifications = new List<int>();
}

public class Topic
{
    public int Tid, Fid;
    public string Title;
    public List<Post> Posts = new List<Post>();
}

public static class Data
{
    public const string ApiKey = "YOUR_API_KEY", Secret = "YOUR_API_SECRET", Home = "http://localhost/", Callback = "http://localhost:8080/ApiTestPage.aspx";
    public static Dictionary<int, User> Users = new Dictionary<int, User>();
    public static Dictionary<int, GetForumResponse> Forums = new Dictionary<int, GetForumResponse>();
    public static Dictionary<int, Topic> Topics = new Dictionary<int, Topic>();
    public static Dictionary<string, int> Keys = new Dictionary<string, int>(); //token、登录 cookie：uid
    public static int LastPid, LastNotification;

    static Data()
    {
        foreach (int uid in new int[] { 1, 8, 11, 233, 238, 239 })
        {
            AddUser(uid, "user" + uid, "user" + uid + "@example.com", Md5("user" + uid));
        }
        Forums[161] = new GetForumResponse { Name = "默认分类", Status = 1 };
        Forums[134] = new GetForumResponse { Name = "综合讨论", ParentId = 161, Status = 1 };
        Forums[143] = new GetForumResponse { Name = "API 讨论", ParentId = 161, Status = 1 };
        Topics[1853] = new Topic { Tid = 1853, Fid = 143, Title = "API 测试帖" };
        AddPost(1853, 238, "API 测试帖", "欢迎测试论坛 API");
    }

    public static void AddUser(int uid, string name, string email, string password)
    {
        Users[uid] = new User { Uid = uid, Name = name, Info = new UserForEditing { Email = email, Password = password } };
    }

    public static void AddPost(int tid, int uid, string title, string message)
    {
        Topics[tid].Posts.Add(new Post { Pid = ++LastPid, Layer = Topics[tid].Posts.Count + 1, PosterId = uid, Title = title, Message = message, PostDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
    }

    public static string NewKey(int uid)
    {
        string key = Guid.NewGuid().ToString("N");
        Keys[key] = uid;
        return key;
    }

    public static string Md5(string text)
    {
        return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
    }
}

//校验 api_key、sig 和会话，调用同名方法，应答 JSON
public class Api : Page
{
    private JavaScriptSerializer json = new JavaScriptSerializer();
    private int me;

    protected override void OnLoad(EventArgs e)
    {
        object answer;
        try
        {
            Require(Request.Form["api_key"] == Data.ApiKey, "unknown api_key");
            Require(Data.Md5(Fields("") + Data.Secret) == Request.Form["sig"], "wrong sig");
            Data.Keys.TryGetValue(Request.Form["session_key"] ?? "", out me);
            MethodInfo call = typeof(Api).GetMethod(Request.Form["method"] ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            Require(call != null, "unknown method");
            answer = call.Invoke(this, call.GetParameters().Select(p => p.ParameterType == typeof(string) ? Request.Form[p.Name] : json.Deserialize(Request.Form[p.Name], p.ParameterType)).ToArray());
        }
        catch (Exception ex)
        {
            answer = new { error = (ex.InnerException ?? ex).Message };
        }
        string text = json.Serialize(answer);
        Console.WriteLine("api " + Fields("&") + " => " + text);
        Response.Write(text);
    }

    //token 一直有效，也作 session_key
    public string GetSessionFromToken(string auth_token)
    {
        Require(Data.Keys.ContainsKey(auth_token), "unknown auth_token");
        return auth_token;
    }

    public int Register(string name, string password, string email, bool isMD5Passwd)
    {
        Require(Named(name) == null, "user name taken");
        int uid = Data.Users.Keys.Max() + 1;
        Data.AddUser(uid, name, email, isMD5Passwd ? password : Data.Md5(password));
        return uid;
    }

    public int GetUserID(string name)
    {
        Require(Named(name) != null, "unknown user name");
        return Named(name).Uid;
    }

    public string Login(int uid, string password, bool isMD5Passwd)
    {
        Require(Data.Users[uid].Info.Password == (isMD5Passwd ? password : Data.Md5(password)), "wrong password");
        return Data.NewKey(uid);
    }

    public bool SetUserInfo(int uid, UserForEditing user)
    {
        user.Password = string.IsNullOrEmpty(user.Password) ? null : Data.Md5(user.Password);
        foreach (FieldInfo field in typeof(UserForEditing).GetFields().Where(f => !string.IsNullOrEmpty((string)f.GetValue(user))))
        {
            field.SetValue(Data.Users[uid].Info, field.GetValue(user));
        }
        return true;
    }

    public bool SetExtCredits(string values)
    {
        for (int i = 0; i < 8; i++)
        {
            FieldInfo credit = typeof(UserForEditing).GetField("ExtCredits" + (i + 1));
            credit.SetValue(Me().Info, (Convert.ToDecimal(credit.GetValue(Me().Info)) + decimal.Parse(values.Split(',')[i])).ToString());
        }
        return true;
    }

    //uid 为 0：当前登录用户
    public TopicCreateResponse CreateTopic(Dictionary<string, object> topic)
    {
        int fid = (int)topic["fid"], tid = Data.Topics.Keys.Max() + 1;
        Require(Data.Forums.ContainsKey(fid), "unknown fid");
        Data.Topics[tid] = new Topic { Tid = tid, Fid = fid, Title = (string)topic["title"] };
        Data.AddPost(tid, (int)topic["uid"] == 0 ? Me().Uid : Data.Users[(int)topic["uid"]].Uid, (string)topic["title"], (string)topic["message"]);
        return new TopicCreateResponse { Url = Data.Home + "topic.aspx?tid=" + tid };
    }

    public TopicReplyResponse TopicsReplay(Reply reply)
    {
        Data.AddPost(reply.Tid, Me().Uid, "", reply.Message);
        return new TopicReplyResponse();
    }

    public TopicGetRencentRepliesResponse GetRecentReplies(int fid, int tid, int size, int index)
    {
        Post[] posts = Data.Topics[tid].Posts.AsEnumerable().Reverse().Skip((index - 1) * size).Take(size).ToArray();
        foreach (Post post in posts)
        {
            post.PosterName = Data.Users[post.PosterId].Name;
            post.PosterEmail = Data.Users[post.PosterId].Info.Email;
            post.PosterLocation = Data.Users[post.PosterId].Info.Location;
        }
        return new TopicGetRencentRepliesResponse { Posts = posts };
    }

    public bool NotificationsSend(string text, string to_ids, int uid)
    {
        foreach (User to in Listed(to_ids))
        {
            to.Notifications.Add(++Data.LastNotification);
        }
        return true;
    }

    //没有邮件服务器：邮件写到输出
    public bool NotificationSendEmail(string to_ids, string subject, string body)
    {
        foreach (User to in Listed(to_ids))
        {
            Console.WriteLine("mail to " + to.Info.Email + " subject: " + subject + " body: " + body);
        }
        return true;
    }

    public GetNotiificationResponse NotificationGet()
    {
        NotificationCount notification = new NotificationCount { Unread = Me().Notifications.Count, MostRecent = Me().Notifications.LastOrDefault() };
        return new GetNotiificationResponse { Message = new NotificationCount(), Notification = notification };
    }

    public GetForumResponse ForumGet(int fid)
    {
        GetForumResponse forum = Data.Forums[fid];
        Topic[] topics = Data.Topics.Values.Where(t => t.Fid == fid).OrderBy(t => t.Posts.Last().Pid).ToArray();
        forum.Topics = forum.CurTopics = topics.Length;
        forum.Posts = topics.Sum(t => t.Posts.Count);
        forum.TodayPosts = topics.Sum(t => t.Posts.Count(p => p.PostDateTime.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"))));
        if (topics.Length > 0)
        {
            forum.LastTid = topics.Last().Tid;
            forum.LastTitle = topics.Last().Title;
            forum.LastPost = topics.Last().Posts.Last().PostDateTime;
            forum.LastPosterId = topics.Last().Posts.Last().PosterId;
            forum.LastPoster = Data.Users[forum.LastPosterId].Name;
        }
        forum.SubForumCount = Data.Forums.Values.Count(f => f.ParentId == fid);
        return forum;
    }

    public int ForumCreate(Forum forum)
    {
        Require(Data.Forums.ContainsKey(forum.ParentId), "unknown fid");
        int fid = Data.Forums.Keys.Max() + 1;
        Data.Forums[fid] = new GetForumResponse { Name = forum.Name, ParentId = forum.ParentId, Status = 1 };
        return fid;
    }

    private string Fields(string separator)
    {
        return string.Join(separator, Request.Form.AllKeys.Where(k => k != "sig").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + Request.Form[k]));
    }

    private User Me()
    {
        Require(me != 0, "session_key required");
        return Data.Users[me];
    }

    private static User Named(string name)
    {
        return Data.Users.Values.FirstOrDefault(u => u.Name == name);
    }

    private static IEnumerable<User> Listed(string to_ids)
    {
        return to_ids.Split(',').Select(int.Parse).Where(Data.Users.ContainsKey).Select(uid => Data.Users[uid]);
    }

    private static void Require(bool ok, string error)
    {
        if (!ok)
        {
            throw new Exception(error);
        }
    }
}

//登录 cookie 或用户名密码有效：发 token
public class Token : Page
{
    protected override void OnLoad(EventArgs e)
    {
        HttpCookie cookie = Request.Cookies["forum_auth"];
        User user = Data.Users.Values.FirstOrDefault(u => u.Name == Request.Form["username"] && u.Info.Password == Data.Md5(Request.Form["password"] ?? ""));
        if (cookie != null && Data.Keys.ContainsKey(cookie.Value))
        {
            user = Data.Users[Data.Keys[cookie.Value]];
        }
        if (user != null && Request.QueryString["api_key"] == Data.ApiKey)
        {
            Response.Redirect(Data.Callback + "?auth_token=" + Data.NewKey(user.Uid));
        }
    }
}
