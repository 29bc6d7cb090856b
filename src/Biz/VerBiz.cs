/*
 * Asks the appver endpoint for version information and returns the first entry. When the list is
 * empty, it returns a freshly constructed ApiVer instead.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using torberix.Model;
using torberix.Tool;
using Newtonsoft.Json;

namespace torberix.Biz
{
    class VerBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ApiVer GetNewVer()
        {
            ApiVer apiVer = new ApiVer();
            string now = Common.GetNow();
            // Uses the four-argument GenPkey overload, with an empty string first and null last.
            string passkey = Common.GenPkey("", now, Login.PERSONKEY, null);
            StringBuilder url = new StringBuilder();
            url.Append("appver/?passkey=");
            url.Append(passkey);
            url.Append("&datetime=");
            url.Append(now);

            string apiUrl = url.ToString();
            string strUrl = Login.HOSTURL + apiUrl;
            string content = NetHelper.GetHtmlContent(strUrl);
            ApiVerInfo simpleObject = (ApiVerInfo)JsonConvert.DeserializeObject(content, typeof(ApiVerInfo));
            // An empty verinfo list leaves the default ApiVer, so the caller gets an object rather
            // than null.
            if (simpleObject.verinfo.Count > 0)
            {
                apiVer = simpleObject.verinfo[0];
            }
            return apiVer;
        }
    }
}
