namespace torberix.Model
{
    /// <summary>
    /// A single notice, where typid 1 marks a fault notice and 2 a regular one.
    /// </summary>
    class Notice
    {

        /// <summary>
        /// 消息类型 1故障公告 2常规公告
        /// </summary>
        public int typid { get; set; }


        /// <summary>
        /// 公告内容
        /// </summary>
        public string notice { get; set; }
    }
}
