/*
 * Fetches book products from the remote API and prepares them for display. Each method builds a
 * relative query string and signs it with a passkey from Common.GenPkey. The timestamp used for
 * the passkey is also sent as datetime. The query is prefixed with Login.HOSTURL, the response
 * text is fetched through NetHelper.GetHtmlContent, and Json.NET turns it into a BookInfo. GetList
 * filters the books by type and sets a download status, checking for a local folder when the type
 * is 1; GetDetail returns only the first book. Both store "bid|bdownload_url" in user_remark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using torberix.Model;
using torberix.Tool;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace torberix.Biz
{
    class BookBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<torberix.Model.Book> GetList(string uid)
        {
            List<Book> bookList = new List<Book>();
            string now = Common.GetNow();
            // The passkey covers an empty first argument, the uid and the same now value sent as
            // datetime, so both must come from this one GetNow call.
            string passkey = Common.GenPkey("", uid, now, Login.PERSONKEY);
            StringBuilder url = new StringBuilder();
            url.Append("product/?passkey=");
            url.Append(passkey);
            url.Append("&datetime=");
            url.Append(now);
            url.Append("&uid=");
            url.Append(uid);
            // onlyebook is sent with an empty value.
            url.Append("&onlyebook=");
            string apiUrl = url.ToString();
            string strUrl = Login.HOSTURL + apiUrl;
            string content = NetHelper.GetHtmlContent(strUrl);
            BookInfo simpleObject = (BookInfo)JsonConvert.DeserializeObject(content,typeof(BookInfo));

            // Only books of type 1 or 2 reach the result; books of any other type are dropped, and
            // an empty bookList yields an empty list.
            for (int i = 0; i < simpleObject.bookList.Count; i++)
            {
                if (simpleObject.bookList[i].type == 1)
                {
                    // The folder name is the last path segment of the download URL up to its first
                    // dot: ".../x/abc.mp3" gives "abc", checked as CurrentDirectory\Mp3\abc, and
                    // "a.b.mp3" gives just "a".
                    string[] oldUrlArray = simpleObject.bookList[i].bdownload_url.Split('/');
                    string strFolder = System.Environment.CurrentDirectory + @"\Mp3\" + oldUrlArray[oldUrlArray.Length - 1].Split('.')[0];
                    if (FileHelper.Exists(strFolder))
                    {
                        // "已下载" marks an existing folder; otherwise the status is "待下载".
                        simpleObject.bookList[i].user_status = "已下载";
                    }
                    else
                    {
                        simpleObject.bookList[i].user_status = "待下载";
                    }
                    // The book id and download URL are packed into one string, separated by "|".
                    simpleObject.bookList[i].user_remark = simpleObject.bookList[i].bid + "|" + simpleObject.bookList[i].bdownload_url;
                    bookList.Add(simpleObject.bookList[i]);
                }
                if (simpleObject.bookList[i].type == 2)
                {
                    // Type 2 books with bsubject_id 5 are skipped, and the others are always
                    // marked "待下载" without a folder check.
                    if (simpleObject.bookList[i].bsubject_id != 5)
                    {
                       simpleObject.bookList[i].user_status = "待下载";
                        simpleObject.bookList[i].user_remark = simpleObject.bookList[i].bid + "|" + simpleObject.bookList[i].bdownload_url;
                        bookList.Add(simpleObject.bookList[i]);
                    }
                }
            }
            return bookList;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public Book GetDetail(string bookid,string uid)
        {
            string now = Common.GetNow();
            string passkey = Common.GenPkey(bookid, uid, now, Login.PERSONKEY);
            StringBuilder url = new StringBuilder();
            url.Append("product/?passkey=");
            url.Append(passkey);
            url.Append("&datetime=");
            url.Append(now);
            url.Append("&uid=");
            url.Append(uid);
            url.Append("&bookid=");
            url.Append(bookid);
            string apiUrl = url.ToString();
            string strUrl = Login.HOSTURL + apiUrl;
            string content = NetHelper.GetHtmlContent(strUrl);
            BookInfo simpleObject = (BookInfo)JsonConvert.DeserializeObject(content, typeof(BookInfo));
            // A null or empty list returns a new Book with default fields rather than null.
            if (simpleObject.bookList != null && simpleObject.bookList.Count > 0)
            {
                for (int i = 0; i < simpleObject.bookList.Count; i++)
                {
                    // Every returned book is marked, but only the first one is handed back.
                    simpleObject.bookList[i].user_status = "待下载";
                    simpleObject.bookList[i].user_remark = simpleObject.bookList[i].bid + "|" + simpleObject.bookList[i].bdownload_url;
                }
                return simpleObject.bookList[0];
            }
            else
            {
                return new Book();
            }
        }
    }
}
