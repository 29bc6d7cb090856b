/*
 * Login window. On construction it compares the version reported by the server with the local one.
 * When they differ, it opens the configuration download and closes itself if the server marks the
 * update as required. On load it reads an encrypted first line from a file in the temp folder,
 * decrypts it with RNCryptor's Decryptor, and fills in the name and password fields when the
 * result has exactly two '#'-separated parts. The login button calls UserBiz.Login; on success it
 * records a login log with the MAC address and opens MainWindow with the returned user id.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using torberix.Biz;
using System.Diagnostics;
using System.IO;
using torberix.Tool;
using RNCryptor;

namespace torberix
{
    /// <summary>
    /// Login.xaml 的交互逻辑
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// Ends with 'act=' so that an action name can be appended straight onto it.
        /// </summary>
        public static string HOSTURL = "http://203.0.113.10/api.php?act=";
        public static string PERSONKEY = "YOUR_PERSON_KEY";
        /// <summary>
        /// Credential file that Window_Loaded reads; it is created empty when absent, so reading
        /// never starts on a missing file.
        /// </summary>
        public static string LogFile = System.IO.Path.GetTempPath()+"jx.ini";

        public Login()
        {
            InitializeComponent();
            CheckVer();
        }

        private void CheckVer()
        {
            torberix.Model.ApiVer apiver = new VerBiz().GetNewVer();
            string ver = Common.GetVersion();
            // Any mismatch triggers the prompt, not just a newer server version, because this is a
            // plain string inequality.
            if (apiver.ver != ver)
            {
                MessageBox.Show("更新配置文件下载地址");
                try
                {
                    System.Diagnostics.Process.Start("http://www.portal.example/app/setting.zip");
                }
                catch (Exception ex)
                {
                    LogBiz.AddLog("", "更新配置文件", ex.Message.ToString());
                    MessageBox.Show("更新配置文件：" + ex.Message.ToString());
                }
                // An isupdate value of 1 marks the update as mandatory, so the login window closes
                // instead of letting the user sign in; any other value lets login continue.
                if (apiver.isupdate == 1)
                {
                    this.Close();
                    return;
                }
            }
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
           
            string name = txtName.Text;
            string pwd =this.txtPwd.Password;
            try
            {
                string mac = Common.GetMACAddress();

                UserBiz userBiz = new UserBiz();
                string str = "";
                // The ref string carries both outcomes: on success it holds the user id passed to
                // MainWindow, and on failure it holds the message shown to the user.
                bool bl = userBiz.Login(name, pwd,ref str);
                if (bl)
                {
                    torberix.Model.LoginLog ll = new torberix.Model.LoginLog();
                    ll.username = name;
                    ll.device = mac;
                    LogHelper.AddLoginLog(ll);

                    string UID = str;
                    MainWindow mc = new MainWindow(UID);
                    mc.Show();
                    this.Close();

                  
                }
                else
                {
                    MessageBox.Show("登录：" + str);
                }
            }
            catch (Exception ex)
            {
                // The user name is appended after '||' so the log entry shows which account
                // failed.
                LogBiz.AddLog("", "登录", ex.Message.ToString() + "||" + name);
               MessageBox.Show("登录：" + ex.Message.ToString());
            }
        }

        private void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.portal.example/app/setting.zip");
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "更新配置文件", ex.Message.ToString());
                MessageBox.Show("更新配置文件：" + ex.Message.ToString());
            }
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
             
            try
            {
                if (!FileHelper.Exists(LogFile)) {
                    FileHelper.CreateFile(LogFile);
                }
                string encodeStr = FileHelper.ReadLine(LogFile, Encoding.GetEncoding("gb2312"));
                // When ReadLine returns null, the fields stay empty and decryption is skipped.
                if(encodeStr!=null){
                    Decryptor decryptor = new Decryptor();
                    string decryptStr = decryptor.Decrypt(encodeStr, "NationalCollegeEntranceExam.net");
                    // The stored form is name#password. Any other part count leaves the fields
                    // blank; for example, a password containing '#' splits into three parts.
                    string[] ArrUserKey=decryptStr.Split('#');
                    if (ArrUserKey.Length == 2) {
                        txtName.Text = ArrUserKey[0];
                        txtPwd.Password = ArrUserKey[1];
                    }
                }
            }
            catch (Exception ex) {
                // A failed read or decrypt is logged and reported, but the window still opens so
                // the user can type credentials.
                LogBiz.AddLog("", "读取本地密钥", ex.Message.ToString());
                MessageBox.Show("登录：" + ex.Message.ToString());
            }
           
        }
    }
}
