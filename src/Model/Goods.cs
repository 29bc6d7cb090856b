/*
 * Goods holds one item's fields as auto-properties with no logic or validation, so every value
 * stays at its default until set.
 */
namespace torberix.Model
{
    class Goods
    {
        public int gid { get; set; }
        public string gname { get; set; }
        public int gcan_sell { get; set; }
        /// <summary>
        /// A float, so a price such as 0.1 is stored only approximately.
        /// </summary>
        public float gsale_price { get; set; }
        public string gcover_url { get; set; }
        public string gdesc { get; set; }
        public string iap_goodsID { get; set; }
        public string iap_goodsID_phone { get; set; }
        public int position { get; set; }
        public int is_delete { get; set; }
    }
}
