using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using torberix.Tool;
using Xunit;

namespace torberix.Tests
{
    public class DownloadTests
    {
        static byte[] BookZip()
        {
            var zip = new MemoryStream();
            using (var stream = new ZipOutputStream(zip))
            {
                foreach (var entry in new[] { "README.xml", "images/_1.jpg" })
                {
                    stream.PutNextEntry(new ZipEntry(entry));
                    byte[] data = Encoding.UTF8.GetBytes(new string('x', 3000) + entry);
                    stream.Write(data, 0, data.Length);
                }
            }
            return zip.ToArray();
        }

        [Fact]
        public void A_book_downloads_in_parts_and_unpacks_into_its_folder()
        {
            byte[] zip = BookZip();
            TestServer.Files["files/book1.zip"] = zip;
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string file = Path.Combine(dir, "book1.zip"), folder = Path.Combine(dir, "book1");

            var download = new MultiDownload(3, TestServer.BaseUrl + "files/book1.zip", file);
            download.Start();
            Assert.Equal(zip.Length, download.FileSize);
            for (int i = 0; i < 100 && !download.IsComplete; i++)
                Thread.Sleep(100);

            Assert.True(download.IsComplete);
            Assert.Equal(zip.Length, download.DownloadSize);
            Assert.Equal(zip, File.ReadAllBytes(file));
            CompressHelper.UnZip(file, folder, "", true);
            Assert.EndsWith("README.xml", File.ReadAllText(Path.Combine(folder, "README.xml")));
            Assert.EndsWith("images/_1.jpg", File.ReadAllText(Path.Combine(folder, "images", "_1.jpg")));
        }

        [Fact]
        public void A_file_with_no_extension_zips_under_its_own_name_and_unpacks_with_the_password()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(dir, "README"), "unit1");

            CompressHelper.ZipFile(dir + @"\README", dir);
            CompressHelper.UnZip(Path.Combine(dir, "README.zip"), Path.Combine(dir, "out"), "aaa");

            Assert.Equal("unit1", File.ReadAllText(Path.Combine(dir, "out", "README")));
        }

        [Fact]
        public void A_missing_book_makes_Start_throw()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var download = new MultiDownload(1, TestServer.BaseUrl + "files/none.zip", file);
            Assert.Throws<WebException>(() => download.Start());
        }
    }
}
