/*
 * UserLoginInfo pairs code and msg strings with user identity fields, all plain auto-properties
 * without logic.
 */
namespace torberix.Model
{
    class UserLoginInfo
    {
        public string code { get; set; }
        public string msg { get; set; }
        /// <summary>
        /// An int, so it reads 0 until assigned, unlike the string fields, which stay null.
        /// </summary>
        public int uid { get; set; }
        public string sid { get; set; }
        public string username { get; set; }
        public string realname { get; set; }
        public string chatname { get; set; }
        public string chatpass { get; set; }
        public int roleid { get; set; }
        public string nickname { get; set; }
    }
}
