// 论坛客户端库的替身：每个调用签名后 POST 到论坛的 api.aspx，应答为 JSON
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Discuz.Toolkit;

public class DiscuzSession
{
    private string api_key, secret, url, session_key;

    public DiscuzSession(string api_key, string secret, string url)
    {
        this.api_key = api_key;
        this.secret = secret;
        this.url = url;
    }

    public Uri CreateToken()
    {
        return new Uri(url + "token.aspx?api_key=" + api_key);
    }

    public void GetSessionFromToken(string auth_token)
    {
        session_key = Call<string>("GetSessionFromToken", new { auth_token });
    }

    public int Register(string name, string password, string email, bool isMD5Passwd)
    {
        return Call<int>("Register", new { name, password, email, isMD5Passwd });
    }

    public int GetUserID(string name)
    {
        return Call<int>("GetUserID", new { name });
    }

    public void Login(int uid, string password, bool isMD5Passwd, int expires, string cookieDomain)
    {
        string ticket = Call<string>("Login", new { uid, password, isMD5Passwd });
        HttpContext.Current.Response.Cookies.Add(new HttpCookie("forum_auth", ticket) { Expires = DateTime.Now.AddMinutes(expires), Domain = cookieDomain == "" ? null : cookieDomain });
    }

    public void SetUserInfo(int uid, UserForEditing user)
    {
        Call<bool>("SetUserInfo", new { uid, user });
    }

    public void SetExtCredits(string values)
    {
        Call<bool>("SetExtCredits", new { values });
    }

    public TopicCreateResponse CreateTopic(int uid, string title, int fid, string message, int iconid, string tags)
    {
        return Call<TopicCreateResponse>("CreateTopic", new { topic = new { uid, title, fid, message, iconid, tags } });
    }

    public TopicCreateResponse CreateTopic(string title, int fid, string message, int iconid, string tags)
    {
        return CreateTopic(0, title, fid, message, iconid, tags);
    }

    public TopicReplyResponse TopicsReplay(Reply reply)
    {
        return Call<TopicReplyResponse>("TopicsReplay", new { reply });
    }

    public TopicGetRencentRepliesResponse GetRecentReplies(int fid, int tid, int size, int index)
    {
        return Call<TopicGetRencentRepliesResponse>("GetRecentReplies", new { fid, tid, size, index });
    }

    public void NotificationsSend(string text, string to_ids, int uid)
    {
        Call<bool>("NotificationsSend", new { text, to_ids, uid });
    }

    public void NotificationSendEmail(string to_ids, string subject, string body)
    {
        Call<bool>("NotificationSendEmail", new { to_ids, subject, body });
    }

    public GetNotiificationResponse NotificationGet()
    {
        return Call<GetNotiificationResponse>("NotificationGet", new { });
    }

    public GetForumResponse ForumGet(int fid)
    {
        return Call<GetForumResponse>("ForumGet", new { fid });
    }

    public void ForumCreate(Forum forum)
    {
        Call<int>("ForumCreate", new { forum });
    }

    //args 的属性为参数，字符串之外以 JSON 发送
    private T Call<T>(string method, object args)
    {
        JavaScriptSerializer json = new JavaScriptSerializer();
        NameValueCollection fields = new NameValueCollection { { "method", method }, { "api_key", api_key } };
        if (session_key != null)
        {
            fields["session_key"] = session_key;
        }
        foreach (PropertyInfo arg in args.GetType().GetProperties())
        {
            object value = arg.GetValue(args);
            fields[arg.Name] = value as string ?? json.Serialize(value);
        }
        byte[] sig = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(string.Concat(fields.AllKeys.OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + fields[k])) + secret));
        fields["sig"] = BitConverter.ToString(sig).Replace("-", "").ToLower();
        string answer = Encoding.UTF8.GetString(new WebClient().UploadValues(url + "api.aspx", fields));
        Dictionary<string, object> error = json.DeserializeObject(answer) as Dictionary<string, object>;
        if (error != null && error.ContainsKey("error"))
        {
            throw new Exception((string)error["error"]);
        }
        return json.Deserialize<T>(answer);
    }
}
