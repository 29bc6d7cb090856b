/*
 * Shows a book one page at a time as images from the local Mp3 folder, with invisible buttons over
 * each sentence region. It plays the chapter audio either one sentence at a time or as continuous
 * reading that turns pages by itself. The constructor reads the chapter list from README.xml.
 * setCurMulu loads a chapter's .lrc timings and .key block layout, and setSoundInfo and
 * setPageSound turn them into time spans for each sentence and each page. The previous and next
 * buttons carry their target page number in Tag, which setButtonPage sets and setBookContent then
 * draws. The worker threads started by play and PlayMp3 are steered through the IsStop and
 * IsMp3Stop flags, and they reach the UI through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using torberix.Biz;
using torberix.Model;
using torberix.Tool;

namespace torberix.View
{
    /// <summary>
    /// BookDetail2.xaml 的交互逻辑
    /// </summary>
    public partial class BookDetail2 : Window
    {
        /// <summary>
        /// Holds the chapter list, the current chapter and page, and the folder name; the UI
        /// handlers and the PlayMp3 thread both read and change it.
        /// </summary>
        BookContent bc = new BookContent();
        /// <summary>
        /// Player for the current chapter, replaced on each setCurMulu and stopped by StopPlayer
        /// and play.
        /// </summary>
        MusicPlay mp = null;
        /// <summary>
        /// Thread running PlayMp3; btnPlay_Click starts one only while this is null, and only
        /// StopPlayer sets it back to null.
        /// </summary>
        Thread th = null;

        /// <summary>
        /// 1为已购买，0为未购买
        /// </summary>
        public int IsBuy = 1;

        /// <summary>
        /// 是否关闭文字播放线程
        /// 0不动作，1结束播放线程
        /// </summary>
        int IsStop = 0;
        /// <summary>
        /// 是否关闭mp3播放线程
        /// 0不动作，1结束播放线程，2继续播放线程，3暂停播放线程
        /// </summary>
        int IsMp3Stop = 0;
        /// <summary>
        /// 已显示区块的最大编号
        /// </summary>
        int PreBlockNum = 0;
        /// <summary>
        /// 当前播放mp3时间点
        /// </summary>
        TimeSpan curTimeSpan;

        /// <summary>
        /// When GetDetail returns no name, IsBuy becomes 0 and the window stays empty; otherwise
        /// the chapter list is loaded and the first chapter's first page is shown. Any exception is
        /// logged and shown in a message box.
        /// </summary>
        public BookDetail2(string bookId, string uid)
        {
            InitializeComponent();

            try
            {
                BookBiz b = new BookBiz();
                Book book = b.GetDetail(bookId, uid);
                if (book.bname == null)
                {
                    IsBuy = 0;
                    return;
                }

                Title = book.bname;

                // The folder name is the last URL segment up to its first dot, e.g. ".../abc.zip"
                // gives "abc"; all chapter files are read from Mp3\abc under the current
                // directory.
                string[] arrs = book.bdownload_url.Split('/');
                bc.DirName = arrs[arrs.Length - 1].Split('.')[0];

                List<BookMulu> Mulu = new List<BookMulu>();

                string xmlPath = System.Environment.CurrentDirectory + @"\Mp3\" + bc.DirName + @"\README.xml";
                DataSet ds = XmlHelper.GetXml(xmlPath);

                // Each README row becomes a chapter whose id is its 1-based row position, which
                // the page buttons use to step between chapters; empty Lrc and Key mark a chapter
                // as not yet loaded.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string bhead = ds.Tables[0].Rows[i]["bhead"].ToString();

                    BookMulu item1 = new BookMulu()
                    {
                        id = i + 1,
                        text = bhead,
                        Lrc = "",
                        Key = ""
                    };

                    Mulu.Add(item1);
                }

                bc.Mulu = Mulu;
                Lst.ItemsSource = bc.Mulu;

                // setCurMulu must run first, because it sets CurPage to StartPage, which
                // setButtonPage and setBookContent then read.
                if (bc.Mulu.Count > 0)
                {
                    bc.CurMulu = bc.Mulu[0];

                    setCurMulu();
                    setButtonPage();
                    setBookContent();
                }
            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "内容详细加载异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        /// <summary>
        /// 设置按钮页码
        /// </summary>
        void setButtonPage(Button btn, int index)
        {
            try
            {

                // The first chapter's first page has no earlier page, so the previous tag keeps
                // StartPage and btnPre_Click just reloads it. Elsewhere the tags are the
                // neighbouring pages, e.g. CurPage 7 gives 6 and 8, and the click handlers detect
                // a chapter boundary.
                if (bc.CurMulu.id == 1 && bc.CurPage == bc.CurMulu.StartPage)
                {
                    if (index == 1)
                    {
                        btnPre.Tag = bc.CurMulu.StartPage;
                    }
                    else
                    {
                        btnNext.Tag = bc.CurMulu.StartPage + 1;
                    }
                    return;
                }

                if (index == 1)
                {
                    btnPre.Tag = bc.CurPage - 1;
                }
                else
                {
                    btnNext.Tag = bc.CurPage + 1;
                }

            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "设置按钮页码异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        void setButtonPage()
        {
            Action<Button, int> action = setButtonPage;

            // Dispatcher.Invoke runs synchronously on the UI thread, which is needed because
            // PlayMp3 calls this from its worker thread; index 1 sets the previous tag and 2 the
            // next.
            btnPre.Dispatcher.Invoke(action, new object[] { this.btnPre, 1 });
            btnNext.Dispatcher.Invoke(action, new object[] { this.btnNext, 2 });
        }

        /// <summary>
        /// 设置当前目录
        /// </summary>
        void setCurMulu()
        {
            try
            {
                // A chapter's files are read once and kept on its BookMulu, so a later visit skips
                // the file reads.
                if (bc.CurMulu.Lrc == "" || bc.CurMulu.Key == "")
                {
                    string path = System.Environment.CurrentDirectory + @"\Mp3\" + bc.DirName + @"\" + bc.CurMulu.text + ".lrc";
                    string keypath = System.Environment.CurrentDirectory + @"\Mp3\" + bc.DirName + @"\" + bc.CurMulu.text + ".key";

                    bc.CurMulu.Lrc = Common.GetLrcContent(path);
                    bc.CurMulu.Key = Common.GetLrcContent(keypath);

                    bc.CurMulu.Sound = new List<SoundInfo>();
                    bc.CurMulu.Block = new List<BlockInfo>();
                    // Each key row is one clickable block whose id is its 1-based row position;
                    // btnBlock_click plays Sound[id - 1], so the nth key row pairs with the nth
                    // timed line of the lrc. Float coordinates are truncated to int.
                    DataSet ds = XmlHelper.ConvertXMLToDataSet(bc.CurMulu.Key);
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        BlockInfo item = new BlockInfo();
                        item.id = i + 1;
                        item.Page = int.Parse(ds.Tables[0].Rows[i]["page"].ToString());
                        item.x = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["x"].ToString());
                        item.y = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["y"].ToString());
                        item.Width = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["width"].ToString());
                        item.Height = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["height"].ToString());

                        bc.CurMulu.Block.Add(item);
                    }

                    // The page range comes from the first and last rows, so the rows are expected
                    // in page order; with no rows the range is left as it was.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        bc.CurMulu.StartPage = int.Parse(ds.Tables[0].Rows[0]["page"].ToString());
                        bc.CurMulu.EndPage = int.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1]["page"].ToString());
                    }
                }
                string mp3_path = System.Environment.CurrentDirectory + @"\Mp3\" + bc.DirName + @"\" + bc.CurMulu.text + ".mp3";
                bc.CurMulu.Mp3 = new Uri(mp3_path, UriKind.Absolute);

                // A fresh player replaces mp each time a chapter is selected, so StopPlayer and
                // play stop this chapter's player.
                mp = new MusicPlay(bc.CurMulu.Mp3);
                mp.SetPosition(TimeSpan.Zero);

                // setPageSound indexes into Sound, so setSoundInfo must run first.
                setSoundInfo();
                setPageSound();

                // Callers moving backwards overwrite this with EndPage after the call.
                bc.CurPage = bc.CurMulu.StartPage;

            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "设置目录相关文字、图像详细加载异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        /// <summary>
        /// 设置播放声音信息
        /// </summary>
        void setSoundInfo()
        {
            try
            {
                // Fragments are separated by '|', and "扉页:" is turned into a separator too. Real
                // and escaped line breaks and tabs are removed first. Pieces of four characters or
                // fewer are dropped.
                string str = bc.CurMulu.Lrc.Replace("扉页:", "|");
                str = str.Replace("\r\n", "");
                str = str.Replace("\\r\\n", "");
                str = str.Replace("\t", "");
                string[] arr1 = str.Split('|');

                List<String> lst = (from c in arr1 where c.Length > 4 select c).ToList();

                int count = 0;
                foreach (string fragment in lst)
                {
                    // A fragment has the form time＠English＠Chinese with the full-width ＠; one
                    // without it is skipped and takes no id.
                    string[] arr2 = fragment.Split('＠');

                    if (arr2.Length == 1)
                    {
                        continue;
                    }

                    SoundInfo item = new SoundInfo();
                    item.id = count + 1;

                    int minute = 0;
                    int second = 0;
                    int milliSecond = 0;
                    // Two time forms are read: "01:05.25" gives 1 min 5 s 250 ms, since a
                    // two-digit fraction is multiplied by ten, and "75.123" gives 1 min 15 s 123
                    // ms. A time with no '.' throws on arrTime[1]; the handler logs it and keeps
                    // the entries already added.
                    string[] arrTime = arr2[0].Split('.');
                    if (arrTime[0].IndexOf(":") != -1)
                    {
                        string[] arrM = arrTime[0].Split(':');
                        minute = int.Parse(arrM[0]);
                        second = int.Parse(arrM[1]);

                        if (arrTime[1].Length == 3)
                        {
                            milliSecond = int.Parse(arrTime[1]);
                        }
                        else
                        {
                            milliSecond = int.Parse(arrTime[1]) * 10;
                        }
                    }
                    else
                    {
                        minute = int.Parse(arrTime[0]) / 60;
                        second = int.Parse(arrTime[0]) % 60;

                        if (arrTime[1].Length == 3)
                        {
                            milliSecond = int.Parse(arrTime[1]);
                        }
                        else
                        {
                            milliSecond = int.Parse(arrTime[1]) * 10;
                        }
                    }

                    item.StartPostion = new TimeSpan(0, 0, minute, second, milliSecond);

                    // Each start closes the previous line, so line n ends where line n+1 begins;
                    // the last line's EndPostion is not set here.
                    if (count > 0 && bc.CurMulu.Sound.Count > 0)
                    {
                        bc.CurMulu.Sound[count - 1].EndPostion = new TimeSpan(0, 0, minute, second, milliSecond);
                    }

                    // Only three-part fragments carry text; two-part ones keep their timing only.
                    if (arr2.Length == 3)
                    {
                        item.English = arr2[1];
                        item.Chinese = arr2[2];
                    }

                    bc.CurMulu.Sound.Add(item);
                    count++;
                }
            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "设置音频信息详细加载异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        /// <summary>
        /// 设置页面对应的声音位置
        /// </summary>
        void setPageSound()
        {
            // Groups consecutive key rows by page into "page|count|index" entries. For every group
            // but the last, index is the row where the next page begins; for the last group, index
            // is its final row. Pages 3,3,4,4,4 give "3|2|2,4|3|4".
            DataSet ds = XmlHelper.ConvertXMLToDataSet(bc.CurMulu.Key);
            string str = "";
            int count = 0;
            int pagenum = 0;

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                int intPage = int.Parse(ds.Tables[0].Rows[i]["page"].ToString());

                // pagenum 0 means no page is open yet, so a key page numbered 0 would not be
                // grouped this way.
                if (pagenum == intPage && pagenum != 0)
                {
                    count++;
                }

                if (pagenum != intPage && pagenum == 0)
                {
                    pagenum = intPage;
                    count++;
                }

                if (pagenum != intPage && pagenum != 0)
                {
                    str = str + pagenum.ToString() + "|" + count.ToString() + "|" + i.ToString() + ",";
                    pagenum = intPage;
                    count = 1;
                }

                if (i == ds.Tables[0].Rows.Count - 1)
                {
                    str = str + pagenum.ToString() + "|" + count.ToString() + "|" + i.ToString();
                }
            }


            bc.CurMulu.PageSound = new List<PageSound>();
            string[] arrstr = str.Split(',');
            for (int i = 0; i < arrstr.Length; i++)
            {
                PageSound item = new PageSound();
                string[] arrstrs = arrstr[i].Split('|');
                item.Page = int.Parse(arrstrs[0]);
                // Continuing the example, page 3 spans Sound[0] start to Sound[1] end and page 4
                // spans Sound[2] start to Sound[4] end. The last group's index is its own final
                // row, hence the +1 and no -1. An empty key leaves str empty, so int.Parse throws
                // into setCurMulu's handler.
                if (i == arrstr.Length - 1)
                {
                    item.StartPostion = bc.CurMulu.Sound[int.Parse(arrstrs[2]) - int.Parse(arrstrs[1]) + 1].StartPostion;
                    item.EndPostion = bc.CurMulu.Sound[int.Parse(arrstrs[2])].EndPostion;
                }
                else
                {
                    item.StartPostion = bc.CurMulu.Sound[int.Parse(arrstrs[2]) - int.Parse(arrstrs[1])].StartPostion;
                    item.EndPostion = bc.CurMulu.Sound[int.Parse(arrstrs[2]) - 1].EndPostion;
                }


                bc.CurMulu.PageSound.Add(item);
            }
        }

        /// <summary>
        /// 设置背景图片
        /// </summary>
        void setPageImg(Image img)
        {
            // Page images are named by page number, e.g. page 12 is images\_12.jpg.
            string path = System.Environment.CurrentDirectory + @"\Mp3\" + bc.DirName + "\\images\\";

            BitmapImage bmp = new BitmapImage(new Uri(path + "_" + bc.CurPage.ToString() + ".jpg", UriKind.Absolute));
            imgBook.Source = bmp;
        }

        /// <summary>
        /// 设置区块信息
        /// </summary>
        void setBlock(Canvas canvas)
        {

            // The previous page's buttons are found by registered name and removed. Unregistering
            // is needed because RegisterName throws if a name is already registered, which would
            // happen when the same block is drawn again. PreBlockNum is the highest id drawn so
            // far, so the loop reaches them all.
            for (int i = 1; i <= PreBlockNum; i++)
            {
                string preName = "btnBlock" + i.ToString();
                Button preB = canvas.FindName(preName) as Button;
                if (preB != null)
                {
                    canvas.Children.Remove(preB);
                    canvas.UnregisterName(preName);
                }
            }

            foreach (BlockInfo item in bc.CurMulu.Block)
            {
                if (item.Page == bc.CurPage)
                {
                    // Alpha 0 hides the button over the page image, while a non-null brush keeps
                    // it clickable.
                    SolidColorBrush scb = new SolidColorBrush();
                    scb.Color = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

                    // Key coordinates are 1.7 times the display scale, e.g. x 170 and width 340
                    // give a left margin of 100 and a width of 200.
                    Button btn = new Button
                    {
                        Name = "btnBlock" + item.id.ToString(),
                        Content = "",
                        Height = item.Height / 1.7,
                        Width = item.Width / 1.7,
                        Tag = item.id.ToString(),
                        HorizontalAlignment = HorizontalAlignment.Left,
                        Margin = new Thickness((item.x / 1.7), (item.y / 1.7), 0, 0),
                        VerticalAlignment = VerticalAlignment.Top,
                        Visibility = Visibility.Visible,
                        Background = scb,
                        Foreground = scb,
                        Cursor = Cursors.Hand
                    };
                    btn.Click += new RoutedEventHandler(btnBlock_click);
                    canvas.Children.Add(btn);
                    canvas.RegisterName(btn.Name, btn);
                    PreBlockNum = Math.Max(PreBlockNum, item.id);
                }
            }

        }

        /// <summary>
        /// 设置内容图像
        /// </summary>
        void setBookContent()
        {
            try
            {
                // Loads the chapter's files first if this chapter has not been read yet.
                if (bc.CurMulu.Lrc == "" || bc.CurMulu.Key == "")
                {
                    setCurMulu();
                }

                Action<Image> action = setPageImg;
                // Goes through the dispatchers because PlayMp3 also calls this method from its
                // worker thread.
                imgBook.Dispatcher.Invoke(action, new object[] { this.imgBook });

                Action<Canvas> actionC = setBlock;
                cvContent.Dispatcher.Invoke(actionC, new object[] { this.cvContent });
            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "设置背景内容图像异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        /// <summary>
        /// 播放
        /// </summary>
        void play(SoundInfo si)
        {
            try
            {
                // Stops the chapter player so the sentence does not overlap it.
                mp.Stop();

                // IsStop 2 means a sentence thread is still sounding; setting 1 asks it to stop,
                // and the sleep gives it time before the next one starts.
                if (IsStop == 2)
                {
                    IsStop = 1;
                    Thread.Sleep(100);
                }

                this.txtCN.Text = si.Chinese;
                Uri mp3 = bc.CurMulu.Mp3;

                // This local thread is separate from the th field. It plays from the sentence
                // start and polls until the sentence end or IsStop 1, then resets IsStop to 0.
                Thread th = new Thread(() =>
                {
                    Thread.Sleep(100);
                    MusicPlay mplay = new MusicPlay(mp3);
                    mplay.SetPosition(si.StartPostion);
                    mplay.Play();

                    // 2 is the value play checks for to know a sentence is still sounding.
                    IsStop = 2;

                    while (true)
                    {
                        if (IsStop == 1)
                        {
                            mplay.Stop();
                            IsStop = 0;
                            break;
                        }

                        if (mplay.GetPosition() >= si.EndPostion)
                        {
                            mplay.Stop();
                            IsStop = 0;
                            break;
                        }
                    }
                });

                th.Start();
            }
            catch (Exception er)
            {
                LogBiz.AddLog("", "内容播放异常", er.Message.ToString());
                MessageBox.Show(er.Message.ToString());
            }
        }

        /// <summary>
        /// 区块按钮事件
        /// </summary>
        void btnBlock_click(Object sender, RoutedEventArgs e)
        {

            // Clicking a sentence during continuous reading pauses that reading and resets the
            // label, so the next press of btnPlay resumes it.
            if (IsMp3Stop == 2)
            {
                IsMp3Stop = 3;
                this.btnPlay.Content = ("开始");
            }

            Button btn = (Button)sender;

            // Tags hold 1-based block ids, e.g. tag "3" plays Sound[2].
            SoundInfo si = bc.CurMulu.Sound[Int32.Parse(btn.Tag.ToString()) - 1];
            play(si);

        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            bc.CurPage = Int32.Parse(btnPre.Tag.ToString());

            // Tags hold target page numbers, so a page below the chapter's StartPage means the
            // previous chapter. It is loaded through setCurMulu and opened on its EndPage before
            // the tags are set.
            if (bc.CurPage < bc.CurMulu.StartPage && bc.CurMulu.id > 1)
            {
                int curMuluId = bc.CurMulu.id - 1;
                bc.CurMulu = bc.Mulu.Find(b => b.id == curMuluId);
                setCurMulu();
                bc.CurPage = bc.CurMulu.EndPage;
            }

            setButtonPage();
            setBookContent();
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            bc.CurPage = Int32.Parse(btnNext.Tag.ToString());

            // Passing EndPage moves to the chapter with the next id, and setCurMulu opens it on
            // its StartPage before the tags are set. The last chapter's EndPage has no next page,
            // so the view stays on it.
            if (bc.CurPage > bc.CurMulu.EndPage && bc.CurMulu.id == bc.Mulu.Count)
            {
                bc.CurPage = bc.CurMulu.EndPage;
            }
            else if (bc.CurPage > bc.CurMulu.EndPage)
            {
                int curMuluId = bc.CurMulu.id + 1;
                bc.CurMulu = bc.Mulu.Find(b => b.id == curMuluId);
                setCurMulu();
            }

            setButtonPage();
            setBookContent();
        }

        /// <summary>
        /// 播放mp3
        /// </summary>
        void PlayMp3()
        {
            // Keeps its own reference to bc, so clearing the field on close does not affect this
            // thread.
            int playStage = 1;//1一直，2当前页面播放，3退出

            // Window_Closed releases the field while this thread may still be finishing, so the
            // reading keeps its own reference to the book.
            BookContent bc = this.bc;

            MusicPlay MuP = new MusicPlay(bc.CurMulu.Mp3);

            // curTimeSpan is also the resume point that the pause branch saves below.
            curTimeSpan = MuP.GetPosition();

            MuP.SetPosition(curTimeSpan);
            MuP.Play();

            while (true)
            {
                int nextIndex = 0;
                PageSound ps = new PageSound();

                // Finds the page segment that holds the current position. nextIndex ends one past
                // it, which is the index of the next page's segment. If nothing matches, ps stays
                // empty and nextIndex equals Count.
                for (int i = 0; i < bc.CurMulu.PageSound.Count; i++)
                {
                    nextIndex++;
                    if (MuP.GetPosition() >= bc.CurMulu.PageSound[i].StartPostion && MuP.GetPosition() < bc.CurMulu.PageSound[i].EndPostion)
                    {
                        ps = bc.CurMulu.PageSound[i];
                        break;
                    }
                }

                while (true)
                {
                    // While IsMp3Stop is 3, the pause branch runs on every pass and keeps updating
                    // curTimeSpan. The resume branch runs only while the player reports paused, so
                    // it resumes once.
                    if (IsMp3Stop == 3)
                    {
                        curTimeSpan = MuP.GetPosition();
                        MuP.Pause();
                    }
                    else if (IsMp3Stop == 2 && MuP.GetPlayState() == MusicPlay.PlayState.paused)
                    {
                        MuP.SetPosition(curTimeSpan);
                        MuP.Play();
                    }
                    else if (IsMp3Stop == 1)
                    {
                        // StopPlayer sets 1; stage 3 makes the outer loop return.
                        MuP.Stop();
                        playStage = 3;
                        break;
                    }

                    // At the end of a page's span, the view turns to the next segment's page;
                    // setButtonPage and setBookContent pass the UI work to the UI thread.
                    if (MuP.GetPosition() >= ps.EndPostion)
                    {
                        if (bc.CurPage < bc.CurMulu.EndPage && nextIndex < bc.CurMulu.PageSound.Count)
                        {
                            bc.CurPage = bc.CurMulu.PageSound[nextIndex].Page;
                            setButtonPage();
                            setBookContent();
                        }

                        // Reaching the last page sets stage 2 and reading goes on; when that
                        // page's span ends, stage 3 stops it. With pages 3 and 4, the end of page
                        // 3 turns to 4 and sets 2, and the end of page 4 sets 3.
                        if (bc.CurPage == bc.CurMulu.EndPage)
                        {
                            if (playStage == 1)
                            {
                                playStage = 2;
                            }
                            else if (playStage == 2)
                            {
                                playStage = 3;
                            }
                        }

                        break;
                    }
                }

                if (playStage == 3)
                {
                    MuP.Stop();
                    return;
                }
            }
        }

        /// <summary>
        /// 播放mp3
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            string curContent = this.btnPlay.Content.ToString();

            // The label gives the state: "开始" sets 2 (start or resume) and "暂停" sets 3 (pause),
            // which the PlayMp3 loop polls.
            if (curContent == "开始")
            {
                IsMp3Stop = 2;
                this.btnPlay.Content = ("暂停");
            }
            else if (curContent == "暂停")
            {
                IsMp3Stop = 3;
                this.btnPlay.Content = ("开始");
            }

            // Since only StopPlayer clears th, after a reading ends a further press only changes
            // the flags until a chapter change or close runs StopPlayer.
            if (th == null)
            {
                th = new Thread(PlayMp3);
                th.Start();
            }
        }

        /// <summary>
        /// 双击列表
        /// </summary>
        private void Lst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // As in txtText_MouseDown, the label is reset so the next press starts fresh reading.
            this.btnPlay.Content = ("开始");
            // Stops both threads and the chapter player before another chapter is loaded.
            StopPlayer();

            // Target is the element under the pointer. Only the TextBlock named txtText inside a
            // list item selects a chapter, matched by its text; with duplicate headings Find
            // returns the first.
            object obj = e.Device.Target;

            Type type = obj.GetType();

            if (type.Name == "TextBlock")
            {
                TextBlock tb = (TextBlock)obj;
                if (tb.Name == "txtText")
                {
                    bc.CurMulu = bc.Mulu.Find(b => b.text == tb.Text);
                    setCurMulu();
                    setButtonPage();
                    setBookContent();

                }
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Threads are told to stop before the fields are cleared.
            StopPlayer();
            bc = null;
            mp = null;
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        void StopPlayer()
        {
            if (this.mp != null)
            {
                this.mp.Stop();
            }
            // 1 ends both the sentence thread and the PlayMp3 loop; clearing th lets the next
            // press of btnPlay start a new reading thread.
            IsStop = 1;
            IsMp3Stop = 1;
            th = null;
        }

        /// <summary>
        /// 点击文字
        /// </summary>
        private void txtText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IsStop = 0;
            this.btnPlay.Content = ("开始");
            StopPlayer();
            object obj = e.Device.Target;

            Type type = obj.GetType();

            // Picks a chapter the same way as the double-click handler, by the text of the txtText
            // TextBlock under the pointer.
            if (type.Name == "TextBlock")
            {
                TextBlock tb = (TextBlock)obj;
                if (tb.Name == "txtText")
                {
                    bc.CurMulu = bc.Mulu.Find(b => b.text == tb.Text);
                    setCurMulu();
                    setButtonPage();
                    setBookContent();
                }
            }
        }
    }
}
