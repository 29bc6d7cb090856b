/*
 * Static helpers used across the app, with no shared state between them. GenPkey joins its
 * arguments in order and hashes the result through SecurityHelper.MD5Encrypt. GetLrcContent and
 * SetLrcContent are the decrypt and encrypt sides of an RNCryptor round trip, and both pass the
 * same fixed password literal. The visual-tree helpers walk WPF element trees through
 * VisualTreeHelper, upward to find an ancestor and depth-first downward to find descendants. The
 * remaining methods query WMI for hardware facts, format the local clock and read the executing
 * assembly's version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace torberix.Tool
{
    /// <summary>
    /// 常用公共方法
    /// </summary>
    public class Common
    {
        /// <summary>
        /// 根据url参数，生产加密后的key1
        /// </summary>
        /// <returns></returns>
        public static string GenPkey(params string[] urlParam)
        {
            // There is no separator between parts, so GenPkey("ab","c") and GenPkey("a","bc") both
            // hash "abc"; with no arguments param stays empty.
            string param = "";
            foreach (string str in urlParam)
            {
                param = param + str;
            }
            return SecurityHelper.MD5Encrypt(param);
        }

        /// <summary>
        /// 从 加密后的文件中读取到字符串
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetLrcContent(string path)
        {
            RNCryptor.DecryptorByte decryptor = new RNCryptor.DecryptorByte();
            // The whole file is read into memory before it is decrypted, and the password here
            // must match the one in SetLrcContent for that output to be readable.
            byte[] buf = FileHelper.ReadToByte(path);
            string plaintext = decryptor.Decrypt(buf, "aaa");
            return plaintext;
        }

        /// <summary>
        /// 读取LRC时，加密字符串到文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static List<byte> SetLrcContent(string path)
        {
            RNCryptor.EncryptorByte encryptor = new RNCryptor.EncryptorByte();
            // The input is read as UTF-8 text and the encrypted bytes are returned, not written,
            // so the caller must save them.
            string par = FileHelper.Read(path, Encoding.GetEncoding("utf-8"));
            var ciphertext = encryptor.Encrypt(par, "aaa");
            return ciphertext;
        }

        /// <summary>
        /// 通过可视化树获得指定子元素的父对象
        /// </summary>
        public static T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            // The walk starts at the parent, so obj itself is never returned even when it is a T;
            // the method returns null once it passes the root without a match.
            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T)
                    return (T)parent;
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// 通过可视化树获得所有子元素
        /// </summary>
        /// <param name="obj">父对象</param>
        /// <returns></returns>
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            // The walk is depth-first and pre-order: each matching child is added before its own
            // descendants, and recursion continues below a match, so nested T elements are all
            // collected.
            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }

        /// <summary>
        /// 通过可视化树获得指定子元素
        /// </summary>
        /// <param name="obj">父对象</param>
        /// <param name="name">子元素的名称</param>
        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;

            for (int i = 0; i <= System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                // A null or empty name matches the first T found. Otherwise a child is searched
                // recursively whenever it is not a match, so the first hit in depth-first order is
                // returned.
                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }
                else
                {
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }


        /// <summary>
        /// 获取cpu核心数
        /// </summary>
        /// <returns></returns>
        public static int GetCpuCount()
        {
            int core = 0;
            using (var searcher = new System.Management.ManagementObjectSearcher("select * from Win32_Processor"))
            using (var cpus = searcher.Get())
            {
                foreach (var cpu in cpus)
                {
                    // Cores are summed over every Win32_Processor instance, so two 4-core sockets
                    // give 8; NumberOfCores counts physical cores, not logical processors.
                    core += int.Parse(cpu["NumberOfCores"].ToString());
                }
            }
            return core;
        }

        /// <summary>
        /// 获取mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            try
            {
                //获取网卡硬件地址 
                string mac = "";

                System.Management.ManagementClass mc;
                mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    // Only the first adapter with IP enabled is used, and if none qualifies the
                    // empty string is returned; any WMI failure is logged and returns the fallback
                    // literal instead.
                    if (( bool )mo[ "IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return mac;
            }
            catch (Exception ex)
            {
                Biz.LogBiz.AddLog("", "Common.GetMACAddress", ex.Message.ToString());
                return "unknow";
            }
        }
        /// <summary>
        /// 获取当前时间
        /// </summary>
        /// <returns></returns>
        public static string GetNow()
        {
            // Local time in 24-hour form with seconds, the same pattern VideoDetail uses to format
            // the server time.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 获取版本
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            // Reads the version of the assembly that contains this code, in four-part
            // major.minor.build.revision form.
            var versionFlag =  System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return versionFlag.ToString();
        }

    }


}
