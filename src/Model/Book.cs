/*
 * Plain data holder for one book entry: ids, name, grade, subject and edition links, download and
 * cover addresses, status fields and a type code.
 */
namespace torberix.Model
{
    class Book
    {
		public int bid { get; set; }
		public string bname { get; set; }
		public string free_flag { get; set; }
		public int bgrade_id { get; set; }
		public int bsubject_id { get; set; }
		public int bedition_id { get; set; }
		public string bdownload_url { get; set; }
		public int bdownload_status { get; set; }
		public string bcover_url { get; set; }
		public string badd_time { get; set; }
		public string user_status { get; set; }
		public string user_remark { get; set; }
		public int type { get; set; }

    }
}
