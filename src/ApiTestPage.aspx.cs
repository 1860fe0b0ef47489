/*
 * Drives test buttons that each make one Discuz.Toolkit call for the user named by the auth_token
 * query-string value. Every handler builds a fresh DiscuzSession from the api, secret and url
 * fields and binds it with GetSessionFromToken. It then creates a topic, edits a user, changes
 * credits, reads notifications, posts a reply or lists recent replies. Nothing is kept between
 * postbacks, so auth_token must be on the page URL for each click, and results are a redirect or
 * lines written through Print.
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
    public class ApiTestPage : System.Web.UI.Page
    {
        /// <summary>
        /// ASP.NET binds these protected fields to the server controls with the same ID in the page
        /// markup, so renaming a field means renaming its control too.
        /// </summary>
        protected HtmlForm form1;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Button Button4;
        protected Button Button6;
        protected Button Button7;
        protected TextBox txtCreateTopic;

        /// <summary>
        /// Passed with secret and url to every DiscuzSession this page creates.
        /// </summary>
        private string api = "YOUR_API_KEY";
        private string secret = "YOUR_API_SECRET";
        private string url = "http://localhost/";

        /// <summary>
        /// Neither argument is HTML-encoded here, which is why some callers wrap text values in
        /// HttpUtility.HtmlEncode before calling.
        /// </summary>
        private void Print(string label, string value)
        {
            Response.Write(label + value + "<br />");
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            session.GetSessionFromToken(Request.QueryString["auth_token"]);

            string message = txtCreateTopic.Text;

            // Only the topic body comes from the txtCreateTopic box; the last argument is a
            // comma-separated tag list mixing ASCII and Chinese tags, one of them long and with a
            // leading space.
            TopicCreateResponse topic = session.CreateTopic("123456", 134, message, 0, "aaa,bbb,ccc,中文标签,dd, 很长很长很长的中文哦哦哦哦哦哦");

            Response.Redirect(topic.Url);
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            session.GetSessionFromToken(Request.QueryString["auth_token"]);

            // Every editable field, a new password included, is filled before the whole object is
            // sent for user 239 in one SetUserInfo call.
            UserForEditing toupdateUser = new UserForEditing();

            toupdateUser.NickName = "abc";
            toupdateUser.Password = "123456";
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

            session.SetUserInfo(239, toupdateUser);
            
        }
        protected void Button3_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            session.GetSessionFromToken(Request.QueryString["auth_token"]);

            // Eight comma-separated credit values go in one string, including a negative and a
            // fractional one.
            session.SetExtCredits("-1,-1.3,0,0,0,0,0,0");
        }
        protected void Button4_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);

            session.GetSessionFromToken(Request.QueryString["auth_token"]);

            session.GetSessionFromToken(Request.QueryString["auth_token"]);

            // The response has a Message part and a Notification part, each with an unread count
            // and the id of its most recent item, and all four values are printed.
            GetNotiificationResponse Notifications = session.NotificationGet();

            Print("当前用户未读消息：", Notifications.Message.Unread.ToString() + " 条");
            Print("最新一条消息id：", Notifications.Message.MostRecent.ToString());
            Print("当前用户未读通知：", Notifications.Notification.Unread.ToString() + " 条");
            Print("最新一条消息id：", Notifications.Notification.MostRecent.ToString());

        }
        protected void Button6_Click(object sender, EventArgs e)
        {

            DiscuzSession session = new DiscuzSession(api, secret, url);
            session.GetSessionFromToken(Request.QueryString["auth_token"]);
            Reply reply = new Reply();
            reply.Tid = 1853;
            reply.Fid = 143;
            reply.Message = "api reply";
            // The reply targets topic 1853 in forum 143, the pair Button7_Click reads from; the
            // success line is written once TopicsReplay returns, as its return value is not read.
            session.TopicsReplay(reply);
            Print(reply.Tid.ToString(), "回复成功");
        }


        protected void Button7_Click(object sender, EventArgs e)
        {
            DiscuzSession session = new DiscuzSession(api, secret, url);
            session.GetSessionFromToken(Request.QueryString["auth_token"]);
            // Reads replies of topic 1853 in forum 143 with arguments 5 and 1; when Posts is empty
            // only the header line below is written.
            TopicGetRencentRepliesResponse GetRes = session.GetRecentReplies(143, 1853, 5, 1);
            Response.Write("最近回复帖子1853最近回复<br />");
            for (int i = 0; i < GetRes.Posts.Length; i++)
            {
                // Each value already ends in "<br/>" and Print adds another break, so every field
                // is followed by an empty line, and each post produces twenty labelled lines.
                Print("是否可见:", GetRes.Posts[i].Invisible.ToString() + "<br/>");
                Print("Layer:", GetRes.Posts[i].Layer.ToString() + "<br/>");
                // Free-text fields such as names, message, avatar, email, location, signature and
                // title pass through HtmlEncode, while numbers and flags are written as returned.
                Print("回复人员的:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterName) + "<br/>");
                Print("回复信息:", HttpUtility.HtmlEncode(GetRes.Posts[i].Message) + "<br/>");
                Print("AdIndex:", GetRes.Posts[i].AdIndex + "<br/>");
                Print("PID:", GetRes.Posts[i].Pid + "<br/>");
                Print("回复时间:", GetRes.Posts[i].PostDateTime + "<br/>");
                Print("回复人头像:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterAvator) + "<br/>");
                Print("回复人头像高度:", GetRes.Posts[i].PosterAvatorHeight + "<br/>");
                Print("回复人头像宽度:", GetRes.Posts[i].PosterAvatorWidth + "<br/>");
                Print("回复人email:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterEmail) + "<br/>");
                Print("回复人ID:", GetRes.Posts[i].PosterId + "<br/>");
                Print("回复人位置:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterLocation) + "<br/>");
                Print("回复人名字:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterName) + "<br/>");
                Print("回复人email:", GetRes.Posts[i].PosterShowEmail + "<br/>");
                Print("回复人签名:", HttpUtility.HtmlEncode(GetRes.Posts[i].PosterSignature) + "<br/>");
                Print("评分:", GetRes.Posts[i].Rate + "<br/>");
                Print("评分次数:", GetRes.Posts[i].RateTimes + "<br/>");
                Print("回复标题:", HttpUtility.HtmlEncode(GetRes.Posts[i].Title) + "<br/>");
                Print("回复人使用签名:", GetRes.Posts[i].UseSignature + "<br/>");

            }
  
        }




    }
}
