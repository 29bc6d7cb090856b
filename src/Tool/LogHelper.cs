using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using torberix.Model;

namespace torberix.Tool
{
    /// <summary>
    /// Sends log records to the server as JSON.
    /// </summary>
    public class LogHelper
    {
        public static void AddErrorLog(ErrorLog log)
        {
            log.type = 8;
            log.addtime = DateTime.Now;
            Send(log);
        }

        public static void AddLoginLog(LoginLog log)
        {
            log.type = 7;
            log.addtime = DateTime.Now;
            Send(log);
        }

        /// <summary>
        /// A failed send is swallowed: error logs are written from inside catch blocks.
        /// </summary>
        static void Send(object log)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(Login.HOSTURL + "log/", JsonConvert.SerializeObject(log));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
