/*
 * Compresses a single file or a whole directory tree with SharpZipLib, and extracts archives into
 * a folder. ZipFile streams one file into a one-entry archive in fixed-size blocks. ZipDirectory
 * opens the archive and hands its ZipOutputStream to ZipStep, which recurses through subfolders
 * and writes each file as an entry whose name carries its relative path. Both writers apply the
 * same fixed password when IsEncrypt is true, and UnZip takes the password as a parameter, so
 * callers must supply the matching one. Paths are joined with backslashes throughout, so
 * Windows-style paths are assumed.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;

namespace torberix.Tool
{
    /// <summary>
    /// 文件压缩解压工具，基于ICSharpCode.SharpZipLib.dll实现
    /// </summary>
    public class CompressHelper
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="FileToZip">要压缩的文件全名</param>
        /// <param name="ZipedPath">压缩后的文件指定存放路径</param>
        /// <param name="CompressionLevel">压缩等级</param>
        /// <param name="BlockSize">每次写入大小</param>
        public static void ZipFile(string FileToZip, string ZipedPath, string ZipedFileName = "", int CompressionLevel = 5, int BlockSize = 2048, bool IsEncrypt = true)
        {
            //如果文件没有找到，则报错
            if (!File.Exists(FileToZip))
            {
                throw new System.IO.FileNotFoundException("指定要压缩的文件: " + FileToZip + " 不存在!");
            }

            // Without a given name the zip is named after the source file without its extension.
            string ZipFile = string.IsNullOrEmpty(ZipedFileName) ? ZipedPath + @"\" + Path.GetFileNameWithoutExtension(new FileInfo(FileToZip).Name) + ".zip" : ZipedPath + @"\" + ZipedFileName + ".zip";
            using (FileStream ZipFileStream = File.Create(ZipFile))
            {
                using (ZipOutputStream ZipStream = new ZipOutputStream(ZipFileStream))
                {
                    using (FileStream ZipFile1 = new FileStream(FileToZip, FileMode.Open, FileAccess.Read))
                    {
                        // The entry name is the text after the last backslash, so the archive
                        // holds the file at its root with no folder path.
                        string fileName = FileToZip.Substring(FileToZip.LastIndexOf(@"\") + 1);
                        ZipEntry ZipEntry = new ZipEntry(fileName);
                        if (IsEncrypt)
                        {
                            // The password is set before PutNextEntry so that the entry is written
                            // encrypted.
                            ZipStream.Password = "aaa";
                        }
                        ZipStream.PutNextEntry(ZipEntry);
                        // Levels run from 0, which stores without compression, to 9.
                        ZipStream.SetLevel(CompressionLevel);
                        byte[] buffer = new byte[BlockSize];
                        int sizeRead = 0;
                        try
                        {
                            // The do-while ends with one Write of zero bytes after end of file,
                            // which adds nothing. With BlockSize 2048, a 5000-byte file takes
                            // reads of 2048, 2048, 904 and then 0.
                            do
                            {
                                sizeRead = ZipFile1.Read(buffer, 0, buffer.Length);
                                ZipStream.Write(buffer, 0, sizeRead);
                            }
                            while (sizeRead > 0);
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                        ZipFile1.Close();
                    }
                    // Finish writes the central directory that readers use to locate entries.
                    ZipStream.Finish();
                    ZipStream.Close();
                }
                ZipFileStream.Close();
            }
        }
 
        /// <summary>
        /// 压缩文件夹
        /// </summary>
        /// <param name="DirectoryToZip">要压缩的文件夹全名</param>
        /// <param name="ZipedPath">压缩文件保存路径</param>
        /// <param name="ZipedFileName">压缩后文件的名称如(xyq.zip)</param>
        public static void ZipDirectory(string DirectoryToZip, string ZipedPath, string ZipedFileName = "", bool IsEncrypt = true)
        {
            if (!Directory.Exists(DirectoryToZip))
            {
                throw new System.IO.FileNotFoundException("指定要压缩的文件夹: " + DirectoryToZip + " 不存在!");
            }

            // The default archive name is the directory's own name, so C:\data\logs becomes
            // logs.zip under ZipedPath.
            string ZipFile = string.IsNullOrEmpty(ZipedFileName) ? ZipedPath + @"\" + new System.IO.DirectoryInfo(DirectoryToZip).Name + ".zip" : ZipedPath + @"\" + ZipedFileName + ".zip";
            using (FileStream ZipFileStream = File.Create(ZipFile))
            {
                using (ZipOutputStream ZipStream = new ZipOutputStream(ZipFileStream))
                {
                    if (IsEncrypt)
                    {
                        ZipStream.Password = "aaa";
                    }
                    // An empty parentPath puts the directory's contents at the archive root rather
                    // than inside a folder named after it; disposing the stream at the end of the
                    // using block completes the archive.
                    ZipStep(DirectoryToZip, ZipStream, "");
                }
            }
        }

        /// <summary>
        /// 压缩文件夹方法，内调方法
        /// </summary>
        /// <param name="strDirectory"></param>
        /// <param name="ZipStream"></param>
        /// <param name="parentPath"></param>
        private static void ZipStep(string strDirectory,ZipOutputStream ZipStream, string parentPath)
        {
            // Adds a trailing separator if it is missing; the entries listed below come back as
            // full paths, and each name is taken after its last backslash.
            if (strDirectory[strDirectory.Length - 1] != Path.DirectorySeparatorChar)
            {
                strDirectory += Path.DirectorySeparatorChar;
            }
            Crc32 crc = new Crc32();
            string[] filenames = Directory.GetFileSystemEntries(strDirectory);
            foreach (string file in filenames)
            {
                // Subfolders recurse with parentPath extended by the folder name and a backslash,
                // e.g. "" becomes "img\" and then "img\icons\", which prefixes every entry below.
                // An empty subfolder adds no entry.
                if (Directory.Exists(file))
                {
                    string pPath = parentPath;
                    pPath += file.Substring(file.LastIndexOf(@"\") + 1);
                    pPath += @"\";
                    ZipStep(file, ZipStream, pPath);
                }
                else
                {
                    using (FileStream fileStream = File.OpenRead(file))
                    {
                        // The whole file is buffered so that its size and CRC can be set on the
                        // entry before PutNextEntry writes the header.
                        byte[] buffer = new byte[fileStream.Length];
                        fileStream.Read(buffer, 0, buffer.Length);
                        string fileName = parentPath + file.Substring(file.LastIndexOf(@"\") + 1);
                        ZipEntry entry = new ZipEntry(fileName);
                        // Entries are stamped with the time of zipping, not the file's own
                        // modification time.
                        entry.DateTime = DateTime.Now;
                        entry.Size = fileStream.Length;
                        fileStream.Close();
                        crc.Reset();
                        crc.Update(buffer);
                        entry.Crc = crc.Value;
                        ZipStream.PutNextEntry(entry);
                        ZipStream.Write(buffer, 0, buffer.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="ZipFile">待解压的文件</param>
        /// <param name="TargetDirectory">指定解压目标目录</param>
        /// <param name="OverWrite">是否覆盖已存在的文件</param>
        public static void UnZip(string ZipFile, string TargetDirectory, string Password, bool OverWrite = true)
        {

            // The target folder is created up front so extraction has a root to write into.
            if (!Directory.Exists(TargetDirectory))
            {
                //指定解压要放在的目录
                Directory.CreateDirectory(TargetDirectory);
            }
            // The trailing backslash carries into TargetRoot, so a sibling such as C:\out2 fails
            // the StartsWith check made against C:\out\.
            if (!TargetDirectory.EndsWith("\\"))
            {
                TargetDirectory = TargetDirectory + "\\";
            }
            string TargetRoot = Path.GetFullPath(TargetDirectory);
            using (ZipInputStream ZipFileStream = new ZipInputStream(File.OpenRead(ZipFile)))
            {
                // The password is set before the first GetNextEntry so encrypted entries are
                // decrypted as they are read.
                ZipFileStream.Password = Password;
                ZipEntry Entry;
                while ((Entry = ZipFileStream.GetNextEntry()) != null)
                {
                    string DirectoryName = "";
                    string PathToZip = "";
                    PathToZip = Entry.Name;
                    // An entry "a\b.txt" gives DirectoryName "a\" and FileName "b.txt". A folder
                    // entry ending in a slash gives an empty FileName, so only its directory is
                    // created below.
                    if (PathToZip != "")
                        DirectoryName = Path.GetDirectoryName(PathToZip) + "\\";
                    string FileName = Path.GetFileName(PathToZip);

                    // Entries whose resolved path falls outside TargetRoot, such as ..\x.txt, are
                    // skipped without error.
                    string EntryPath = Path.GetFullPath(TargetDirectory + DirectoryName + FileName);
                    if (!EntryPath.StartsWith(TargetRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    Directory.CreateDirectory(TargetDirectory + DirectoryName);
                    if (FileName != "")
                    {
                        // Writes when the file is absent, or when it exists and OverWrite is true;
                        // an existing file with OverWrite false is left as it is.
                        if ((File.Exists(TargetDirectory + DirectoryName + FileName) && OverWrite) | (!File.Exists(TargetDirectory + DirectoryName + FileName)))
                        {
                            using (FileStream FStream = File.Create(TargetDirectory + DirectoryName + FileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                // Read returns 0 at the end of the current entry, not the end of
                                // the archive, so each loop copies exactly one entry.
                                while (true)
                                {
                                    size = ZipFileStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                        FStream.Write(data, 0, size);
                                    else
                                        break;
                                }
                                FStream.Close();
                            }
                        }
                    }
                }
                ZipFileStream.Close();
            }
        }

    }
}
