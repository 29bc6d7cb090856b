using System.IO;
using System.Text;

namespace torberix.Tool
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// True when path is an existing file or folder.
        /// </summary>
        public static bool Exists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        /// <summary>
        /// Creates an empty file, and its folder, only where missing; an existing file keeps its content.
        /// </summary>
        public static void CreateFile(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (!File.Exists(path))
            {
                File.Create(path).Close();
            }
        }

        public static void CreateDir(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The first line of the file, or null when it is empty.
        /// </summary>
        public static string ReadLine(string path, Encoding encoding)
        {
            using (StreamReader reader = new StreamReader(path, encoding))
            {
                return reader.ReadLine();
            }
        }

        /// <summary>
        /// Replaces the file's content with line alone.
        /// </summary>
        public static void WriteLineReplace(string path, string line)
        {
            File.WriteAllLines(path, new[] { line });
        }

        public static string Read(string path, Encoding encoding)
        {
            return File.ReadAllText(path, encoding);
        }

        public static void Write(string path, string text, Encoding encoding)
        {
            File.WriteAllText(path, text, encoding);
        }

        public static byte[] ReadToByte(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public static void DeleteDir(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }
    }
}
