/*
 * Hosts a second set of test buttons that call Discuz.Toolkit with only the api, secret and url
 * fields and no auth token. Each handler builds its own DiscuzSession and makes one call:
 * requesting a token, registering, creating a topic, editing a user, sending a notification or
 * email, reading or creating a forum, or logging in. Button1_Click starts token authentication by
 * redirecting the browser to the URI that CreateToken returns. The two login buttons differ only
 * in how the user id is found, parsed from a text box or looked up by name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Discuz.Toolkit;

namespace TestApi
{
    public class _index : System.Web.UI.Page
    {
        /// <summary>
        /// ASP.NET binds these protected fields to the markup controls with the same ID.
        /// </summary>
        protected HtmlForm form1;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Button Button4;
        protected Button Button5;
        protected Button Button6;
        protected Button Button7;
        protected Button Button8;
        protected Label label;
        protected Label Label1;
        protected TextBox UserID;
        protected Label Label2;
        protected TextBox Password;
        protected Button Button9;
        protected Label Label3;
        protected TextBox UserName;
        protected Label Label4;
        protected TextBox Password0;
        protected Button Button10;

        private string api = "YOUR_API_KEY";//分配的API Key
        private string secret = "YOUR_API_SECRET";//分配的API Secret
        private string url = "http://localhost/";//DX DZ论坛地址

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
        }
        //验证 并返回token 到Token页面 
        protected void Button1_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            Uri redirectToDiscuz = session.CreateToken();//返回有完整的token的URI 
            Response.Redirect(redirectToDiscuz.ToString());
        }

        //注册用户
        protected void Button2_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            // Every value is fixed, so each click sends the same registration request again.
            session.Register("sampleuser", "123123", "sampleuser@example.com", false);
        }

        //发表新帖
        //发帖成功 跳转到帖子显示页面
        protected void Button3_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            // Uses the overload with an extra leading argument of 1; the body carries bracket
            // markup such as [b] and [hide], and the tag list matches the one used on ApiTestPage.
            TopicCreateResponse topic = session.CreateTopic(1, "123456", 134, "abdcdajiazhong发贴发贴[b]ipapdkek[/b][hide]nnn[/hide]", 0, "aaa,bbb,ccc,中文标签,dd, 很长很长很长的中文哦哦哦哦哦哦");
            Response.Redirect(topic.Url);
        }

        protected void Button4_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            // Same fields as the ApiTestPage edit except that Password is left unset, and the
            // target user here is 238.
            UserForEditing toupdateUser = new UserForEditing();

            toupdateUser.NickName = "abc";
            toupdateUser.Bio = "abc";
            toupdateUser.Birthday = "1988-1-1";
            toupdateUser.Email = "abc@example.com";
            toupdateUser.ExtCredits1 = "1";
            toupdateUser.ExtCredits2 = "1";
            toupdateUser.ExtCredits3 = "1";
            toupdateUser.ExtCredits4 = "1";
            toupdateUser.ExtCredits5 = "1";
            toupdateUser.ExtCredits6 = "1";
            toupdateUser.ExtCredits7 = "1";
            toupdateUser.ExtCredits8 = "1";
            toupdateUser.Gender = "1";
            toupdateUser.Icq = "1111";
            toupdateUser.IdCard = "111";
            toupdateUser.Location = "beijing";
            toupdateUser.Mobile = "13800000000";
            toupdateUser.Msn = "user@msn.example";
            toupdateUser.Phone = "10000000";
            toupdateUser.RealName = "xxx";
            toupdateUser.WebSite = "xxx";
            toupdateUser.Yahoo = "111";

            session.SetUserInfo(238, toupdateUser);
        }
        protected void Button5_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            // The notification text contains HTML tags and is passed as is; to_ids is a
            // comma-separated list of two user ids.
            string notification = "<b>macbook pro upgrade agian!</b>";
            string to_ids = "8,233";

            session.NotificationsSend(notification, to_ids, 0);
        }
        protected void Button6_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            string to_ids ="233,11";
            string email_subject = "1111111111111111111111";
            string email_body = "notificationsendemail test again";
            session.NotificationSendEmail(to_ids, email_subject, email_body);
        }
        protected void Button7_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            // Forum 143 is read once and its fields printed in turn; poster, title and moderator
            // text are HTML-encoded, the rest written as returned.
            GetForumResponse forum = session.ForumGet(143);

            Print("当前论坛名称：", forum.Name);
            // Prints the forum URL under the same label used for the name above.
            Print("当前论坛名称：", forum.Url);
            Print("当前论坛主题数：", forum.CurTopics.ToString());
            Print("当前论坛描述：", forum.Description);
            Print("当前论坛图标：", forum.Icon);
            Print("当前论坛最后发表日期：", forum.LastPost);
            Print("当前论坛最后发表的用户名：", HttpUtility.HtmlEncode(forum.LastPoster));
            Print("当前论坛最后发表的用户id：", forum.LastPosterId.ToString());
            Print("当前论坛最后发表帖子的主题id：", forum.LastTid.ToString());
            Print("当前最后发表的帖子标题：", HttpUtility.HtmlEncode(forum.LastTitle));
            Print("当前论坛版主列表：", HttpUtility.HtmlEncode(forum.Moderators));
            Print("当前本论坛的上级论坛或分本论坛的上级论坛或分类的fid：", forum.ParentId.ToString());
            Print("当前论坛级别所处路径id列表：", forum.ParentIdList);
            Print("当前论坛级别所处路径的html链接代码：", forum.PathList);
            Print("当前帖子数：", forum.Posts.ToString());
            Print("本版规则：", forum.Rules);
            Print("是否显示：", forum.Status.ToString());
            Print("当前论坛论坛包括的子论坛个数：", forum.SubForumCount.ToString());
            Print("当前论坛今日发帖：", forum.TodayPosts.ToString());
            Print("当前论坛主题数：", forum.Topics.ToString());

        }
        /// <summary>
        /// Writes label and value unencoded, then a line break.
        /// </summary>
        private void Print(string label, string value)
        {
            Response.Write(label + value + "<br />");
        }

        protected void Button8_Click(object sender, EventArgs e)
        {
            //添加论坛 API接口
            DiscuzSession session = new DiscuzSession(api, secret, url);
            Forum forum = new Forum();

            forum.ParentId = 161; //子论坛
            forum.Name = "API 添加";
            forum.RewriteName = "apple";

            // The success line below prints forum.Name once ForumCreate returns; the return value
            // is not read.
            session.ForumCreate(forum);
            Print("论坛：", forum.Name + "添加成功");
        }

        protected void Button9_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            int uid=0;

            // TryParse leaves uid at 0 when the box holds no valid integer, so input such as "abc"
            // or an empty box logs in with id 0.
            int.TryParse(UserID.Text, out uid);

            // Login receives the typed password, false, 10 and an empty string; Button10_Click
            // passes the same trailing arguments.
            session.Login(uid, Password.Text, false, 10, "");
        }

        protected void Button10_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            // The id comes from a lookup by user name rather than a parsed number; the login call
            // is then the same as in Button9_Click.
            int uid = session.GetUserID(UserName.Text);
            session.Login(uid, Password0.Text, false, 10, "");
        }
    }
}
