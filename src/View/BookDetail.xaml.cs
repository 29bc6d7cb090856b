/*
 * Displays a book page by page with its audio, for a reader who has bought it: the chapter list
 * comes from an XML file, and each chapter's timed text and region key are parsed into sound
 * clips, clickable regions and per-page time ranges. The shared `bc` object holds the chapter
 * list, the current chapter, the current page and the book's folder name, and `mp` is the current
 * chapter's player. Every chapter change runs setCurMulu, then setButtonPage, then setBookContent,
 * in that order, because setCurMulu resets the current page that the other two read. Clicking a
 * region plays its clip on a worker thread with its own player, and the `IsStop` field coordinates
 * that thread with the UI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using torberix.Model;
using System.Threading;
using torberix.Tool;
using torberix.Biz;

namespace torberix.View
{
    public partial class BookDetail 
    {

        /// <summary>
        /// Callback type handed to PlayAndChangePage as an object; that method invokes it with
        /// "chg" after it advances the page, and CallBack matches its signature.
        /// </summary>
        public delegate void Entrust(string str);
        /// <summary>
        /// Shared reading state: folder name, chapter list, current chapter and current page;
        /// almost every method reads or replaces its members.
        /// </summary>
        BookContent bc = new BookContent();
        /// <summary>
        /// Player for the whole current chapter; null until setCurMulu first runs, then replaced on
        /// every chapter change.
        /// </summary>
        MusicPlay mp = null;
        /// <summary>
        /// The constructor sets this to 0 when the book lookup returns no name, and in that case it
        /// skips all loading.
        /// </summary>
        public int IsBuy = 1;   //是否购买该书籍,0是没有，1是有
        /// <summary>
        /// Handshake with the clip thread in play: 2 means a clip is playing, 1 asks the thread to
        /// stop, and the thread writes 0 when it ends.
        /// </summary>
        private int IsStop = 0;  //线程中控制停止线程使用

        /// <summary>
        /// Highest region id for which a button has been created. It only grows, so the removal
        /// loop in setBookContent reaches every button that could still be on the canvas.
        /// </summary>
        int PreBlockNum = 0;

        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        public BookDetail(string bookId,string uid)
        {
            InitializeComponent();
            try
            {
                BookBiz bb = new BookBiz();
                Book bk = bb.GetDetail(bookId,uid);
                // A missing name marks a book the user does not own; returning here leaves the
                // window with no chapters and no player.
                if (bk.bname == null)
                {
                    IsBuy = 0;
                    return;
                }
                else
                {
                    this.Title = bk.bname;
                    string[] tempPath = bk.bdownload_url.Split('/');
                    // The folder name is the last URL segment up to its first dot, so a URL ending
                    // in "/abc.zip" gives "abc".
                    bc.DirName = tempPath[tempPath.Length - 1].Split('.')[0];
                    List<BookMulu> muluList = new List<BookMulu>();
                    //目录
                    string path = Environment.CurrentDirectory + @"\XmlData\" + bc.DirName + "\\mulu.xml";
                    DataSet ds = XmlHelper.GetXml(path);
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string muluContent = ds.Tables[0].Rows[i]["name"].ToString();
                        BookMulu bm = new BookMulu();
                        // Chapter ids are 1-based row positions. The previous and next handlers
                        // find chapters by id plus or minus one, and setButtonPage treats id 1 as
                        // the first chapter.
                        bm.id = i + 1;
                        bm.text = muluContent;
                        // Empty Lrc and Key mark a chapter as not yet loaded; setCurMulu and
                        // setBookContent test for this.
                        bm.Lrc = "";
                        bm.Key = "";
                        muluList.Add(bm);
                    }
                    bc.Mulu = muluList;
                    Lst.ItemsSource = bc.Mulu;
                    if (bc.Mulu.Count > 0)
                    {
                        bc.CurMulu = bc.Mulu[0];
                        setCurMulu();
                        setButtonPage();//设置翻页按钮的页数
                        setBookContent(); //设置界面上书本内容
                    }

                }
            }

            catch (Exception ex)
            {
                LogBiz.AddLog("","BookDetail初始化方法", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void setButtonPage()
        {
            try
            {
                // On the first chapter's first page, the previous button targets the same page, so
                // pressing it reloads the page instead of stepping below it. Example: start page 3
                // gives Tags 3 and 4; on page 10 of a later chapter the Tags are 9 and 11.
                if (bc.CurMulu.id==1 && bc.CurPage == bc.CurMulu.StartPage)
                {
                    btnPre.Tag = bc.CurMulu.StartPage;
                    btnNext.Tag = bc.CurMulu.StartPage + 1;
                }
                else
                {
                    btnPre.Tag = bc.CurPage - 1;
                    btnNext.Tag = bc.CurPage + 1;
                }
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "翻页函数", ex.Message.ToString()); 
                MessageBox.Show(ex.Message.ToString());
            }

            

        }

        //设置当前目录
        private void setCurMulu()
        {
            try
            {
                string DirName = bc.DirName;
                // The files are read only once per chapter; later visits reuse the loaded text.
                if (bc.CurMulu.Lrc == "" || bc.CurMulu.Key == "")
                {
                    string path = Environment.CurrentDirectory + @"\XmlData\" + DirName + "\\" + bc.CurMulu.text + ".lrc";
                    string Keypath = Environment.CurrentDirectory + @"\XmlData\" + DirName + "\\" + bc.CurMulu.text + "_key";
                    bc.CurMulu.Lrc = Common.GetLrcContent(path);
                    bc.CurMulu.Key = Common.GetLrcContent(Keypath);
                    bc.CurMulu.Sound = new List<SoundInfo>();
                    bc.CurMulu.Block = new List<BlockInfo>();
                    // Each key row is one clickable region, and its position in the row list
                    // becomes its 1-based id. Because btnBlock_click uses id minus 1 as an index
                    // into Sound, the key rows and the timed text entries must be in the same
                    // order.
                    DataSet ds = XmlHelper.ConvertXMLToDataSet(bc.CurMulu.Key);
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        BlockInfo bi = new BlockInfo();
                        bi.id = i + 1;
                        bi.Page = int.Parse(ds.Tables[0].Rows[i]["Pagenum"].ToString());
                        // Coordinates may be fractional, so they are parsed as float and
                        // truncated: "12.7" becomes 12.
                        bi.x = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["x"].ToString());
                        bi.y = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["y"].ToString());
                        bi.Width = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["w"].ToString());
                        bi.Height = (int)Convert.ToSingle(ds.Tables[0].Rows[i]["h"].ToString());
                        bc.CurMulu.Block.Add(bi);
                    }

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The page range is taken from the first and last rows, so the rows are
                        // expected to be sorted by page.
                        bc.CurMulu.StartPage = int.Parse(ds.Tables[0].Rows[0]["Pagenum"].ToString());
                        bc.CurMulu.EndPage = int.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1]["Pagenum"].ToString());
                    }              

                }

                //声道
                string str = Environment.CurrentDirectory + @"\XmlData\" + DirName + "\\" + bc.CurMulu.text + ".mp3";
                bc.CurMulu.Mp3 = new Uri(str);
                // The previous chapter's player is stopped and a new one is created on every
                // chapter change; the handlers that stop, pause or play use whichever player is
                // current.
                if (mp != null)
                {
                    mp.Stop();
                }
                btnPlay.Content = "▶ " + "播放";
                mp = new MusicPlay(bc.CurMulu.Mp3);
                mp.SetPosition(TimeSpan.Zero);
                setSoundInfo();
                setPageSound();
                // Resetting the page here is why callers that want another page, such as
                // btnPre_Click, must assign it after this call.
                bc.CurPage = bc.CurMulu.StartPage;
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("","设置当前目录",ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        //设置单词及句子的音乐时间段
        private void setSoundInfo()
        {
            try
            {
                // Entries are separated by '#' or '|'. Escaped quotes and apostrophes are dropped,
                // and pieces of four characters or fewer are discarded before parsing.
                string text = bc.CurMulu.Lrc.Replace(@"#", "|");
                text = text.Replace(@"&lt;", "<");
                text = text.Replace(@"&apos;", "");
                text = text.Replace(@"&quot;", "");
                string[] text1 = text.Split('|');

                var list = text1.Where(x => x.Length > 4).ToList();
                int j = 0;
                foreach (string str in list)
                {
                    // Each entry is time＠English＠Chinese, split on the full-width sign. An entry
                    // without the sign is skipped and does not take a clip number.
                    string[] temp = str.Split('＠');
                    if (temp.Length == 1)
                    {
                        continue;
                    }
                    else
                    {
                        SoundInfo si = new SoundInfo();
                        si.id = j + 1;
                        int Start_minute = 0;
                        int Start_second = 0;
                        int Start_milliseconds = 0;
                        string[] arrTime = temp[0].Split('.');
                        // Two time forms are accepted. Plain seconds: "75.42" gives 1 minute 15
                        // seconds. With minutes: "01:02.345" gives 1 minute 2 seconds. A
                        // three-digit fraction is read as milliseconds, and any other fraction is
                        // multiplied by 10, so "42" becomes 420 ms.
                        if (arrTime[0].IndexOf(":") == -1)
                        {
                            Start_minute = int.Parse(arrTime[0]) / 60;
                            Start_second = int.Parse(arrTime[0]) % 60;
                            if (arrTime[1].Length == 3)
                            {
                                Start_milliseconds = int.Parse(arrTime[1]);
                            }
                            else
                            {
                                Start_milliseconds = int.Parse(arrTime[1]) * 10;
                            }

                        }
                        else
                        {
                            string[] arrM = arrTime[0].Split(':');
                            Start_minute = int.Parse(arrM[0]);
                            Start_second = int.Parse(arrM[1]);
                            if (arrTime[1].Length == 3)
                            {
                                Start_milliseconds = int.Parse(arrTime[1]);
                            }
                            else
                            {
                                Start_milliseconds = int.Parse(arrTime[1])*10;
                            }
                        }
                        si.StartPostion = new TimeSpan(0, 0, Start_minute, Start_second, Start_milliseconds);
                        // A clip ends where the next clip starts. The last clip's end is never set
                        // here.
                        if (j > 0 && bc.CurMulu.Sound.Count > 0)
                        {
                            bc.CurMulu.Sound[j - 1].EndPostion = new TimeSpan(0, 0, Start_minute, Start_second, Start_milliseconds);
                        }
                        
                        // An entry with only a time and one text part still becomes a clip, but
                        // without English or Chinese text.
                        if (temp.Length == 3)
                        {
                            si.English = temp[1];
                            si.Chinese = temp[2];
                        }

                        bc.CurMulu.Sound.Add(si);
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("","设置单词",ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        //设置每一页声道开始和结束时间
        private void setPageSound()
        {
            DataSet ds = XmlHelper.ConvertXMLToDataSet(bc.CurMulu.Key);
            string str = "";
            // The rows are walked in runs of equal page number. `j` counts the rows in the current
            // run, and PageNum 0 means that no run has started yet.
            int j = 0, PageNum = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                int CurrPage = int.Parse(ds.Tables[0].Rows[i]["Pagenum"].ToString());
                if (PageNum == CurrPage && PageNum != 0) //眼睛视线在一页持续的时间
                {
                    j++;
                }
                if (PageNum != CurrPage && PageNum == 0)
                {
                    PageNum = CurrPage;
                    j++;                    
                }
                if (PageNum != CurrPage && PageNum != 0)
                {
                    // A finished run is written as page|count|index, where index is the first row
                    // of the next run. Pages 3,3,4,4,4 give "3|2|2" at row 2.
                    str = str + PageNum.ToString() + "|" + j.ToString() + "|" + i.ToString() + ",";
                    PageNum = CurrPage;
                    j = 1;
                }
                if (i == ds.Tables[0].Rows.Count - 1)
                {
                    // The last run uses the index of its own last row, so pages 3,3,4,4,4 end with
                    // "4|3|4". With no rows the string stays empty, and parsing its single empty
                    // segment throws inside setCurMulu's handler.
                    str = str + PageNum.ToString() + "|" + j.ToString() + "|" + i.ToString();
                }

            }
            bc.CurMulu.PageSound = new List<PageSound>();
            string[] ss = str.Split(',');
            for (int i = 0; i < ss.Length; ++i)
            {
                PageSound ps = new PageSound();
                string[] ss1 = ss[i].Split('|');
                ps.Page =int.Parse(ss1[0]);
                // The arithmetic differs because the last segment's index is inclusive. "4|3|4"
                // spans clips 2 to 4, and "3|2|2" spans clips 0 to 1, since its index points one
                // row past the run.
                if (i == ss.Length - 1)
                {
                    ps.StartPostion = bc.CurMulu.Sound[int.Parse(ss1[2]) - int.Parse(ss1[1])+1].StartPostion;                    
                    ps.EndPostion = bc.CurMulu.Sound[int.Parse(ss1[2])].EndPostion;
                }
                else
                {
                    ps.StartPostion = bc.CurMulu.Sound[int.Parse(ss1[2]) - int.Parse(ss1[1])].StartPostion;                    
                    ps.EndPostion = bc.CurMulu.Sound[int.Parse(ss1[2]) - 1].EndPostion;

                }
                bc.CurMulu.PageSound.Add(ps);
            }
        }

    //设置界面上书本内容
        private void setBookContent()
        {
            try
            {
                if (bc.CurMulu.Lrc == "" || bc.CurMulu.Key == "")
                {
                    setCurMulu(); //如果当前目录内容尚未加载，则先加载
                }

                string path = Environment.CurrentDirectory + @"\XmlData\" + bc.DirName + "\\jpg";
                // Page images are named by page number, so page 5 loads "png5.jpg" from the book's
                // jpg folder.
                BitmapImage bmp = new BitmapImage(new Uri(path + "\\png" + bc.CurPage + ".jpg", UriKind.Absolute));
                imgBook.Source = bmp;

                //动态加载书本内容中可以点击的button,这样就有几个for，方法稍显繁琐，但效果还不错。同时按钮命名要唯一，所以考虑选择id来区分唯一
                for (int i = 1; i <= PreBlockNum; i++)
                {
                    string s1 = "btn" + i.ToString();
                    //查找对应名称的Button对象
                    var btnRemove = cvContent.FindName(s1) as Button;
                    if (btnRemove != null)
                    {
                        //从容器中移除Button对象
                        cvContent.Children.Remove(btnRemove);
                        //从容器中取消命名
                        cvContent.UnregisterName(s1);
                    }
                }

                foreach (BlockInfo bi in bc.CurMulu.Block)
                {
                    if (bi.Page == bc.CurPage)
                    {
                        SolidColorBrush sr = new SolidColorBrush();
                        // Fully transparent background and text: the button is an invisible hit
                        // area laid over the word on the page image.
                        sr.Color = Color.FromArgb(0, 0, 0, 0);
                        Button btn = new Button()
                        {
                            Name = "btn" + bi.id.ToString()
                            ,
                            Content = ""
                            ,
                            Height = bi.Height / 1.7
                            ,
                            Width = bi.Width / 1.7
                            ,
                            Tag = bi.id.ToString()
                            ,
                            HorizontalAlignment = HorizontalAlignment.Left
                            ,
                            Margin = new Thickness(bi.x / 1.7, bi.y / 1.7, 0, 0)
                            ,
                            VerticalAlignment = VerticalAlignment.Top
                            ,
                            Visibility = Visibility.Visible
                            ,
                            Background = sr
                            ,
                            Foreground = sr
                            ,
                            Cursor = Cursors.Hand

                        };
                        btn.Click += btnBlock_click;

                        cvContent.Children.Add(btn);
                        //添加Name命名
                        cvContent.RegisterName(btn.Name, btn);
                        PreBlockNum = Math.Max(PreBlockNum, bi.id);
                    }
                }
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "设置界面", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
            
        }

        private void play(SoundInfo si)
        {
            try
            {
                // The chapter player is stopped so that it does not sound over the clip.
                mp.Stop();
                // If a clip thread is running, it is asked to stop, and the UI thread waits
                // briefly so that it can stop its player before the new clip starts.
                if (IsStop == 2)
                {
                    IsStop = 1;
                    Thread.Sleep(100);
                }
                txtCN.Text = si.Chinese;
                // The URI is copied to a local so the thread does not read the shared chapter
                // later, when it may have changed.
                Uri mp3 = bc.CurMulu.Mp3;
                Thread thread = new Thread(delegate()
                {
                    // This delay matches the one on the UI side, so a previous thread can see the
                    // stop request first.
                    Thread.Sleep(100);
                    MusicPlay mp2 = new MusicPlay(mp3);
                    mp2.SetPosition(si.StartPostion);
                    mp2.Play();
                    // The thread marks itself as playing only after starting, so a click during
                    // the first 100 ms does not ask it to stop.
                    IsStop = 2;
                    // Polls without sleeping until the UI requests a stop or the clip's end time
                    // is reached, then reports idle by writing 0.
                    while (true)
                    {
                        if (IsStop == 1)
                        {
                            mp2.Stop();
                            IsStop = 0;
                            break;
                        }
                        else
                        {
                            if (mp2.GetPosition() >= si.EndPostion)
                            {
                                mp2.Stop();
                                IsStop = 0;
                                break;
                            }
                        }

                    }

                });
                thread.Start();
            }
            catch(Exception ex)
            {
                LogBiz.AddLog("", "点击单词", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        //点击书本内容中按钮，选择单词触发声道事件
        void btnBlock_click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The region id is 1-based and Sound is 0-based, so the button for region 5 plays
            // Sound[4].
            SoundInfo si = bc.CurMulu.Sound[int.Parse(btn.Tag.ToString()) - 1];
            play(si);
        }

        //在停止线程时，判断止线程何时结束。如果没有结束，则连续循环判断，当循环时间和停止线程时间一样或者时间大于停止时间时，则关闭停止线程。
        void StopPlayer(TimeSpan stop)
        {
            // Blocks the calling thread, checking the chapter player every 100 ms until it reaches
            // `stop`.
            while (true)
            {
                System.Threading.Thread.Sleep(100);
                if (mp.GetPosition() >= stop)
                {
                    mp.Stop();
                    break;
                }
            }

        }

        //上一页
        private void btnPre_Click(object sender, RoutedEventArgs e)
        {

            // The Tag holds the target page that setButtonPage set.
            bc.CurPage = int.Parse(btnPre.Tag.ToString());
            // Stepping below the chapter's first page moves to the previous chapter, loaded with
            // its own player and opened on its last page. The first chapter never steps back,
            // because its start page is handled in setButtonPage.
            if (bc.CurPage < bc.CurMulu.StartPage && bc.CurMulu.id > 1)
            {
                int curMuluId = bc.CurMulu.id - 1;
                bc.CurMulu = bc.Mulu.Find(b => b.id == curMuluId);
                setCurMulu();
                // Assigned after setCurMulu, because that call resets the page to the chapter's
                // start.
                bc.CurPage = bc.CurMulu.EndPage;
            }
            setButtonPage();
            setBookContent();

        }

        //下一页
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
                // Example: the Tag is 11, and if the chapter's last page is 10, the next chapter
                // is loaded.
                bc.CurPage = int.Parse(btnNext.Tag.ToString());
                // Stepping past the chapter's last page moves to the next chapter by id, loaded
                // with its own player and opened on its start page. The last chapter's last page
                // has no next page, so the view stays on it.
                if (bc.CurPage > bc.CurMulu.EndPage && bc.CurMulu.id == bc.Mulu.Count)
                {
                    bc.CurPage = bc.CurMulu.EndPage;
                }
                else if (bc.CurPage > bc.CurMulu.EndPage)
                {
                    int curMuluId = bc.CurMulu.id + 1;
                    bc.CurMulu = bc.Mulu.Find(b => b.id == curMuluId);
                    // setCurMulu sets the current page to the new chapter's start page, so the Tag
                    // value read above is not used here.
                    setCurMulu();
                }
                setButtonPage();
                setBookContent();
            
        }

        //翻页
        void PlayAndChangePage(object obj)
        {
            bool flag = false;
            // This local player shadows the chapter field and plays the chapter from its start.
            MusicPlay mp = new MusicPlay(bc.CurMulu.Mp3);
            mp.Play();
            while (true)
            {
                int j = 0;
                PageSound ps = new PageSound();
                int i = 0;
                // Finds the page segment that contains the current position. After a match, `j` is
                // the index of the following segment. Example: a match at segment 0 leaves `j` =
                // 1.
                while (i < bc.CurMulu.PageSound.Count)
                {
                    j++;
                    // If no segment matches, `ps` keeps its default end time and `j` equals the
                    // segment count.
                    if (mp.GetPosition() >= bc.CurMulu.PageSound[i].StartPostion && mp.GetPosition() < bc.CurMulu.PageSound[i].EndPostion)
                    {
                        ps = bc.CurMulu.PageSound[i];
                        break;

                    }
                    i++;
                }

                // Busy-waits until the position passes the segment's end.
                while (true)
                {
                    if (mp.GetPosition() >= ps.EndPostion)
                    {
                        if (bc.CurPage < bc.CurMulu.EndPage)
                        {
                            // Moves to the next segment's page and lets the callback refresh the
                            // view.
                            bc.CurPage = bc.CurMulu.PageSound[j].Page;
                            Entrust et = obj as Entrust;
                            et("chg");
                        }
                        // Reaching the chapter's last page stops playback, resets the button label
                        // and ends both loops.
                        if (bc.CurPage == bc.CurMulu.EndPage)
                        {
                            mp.Stop();
                            btnPlay.Content = "▶ " + "播放";
                            flag = true;

                        }
                        break;
                    }
                    
                 }
                
                if (flag)
                {
                    return;
                }
              }
        }



        //翻页回调函数
        private void CallBack(string str)
        {
            // Refreshes the navigation Tags and the page for the page that PlayAndChangePage set.
            setButtonPage();
            setBookContent();

        }



        //暂停或者继续播放
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The button label is the only record of the play state, and setCurMulu resets it to
            // the play label, so a new chapter starts paused.
            string str = btn.Content.ToString();
            if (str == "▶ " + "播放")
            {
                mp.Play();
                btn.Content = "❙❙ " + "暂停";
                

            }
            else if (str == "❙❙ " + "暂停")
            {                
                mp.Pause();                
                btn.Content = "▶ " + "播放";
                

            }
        }

        //点击左侧章节页中目录，设置触发的目录信息
        private void Lst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Both the chapter player and any clip thread are stopped before another chapter can
            // be chosen.
            mp.Stop();
            IsStop = 1;
            // Only a double-click that lands on the chapter title TextBlock selects a chapter. The
            // chapter is found by title, so when titles repeat, the first match is used.
            Object current = e.Device.Target;
            Type typeInfo = current.GetType();
            if (typeInfo.Name == "TextBlock")
            {
                TextBlock txt = (TextBlock)current;
                if (txt.Name == "txtText")
                {
                    bc.CurMulu = bc.Mulu.Find(b => b.text == txt.Text);
                    setCurMulu();
                    setButtonPage();
                    setBookContent();
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The chapter player, if a chapter was opened, is stopped and any running clip thread
            // is asked to stop before the content is released.
            if (mp != null)
            {
                mp.Stop();
            }
            IsStop = 1;
           
            bc = null;
        }

        //根据TextBlock 中名称txt，查找出目录列表中信息，得到对应的目录信息（Block 块信息，页信息等）并依依为基础加载书本内容
        private void txtText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same selection as the double-click handler, triggered by a single press on the
            // chapter title.
            mp.Stop();
            IsStop = 1;
            Object current = e.Device.Target;
            Type typeInfo = current.GetType();
            if (typeInfo.Name == "TextBlock")
            {
                TextBlock txt = (TextBlock)current;
                if (txt.Name == "txtText")
                {
                    bc.CurMulu = bc.Mulu.Find(b => b.text == txt.Text);
                    setCurMulu();
                    setButtonPage();
                    setBookContent();
                }
            }
        }

        //0.8倍速度和1倍速度切换
        private void btnSpace_Click(object sender, RoutedEventArgs e)
        {
            // The position read before the speed change is applied again afterwards, so playback
            // continues from the same point.
            TimeSpan time = mp.GetPosition();
            mp.Pause();
            Button currBtn = (Button)sender;
            string str = currBtn.Content.ToString();
            if (str == "0.8X速度")
            {
                mp.SetSpeed(1);
                currBtn.Content = "1X速度";
            }
            else if (str == "1X速度")
            {
                mp.SetSpeed(0.8);
                currBtn.Content = "0.8X速度";
            }
            mp.SetPosition(time);
            // Playback resumes only if it was playing; a paused chapter stays paused.
            if (btnPlay.Content.ToString() == "❙❙ " + "暂停")
            {
                mp.Play();
            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void RowDefinition_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
