using System;

namespace Assets.Scripts.Server.Game.DTO
{
    /// <summary>
    /// 邮件（9110）: UserId is the user the list was given to.
    /// </summary>
    public class UserMail
    {
        public string MailID { get; set; }
        public int MailType { get; set; }
        public int UserId { get; set; }
        public int FromUserId { get; set; }
        public string FromUserName { get; set; }
        public int ToUserID { get; set; }
        public string ToUserName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime SendDate { get; set; }
        public bool IsRead { get; set; }

        /// <summary>
        /// True when the user the list was given to sent this mail.
        /// </summary>
        public bool IsSend()
        {
            return FromUserId == UserId;
        }
    }
}
