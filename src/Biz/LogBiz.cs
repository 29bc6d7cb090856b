/*
 * Records an error entry tagged with this machine's MAC address, passing it to
 * LogHelper.AddErrorLog.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using torberix.Model;
using torberix.Tool;

namespace torberix.Biz
{
    class LogBiz
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddLog(string username,string title,string message)
        {
            string deviceno = Common.GetMACAddress();
            ErrorLog log = new ErrorLog();
            log.username = username;
            log.device = deviceno;
            // The title argument is stored in the business field.
            log.business = title;
            log.content = message;
            LogHelper.AddErrorLog(log);
        }
    }
}
