// Replacement for the RNCryptor library, which no registry here serves: the members that src/
// calls, doing the real work of the RNCryptor v3 data format (password-based) that the book files
// and jx.ini are stored in:
// version 3 | options 1 | encryption salt (8) | HMAC salt (8) | IV (16) | AES-256-CBC/PKCS7 data | HMAC-SHA256 (32)
// Each key is PBKDF2 (HMAC-SHA1, 10,000 rounds, 32 bytes) of the password and its salt; text is UTF-8.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RNCryptor
{
    internal static class Format
    {
        const byte Version = 3, Options = 1;
        const int SaltLength = 8, IvLength = 16, HmacLength = 32, HeaderLength = 2 + SaltLength * 2 + IvLength;

        static byte[] Key(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000))
                return pbkdf2.GetBytes(32);
        }

        static byte[] Random(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return bytes;
        }

        public static byte[] Encrypt(string text, string password)
        {
            byte[] encryptionSalt = Random(SaltLength), hmacSalt = Random(SaltLength), iv = Random(IvLength);
            var message = new MemoryStream();
            message.WriteByte(Version);
            message.WriteByte(Options);
            message.Write(encryptionSalt, 0, SaltLength);
            message.Write(hmacSalt, 0, SaltLength);
            message.Write(iv, 0, IvLength);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key(password, encryptionSalt), iv))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                message.Write(cipher, 0, cipher.Length);
            }
            using (var hmac = new HMACSHA256(Key(password, hmacSalt)))
            {
                byte[] mac = hmac.ComputeHash(message.ToArray());
                message.Write(mac, 0, HmacLength);
            }
            return message.ToArray();
        }

        public static string Decrypt(byte[] data, string password)
        {
            if (data.Length < HeaderLength + HmacLength || data[0] != Version || data[1] != Options)
                throw new CryptographicException("Not RNCryptor v3 password data.");
            byte[] encryptionSalt = data.Skip(2).Take(SaltLength).ToArray();
            byte[] hmacSalt = data.Skip(2 + SaltLength).Take(SaltLength).ToArray();
            byte[] iv = data.Skip(2 + SaltLength * 2).Take(IvLength).ToArray();
            int macAt = data.Length - HmacLength;
            using (var hmac = new HMACSHA256(Key(password, hmacSalt)))
            {
                byte[] mac = hmac.ComputeHash(data, 0, macAt);
                int diff = 0;
                for (int i = 0; i < HmacLength; i++)
                    diff |= mac[i] ^ data[macAt + i];
                if (diff != 0)
                    throw new CryptographicException("Wrong password or damaged data.");
            }
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(Key(password, encryptionSalt), iv))
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, HeaderLength, macAt - HeaderLength));
        }
    }

    public class Encryptor
    {
        public string Encrypt(string text, string password)
        {
            return Convert.ToBase64String(Format.Encrypt(text, password));
        }
    }

    public class Decryptor
    {
        public string Decrypt(string base64, string password)
        {
            return Format.Decrypt(Convert.FromBase64String(base64), password);
        }
    }

    public class EncryptorByte
    {
        public List<byte> Encrypt(string text, string password)
        {
            return Format.Encrypt(text, password).ToList();
        }
    }

    public class DecryptorByte
    {
        public string Decrypt(byte[] data, string password)
        {
            return Format.Decrypt(data, password);
        }
    }
}
