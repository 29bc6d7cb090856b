using System;

namespace torberix.Model
{
  /// <summary>
  /// Error record sent to the server; type carries 8 to mark it as an error log, and addtime
  /// records when it occurred.
  /// </summary>
  public  class ErrorLog
    {

        /// <summary>
        /// 8 错误日志类型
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
        /// 错误业务
        /// </summary>
        public string business { get; set; }

        /// <summary>
        /// 错误内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime addtime { get; set; }
    }
}
