// 论坛客户端库的替身：页面用到的类型
namespace Discuz.Toolkit;

public class UserForEditing
{
    public string NickName, Password, Bio, Birthday, Email, Gender, Icq, IdCard, Location, Mobile, Msn, Phone, RealName, WebSite, Yahoo;
    public string ExtCredits1, ExtCredits2, ExtCredits3, ExtCredits4, ExtCredits5, ExtCredits6, ExtCredits7, ExtCredits8;
}

public class Forum
{
    public int ParentId;
    public string Name, RewriteName;
}

public class Reply
{
    public int Tid, Fid;
    public string Message;
}

public class TopicCreateResponse
{
    public string Url;
}

public class TopicReplyResponse
{
}

public class GetForumResponse
{
    public string Name, Url, Description, Icon, LastPost, LastPoster, LastTitle, Moderators, ParentIdList, PathList, Rules;
    public int CurTopics, LastPosterId, LastTid, ParentId, Posts, Status, SubForumCount, TodayPosts, Topics;
}

public class NotificationCount
{
    public int Unread, MostRecent;
}

public class GetNotiificationResponse
{
    public NotificationCount Message, Notification;
}

public class Post
{
    public int Pid, Layer, Invisible, AdIndex, PosterId, PosterAvatorHeight, PosterAvatorWidth, PosterShowEmail, Rate, RateTimes, UseSignature;
    public string Title, Message, PostDateTime, PosterName, PosterAvator, PosterEmail, PosterLocation, PosterSignature;
}

public class TopicGetRencentRepliesResponse
{
    public Post[] Posts;
}
