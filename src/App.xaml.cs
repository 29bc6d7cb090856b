using System.Configuration;
using System.Windows;
using torberix.Tool;

namespace torberix
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Settings HOSTURL and appurl of App.config, where set, replace the built-in server addresses.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            string hostUrl = ConfigurationManager.AppSettings["HOSTURL"];
            if (!string.IsNullOrEmpty(hostUrl))
            {
                Login.HOSTURL = hostUrl;
            }
            string appUrl = ConfigurationManager.AppSettings["appurl"];
            if (!string.IsNullOrEmpty(appUrl))
            {
                PubData.appurl = appUrl;
            }
            base.OnStartup(e);
        }
    }
}
