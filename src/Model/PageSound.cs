using System;

namespace torberix.Model
{
    /// <summary>
    /// Maps one page to the audio span from StartPostion to EndPostion that plays with it.
    /// </summary>
    class PageSound
    {
        /// <summary>
        /// 页码
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// 开始
        /// </summary>
        public TimeSpan StartPostion { get; set; }


        /// <summary>
        /// 结束
        /// </summary>
        public TimeSpan EndPostion { get; set; }
    }
}
