using System.Net;
using System.Text;

namespace torberix.Tool
{
    /// <summary>
    /// HTTP calls to the service.
    /// </summary>
    public class NetHelper
    {
        /// <summary>
        /// GET of url; the body as UTF-8 text. A failed request throws.
        /// </summary>
        public static string GetHtmlContent(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
