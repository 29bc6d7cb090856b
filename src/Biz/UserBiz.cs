/*
 * Handles login and user lookup against the account endpoint. Login sends the escaped username and
 * password plus the MAC address as deviceno. On code "0000" it returns the uid in msg and encrypts
 * "username#password" with the RNCryptor Encryptor under a fixed password. The result is then
 * written to Login.LogFile. Any exception is logged through LogBiz and reported with a fixed
 * message. GetUserInfo deserializes the response straight into a User.
 */
using RNCryptor;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using torberix.Model;
using Newtonsoft.Json;
using torberix.Tool;

namespace torberix.Biz
{
    class UserBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Login(string username, string password, ref string msg)
        {
            string strUrl = "";
            string Url = "";
            string content = "";
            try
            {
                string now = Common.GetNow();
                // The passkey is computed over the raw username and password, while the URL
                // carries escaped forms; "a b" is signed as-is but sent as "a%20b".
                string passkey = Common.GenPkey(username, password, now, torberix.Login.PERSONKEY);
                StringBuilder url = new StringBuilder();
                url.Append("account/?passkey=");
                url.Append(passkey);
                url.Append("&datetime=");
                url.Append(now);
                url.Append("&username=");
                url.Append(Uri.EscapeDataString(username));
                url.Append("&password=");
                url.Append(Uri.EscapeDataString(password));
                url.Append("&deviceno=");
                url.Append(Common.GetMACAddress());
                Url = url.ToString();

                strUrl = torberix.Login.HOSTURL + Url;
                content = NetHelper.GetHtmlContent(strUrl);
                UserLoginInfo simpleObject = (UserLoginInfo)JsonConvert.DeserializeObject(content, typeof(UserLoginInfo));
                // "0000" is the only code treated as success.
                if (simpleObject.code == "0000")
                {
                    msg = simpleObject.uid.ToString();
                    var enc = new Encryptor();
                    // Username and password are joined with "#" before encryption.
                    string date = enc.Encrypt(username + "#" + password, "NationalCollegeEntranceExam.net");
                    FileHelper.WriteLineReplace(torberix.Login.LogFile, date);
                    return true;
                }
                else
                {
                    msg = simpleObject.msg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, under the given username, and the caller
                // never sees the exception itself.
                LogBiz.AddLog(username, "登陆接口错误，Url：", ex.Message.ToString());
                msg = "登陆错误，请联系管理员";
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public User GetUserInfo(string uid)
        {
            string now = Common.GetNow();
            // Uses the three-argument GenPkey overload with uid first.
            string passkey = Common.GenPkey(uid, now, torberix.Login.PERSONKEY);
            StringBuilder url = new StringBuilder();
            url.Append("account/?passkey=");
            url.Append(passkey);
            url.Append("&datetime=");
            url.Append(now);
            url.Append("&uid=");
            url.Append(uid);

            string apiUrl = url.ToString();
            string strUrl = torberix.Login.HOSTURL + apiUrl;
            string content = NetHelper.GetHtmlContent(strUrl);
            // No response code is checked; whatever fields the JSON maps onto User are returned.
            User simpleObject = (User)JsonConvert.DeserializeObject(content, typeof(User));
            return simpleObject;
        }
    }
}
