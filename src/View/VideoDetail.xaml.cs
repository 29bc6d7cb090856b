/*
 * Window that shows one book's videos grouped into chapters and opens a player for the one
 * clicked. The constructor loads the book and its video list through BookBiz and VideoBiz, groups
 * videos by chapter name into VideoChapter objects and binds them to the list control. Clicking a
 * tagged TextBlock passes its Tag through GetVideoUrl, which for five-segment paths builds a
 * signed play address from the server's time and an MD5 key, and then opens Play with it.
 * GetVideoUrl2 builds the same address and also starts a background multi-part download into a
 * local folder, using IsDown as its in-progress flag.
 */
using torberix.Biz;
using torberix.Model;
using torberix.Tool;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace torberix.View
{
    /// <summary>
    /// VideoDetail.xaml 的交互逻辑
    /// </summary>
    public partial class VideoDetail : Window
    {
        /// <summary>
        /// Set to 1 by the watcher thread in GetVideoUrl2 while its download runs and back to 0 on
        /// completion; a new download starts only while it is 0.
        /// </summary>
        private int IsDown = 0;

        /// <summary>
        /// Starts at 1, and GetList sets it to 0 when the returned book has no name, in which case
        /// nothing else is loaded.
        /// </summary>
        public int IsBuy = 1;

        public VideoDetail(string bookId,string uid)
        {
            InitializeComponent();
           
            GetList(bookId,uid);
        }

        /// <summary>
        /// 获取列表
        /// </summary>
       private void GetList(string bookId, string uid)
        {
            try
            {
                BookBiz b = new BookBiz();
                Book book = b.GetDetail(bookId,uid);
                // A null bname ends loading early, so no title is set and the list stays unbound.
                if(book.bname==null)
                {
                    IsBuy = 0;
                    return;
                }
                this.Title = book.bname;
                VideoBiz videoBiz = new VideoBiz();
                List<Video> videoList = videoBiz.GetList(bookId);
                List<VideoChapter> chapterList = new List<VideoChapter>();
                // Chapters keep the order in which their first video appears. At a chapter's first
                // video all of its videos are gathered at once, so later ones are skipped: videos
                // A1, B1, A2 give chapter A with A1 and A2, then B with B1.
                for (int i = 0; i < videoList.Count; i++)
                {
                    string curChapterName = videoList[i].chapter_name;
                    VideoChapter chapter = chapterList.Find(s=>s.name.Equals(curChapterName));
                    if (chapter==null)//如果没有该章节，新建
                    {
                        chapter = new VideoChapter();
                        chapter.name = curChapterName;
                        chapter.childern = new List<Video>();
                        List<Video> chapterVideoList = videoList.FindAll(s => s.chapter_name.Equals(curChapterName));
                        for (int j = 0; j < chapterVideoList.Count; j++)
                        {
                            // Each video's display name is overwritten with its section name,
                            // which changes the objects returned by VideoBiz.
                            chapterVideoList[j].name = chapterVideoList[j].section_name;
                            chapter.childern.Add(chapterVideoList[j]);
                        }
                        chapterList.Add(chapter);
                    }
                    else//如果有该章节，则无需再处理
                    {
                        continue;
                    }
                }
                this.Lst.ItemsSource = chapterList;
            }
            catch (Exception ex)
            {
                // Any failure, including a null book from GetDetail, is logged and shown, and the
                // window stays open with whatever was set so far.
                LogBiz.AddLog("", "VideoDetail.GetList", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }

        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the input device's target rather than sender, and compares the type name, so
            // only an exact TextBlock passes, not a subclass.
            var current = e.Device.Target;
            var typeInfo = current.GetType();
            if (typeInfo.Name == "TextBlock")
            {
                TextBlock t = (TextBlock)current;
                if(t.Tag!=null)
                {
                    // Tag holds the raw video path; GetVideoUrl returns an empty string only after
                    // an exception, and that case shows the wait message.
                    string videoUrl = GetVideoUrl(t.Tag.ToString(), false);
                    if(!string.IsNullOrEmpty(videoUrl))
                    {
                        // ShowDialog blocks until the player window is closed.
                        Play p = new Play(videoUrl, t.Text);
                        p.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("正在下载 请稍后再试");
                    }
                }
            }
        }

        private void TextBlock_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var rst = MessageBox.Show("即将重新下载该视频，您真的确定吗？", "重新下载视频", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            if (rst == MessageBoxResult.Yes)
            {
                // Unlike the left-click handler this casts sender, so the handler must be attached
                // to a TextBlock.
                TextBlock tb = (TextBlock)sender;
                if (tb.Tag != null)
                {
                    // The result is not used; with the current GetVideoUrl the reload flag does
                    // not affect anything.
                    GetVideoUrl(tb.Tag.ToString(), true);
                }
            }

        }


        /// <summary>
        /// 获取指定视频url
        /// </summary>
        /// <returns></returns>
        private string GetVideoUrl(string videoUrl,bool isReload)
        {
            string res = videoUrl;
            try
            {
                var sArray = videoUrl.Split('/');
                // Other shapes are returned unchanged. For example, /v/x/12/34 splits into "", v,
                // x, 12 and 34, which gives lid _12_34.
                if (sArray.Length == 5)
                {
                    string serUrl = "http://time.example/servertime";
                    string serdate = NetHelper.GetHtmlContent(serUrl);
                    // The server time is reformatted to a fixed 24-hour pattern so that the hashed
                    // text and the dt value in the URL match exactly; a reply that cannot be
                    // parsed throws into the catch.
                    string dt = Convert.ToDateTime(serdate).ToString("yyyy-MM-dd HH:mm:ss");
                    string lid = "_" + sArray[3] + "_" + sArray[4];
                    // The key is the lowercase MD5 hex of Login.PERSONKEY, dt and lid joined in
                    // that order, and the URL carries dt, pkey and lid joined by underscores.
                    string pkey = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Login.PERSONKEY + dt + lid, "MD5").ToLower();
                    videoUrl = "http://video.example/play?act=video&dt=" + dt + "_" + pkey + lid;
                    res = videoUrl;

                }
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "VideoDetail.GetVidelUrl", ex.Message.ToString() + res + "   " + Common.GetVersion());
                MessageBox.Show(ex.Message.ToString());
                // The empty result tells TextBlock_MouseDown to show its wait message instead of
                // opening the player.
                res = "";
            }
            return res;

        }

        /// <summary>
        /// 获取指定视频url
        /// </summary>
        /// <returns></returns>
        private string GetVideoUrl2(string videoUrl,bool isReload)
        {
            string res = videoUrl;
            try
            {
                var sArray = videoUrl.Split('/');
                if (sArray.Length == 5)
                {
                    string serUrl = "http://time.example/servertime";
                    string serdate = NetHelper.GetHtmlContent(serUrl);
                    string dt = Convert.ToDateTime(serdate).ToString("yyyy-MM-dd HH:mm:ss");
                    string lid = "_" + sArray[3] + "_" + sArray[4];
                    string pkey = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Login.PERSONKEY + dt + lid, "MD5").ToLower();
                    videoUrl = "http://video.example/play?act=video&dt=" + dt + "_" + pkey + lid;
                    res = videoUrl;
                    // Downloads go to a download folder under the current working directory, and
                    // the file is named from the play URL's last path segment.
                    string dirPath = System.Environment.CurrentDirectory + @"\download";
                    if(!FileHelper.Exists(dirPath))
                    {
                        FileHelper.CreateDir(dirPath);
                    }
                    string file = System.Environment.CurrentDirectory + @"\download\" + System.IO.Path.GetFileName(videoUrl);
                    // With isReload an existing copy is deleted first, so the download below
                    // starts again.
                    if(isReload && FileHelper.Exists(file))
                    {
                        FileHelper.DeleteFile(file);
                    }
                    if(!FileHelper.Exists(file))
                    {
                        // When a download is already being watched nothing new starts and res
                        // stays the remote URL; only an existing local file replaces res with its
                        // path.
                        if(IsDown==0)
                        {
                            int cpucount = Common.GetCpuCount();
                            MultiDownload md = new MultiDownload(cpucount, videoUrl, file);
                            md.Start();
                            // The watcher polls md.IsComplete once a second and holds IsDown at 1
                            // until completion; it is a foreground thread, the Thread default.
                            Thread thr = new Thread(()=>
                            {
                                IsDown = 1;
                                while (true)
                                {
                                    if (md.IsComplete)
                                    {
                                        IsDown = 0;
                                        return;
                                    }
                                    Thread.Sleep(1000);
                                }
                            });
                            thr.Start();
                        }
                        
                    }
                    else
                    {
                        res = file;
                    }

                }
            }
            catch (Exception ex)
            {
                // Unlike GetVideoUrl, res is not cleared here, so after a failure the caller gets
                // whichever URL was last assigned.
                LogBiz.AddLog("", "VideoDetail.GetVidelUrl", ex.Message.ToString() + res + "   " + Common.GetVersion());
                MessageBox.Show(ex.Message.ToString());
            }
            return res;

        }

        private void Window_Closed(object sender, EventArgs e)
        {
           
        }
    }
}
