/*
 * Retrieves the current notices from the notice endpoint. The passkey is built only from the
 * timestamp and Login.PERSONKEY, so no user id is sent. The response is deserialized into a
 * NoticeInfo, and its notices are copied into a new list.
 */
using torberix.Model;
using torberix.Tool;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace torberix.Biz
{
    class NoticeBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Notice> GetList()
        {
            List<Notice> noticeList = new List<Notice>();
                string now = Common.GetNow();
                // Uses the two-argument GenPkey overload, with now passed before the key.
                string passkey = Common.GenPkey(now, Login.PERSONKEY);
                StringBuilder url = new StringBuilder();
                url.Append("notice/?passkey=");
                url.Append(passkey);
                url.Append("&datetime=");
                url.Append(now);

                string apiUrl = url.ToString();
                string strUrl = Login.HOSTURL + apiUrl;
                string content = NetHelper.GetHtmlContent(strUrl);
                NoticeInfo simpleObject = (NoticeInfo)JsonConvert.DeserializeObject(content, typeof(NoticeInfo));
                // Copies the notices one by one, keeping their order, into a list separate from
                // the deserialized object.
                for (int i = 0; i < simpleObject.noticeList.Count; i++)
                {
                    noticeList.Add(simpleObject.noticeList[i]);
                }
                return noticeList;
        }
    }
}
