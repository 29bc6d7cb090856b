/*
 * Plain property bags: BookInfo holds code, msg and sid strings with a list of Book, and Edition
 * pairs eid with ename.
 */
using System.Collections.Generic;

namespace torberix.Model
{
    class BookInfo
    {
        public string code { get; set; }
        public string msg { get; set; }

        public string sid { get; set; }
        public List<Book> bookList { get; set; }

    }

    class Edition
    {
        public int eid { get; set; }
        public string ename { get; set; }
    }
}
