using System;

namespace torberix.Model
{
    /// <summary>
    /// Login record sent to the server; type carries 7 to tell it apart from error logs, which use
    /// 8.
    /// </summary>
    public class LoginLog
    {
        /// <summary>
        /// 7 登录日志类型
        /// </summary>
        public int type { get; set; }

        /// <summary>
        ///登录用户名
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// 设备名
        /// </summary>
        public string device { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime addtime { get; set; }
    }

}
