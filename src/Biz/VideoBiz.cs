/*
 * Lists the videos of one book from the product endpoint. The request is signed over the bookid
 * rather than a uid. Each returned Video gets its book_id set by parsing bookid as an integer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using torberix.Model;
using Newtonsoft.Json;
using torberix.Tool;

namespace torberix.Biz
{
    class VideoBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Video> GetList(string bookid)
        {
            List<Video> videoList = new List<Video>();
            string now = Common.GetNow();
            // The argument order matches BookBiz.GetList, with bookid in place of uid, and no uid
            // is sent.
            string passkey = Common.GenPkey("", bookid, now, Login.PERSONKEY);
            StringBuilder url = new StringBuilder();
            url.Append("product/?passkey=");
            url.Append(passkey);
            url.Append("&datetime=");
            url.Append(now);
            url.Append("&bookid=");
            url.Append(bookid);
            url.Append("&onlyebook=");
            string apiUrl = url.ToString();
            string strUrl = Login.HOSTURL + apiUrl;
            string content = NetHelper.GetHtmlContent(strUrl);
            VideoInfo simpleObject = (VideoInfo)JsonConvert.DeserializeObject(content, typeof(VideoInfo));
            for (int i = 0; i < simpleObject.productList.Count; i++)
            {
                // int.Parse runs only after the request has completed, so a non-numeric bookid
                // throws FormatException at this point.
                simpleObject.productList[i].book_id = int.Parse(bookid);
                videoList.Add(simpleObject.productList[i]);
            }
            return videoList;
        }
    }
}
