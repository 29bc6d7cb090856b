using System;

namespace torberix.Model
{
    /// <summary>
    /// One timed audio segment; StartPostion and EndPostion bound the span played for this English
    /// line and its Chinese text.
    /// </summary>
    class SoundInfo
    {
        /// <summary>
        /// 声音 ID
        /// </summary>
        public Int32 id { get; set; }

        /// <summary>
        /// 开始位置
        /// </summary>
        public TimeSpan StartPostion { get; set; }

        /// <summary>
        /// 结束位置
        /// </summary>
        public TimeSpan EndPostion { get; set; }

        /// <summary>
        /// 英语
        /// </summary>
        public string English { get; set; }

        /// <summary>
        /// 中文
        /// </summary>
        public string Chinese { get; set; }
    }
}
