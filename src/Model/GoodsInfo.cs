namespace torberix.Model
{
    /// <summary>
    /// Server reply carrying purchase and book details; only read goodsDetail and bookDetail when
    /// code equals res_ok.
    /// </summary>
    class GoodsInfo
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
        /// 是否有故障 1为通知内有故障
        /// </summary>
        public int isbug { get; set; }


        /// <summary>
        /// 会员详细
        /// </summary>
        public Goods goodsDetail { get; set; }

        /// <summary>
        /// 书详细
        /// </summary>
        public Book bookDetail { get; set; }
    }
}
