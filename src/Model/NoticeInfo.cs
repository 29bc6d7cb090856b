using System.Collections.Generic;

namespace torberix.Model
{
    /// <summary>
    /// Server reply listing notices; sid identifies the notice version, and noticeList is
    /// meaningful only when code is res_ok.
    /// </summary>
    class NoticeInfo
    {
        /// <summary>
        /// 返回码 res_ok 表示成功
        /// </summary>
        public string code { get; set; }


        /// <summary>
        /// 返回消息
        /// </summary>
        public string msg { get; set; }


        /// <summary>
        /// 公告版本
        /// </summary>
        public string sid { get; set; }


        /// <summary>
        /// 公告列表
        /// </summary>
        public List<Notice> noticeList { get; set; }
    }
}
