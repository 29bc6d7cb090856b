/*
 * Settable data for one book entry: id, text, key, Lrc, Mp3 address, page range and record lists.
 */
using System;
using System.Collections.Generic;

namespace torberix.Model
{
    class BookMulu
    {
        public int id { get; set; }
        public string text { get; set; }

        public string Lrc { get; set; }

        public string Key { get; set; }

        public Uri  Mp3 { get; set; }
        public int StartPage { get; set; }
        public int EndPage { get; set; }

        public List<SoundInfo> Sound { get; set; }

        public List<BlockInfo> Block { get; set; }

        /// <summary>
        /// Each PageSound ties one page to start and end positions held as TimeSpans.
        /// </summary>
        public List<PageSound> PageSound { get; set; }

    }
}
