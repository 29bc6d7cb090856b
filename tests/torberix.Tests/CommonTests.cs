using System.IO;
using System.Security.Cryptography;
using torberix.Tool;
using Xunit;

namespace torberix.Tests
{
    public class CommonTests
    {
        [Fact]
        public void GenPkey_signs_the_parts_joined_and_skips_a_null_part()
        {
            // MD5("abc"): the parts are joined as VerBiz passes them, null as nothing.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Common.GenPkey("a", "b", null, "c"));
        }

        [Fact]
        public void Book_text_written_by_SetLrcContent_reads_back_and_damaged_bytes_throw()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string lrc = Path.Combine(dir, "unit1.txt"), encrypted = Path.Combine(dir, "unit1.lrc");
            File.WriteAllText(lrc, "扉页:00:01.50＠Hello＠你好");

            byte[] bytes = Common.SetLrcContent(lrc).ToArray();
            File.WriteAllBytes(encrypted, bytes);
            Assert.Equal("扉页:00:01.50＠Hello＠你好", Common.GetLrcContent(encrypted));

            bytes[bytes.Length / 2] ^= 1;
            File.WriteAllBytes(encrypted, bytes);
            Assert.ThrowsAny<CryptographicException>(() => Common.GetLrcContent(encrypted));
        }
    }
}
