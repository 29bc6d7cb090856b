/*
 * Plain state for one book: a directory name, current and bounding page numbers, and entries with
 * one selected.
 */
using System.Collections.Generic;

namespace torberix.Model
{
    class BookContent
    {
        public string DirName { get; set; }
        public int CurPage { get; set; }
        public int MinPage { get; set; }
        public int MaxPage { get; set; }
        public List<BookMulu> Mulu { get; set; }
        public BookMulu CurMulu { get; set; }
    }
}
