/*
 * Video holds book, chapter and section ids and names plus a video_url, VideoInfo wraps a list of
 * Video with code, msg and sid, and VideoChapter groups Video entries under a name.
 */
using System.Collections.Generic;

namespace torberix.Model
{
    class Video
    {
        public int id { get; set; }
        public int book_id { get; set; }
        public int chapter_id { get; set; }
        public string chapter_name { get; set; }
        public int section_id { get; set; }
        public string section_name { get; set; }
        public string video_url { get; set; }
        public string name { get; set; }
    }

    class VideoInfo
    {
        public string code { get; set; }
        public string msg { get; set; }

        public string sid { get; set; }
        /// <summary>
        /// Nothing here creates this list, so it stays null until assigned.
        /// </summary>
        public List<Video> productList { get; set; }
    }

    class VideoChapter
    {
        public string name { get; set; }
        /// <summary>
        /// Also null until assigned, since no constructor creates it.
        /// </summary>
        public List<Video> childern { get; set; }
    }
}
