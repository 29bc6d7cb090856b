/*
 * Plays one video with the WPF MediaElement and remembers where the viewer stopped. A plain-text
 * history file holds one "title|position" entry per line, joined by CRLF. The constructor makes
 * sure that file exists and starts playback. media_MediaOpened restores the saved position and
 * starts a one-second timer that drives the time slider. Window_Closed writes or replaces this
 * title's entry, and media_MediaEnded removes it. The play button's caption, not the state field,
 * decides whether a click plays or pauses; the state field only tells the close handler whether to
 * save.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using torberix.Tool;
using torberix.Biz;

namespace torberix.View
{
    /// <summary>
    /// Play.xaml 的交互逻辑
    /// </summary>
    public partial class Play : Window
    {
        string VideoUrl = "";
        string VideoTitle="";
        string LogDir =Environment.CurrentDirectory+"\\log";
        /// <summary>
        /// Both paths are built from the working directory when the window is constructed, so they
        /// follow Environment.CurrentDirectory rather than the executable's folder.
        /// </summary>
        string VideoHistoryFile= Environment.CurrentDirectory + Config.VideoHistoryFile;
        protected enum PlayState
        {
            stoped=0,
            playing,
            paused
        }
        /// <summary>
        /// Starts as stoped, the enum's zero value, so a window closed without ever playing saves
        /// nothing.
        /// </summary>
        private PlayState state;
        public Play(string videoUrl, string title)
        {
            InitializeComponent();
            media.LoadedBehavior = MediaState.Manual;//媒体加载方式 为手动 
            VideoTitle = title;
            Title = title + " - torberix player";
            VideoUrl = videoUrl;                       
                // The history file must exist before SetStartPosition reads it once the video
                // has opened.
                CreateFile();
            // With an empty URL no source is set and nothing plays, so MediaOpened never fires and
            // the state stays stoped.
            if (VideoUrl != "")
            {
                // Setting the caption to 播放 first makes the following playMedia call take its play
                // branch.
                btnPlay.Content = "播放";
                media.Source = new Uri(videoUrl, UriKind.Absolute);
                playMedia();
            }
        }
        DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        private void CreateFile()
        {
            if (!FileHelper.Exists(LogDir))
            {
                FileHelper.CreateDir(LogDir);
            }
            FileHelper.CreateFile(VideoHistoryFile);
        }

        private void SetStartPosition()
        {
            try
            {
                string content = FileHelper.Read(VideoHistoryFile, Encoding.UTF8);
                string[] lines = content.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] items = lines[i].Split('|');
                    // If the title appears on more than one line, the last match wins, because the
                    // loop does not stop at the first one.
                    if (items[0] == VideoTitle)
                    {                        
                        // The stored position comes from TimeSpan.ToString(), e.g.
                        // "00:12:34.5670000", which splits into 00, 12 and 34.5670000; the seconds
                        // part is parsed as float and truncated to 34, dropping the fraction.
                        string[] time_items = items[1].Split(':');
                        TimeSpan time = new TimeSpan(int.Parse(time_items[0]), int.Parse(time_items[1]), (int)float.Parse(time_items[2]));
                        media.Position = time;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure is logged and the whole history file is emptied, which
                // discards the positions saved for every title.
                LogBiz.AddLog("", "setplaystatus", ex.Message.ToString());
                FileHelper.Write(VideoHistoryFile, "", Encoding.UTF8);
            }
        }
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            playMedia();
        }

        private void playMedia()
        {
            if (btnPlay.Content.ToString() == "播放")
            {
                media.Play();
                btnPlay.Content = "暂停";
                state = PlayState.playing;
            }
            else
            {
                media.Pause();
                btnPlay.Content = "播放";
                state = PlayState.paused;
            }
        }
        
        private void stopMedia()
        {
            media.Stop();
            state = PlayState.stoped;
        }

        private void btnPre_Click(object sender, RoutedEventArgs e)
        {
            // A ten-second step back, e.g. 00:00:25 becomes 00:00:15.
            media.Position -= TimeSpan.FromSeconds(10);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            media.Position += TimeSpan.FromSeconds(10);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Paused counts as played too. After media_MediaEnded the state is stoped, so the
            // entry removed for a finished video is not written back.
            if (state != PlayState.stoped)//播放过
            {
                string result = "";
                bool flag = false;
                TimeSpan nowposition = media.Position;
                // TimeSpan.ToString() gives the hh:mm:ss.fffffff form that SetStartPosition parses
                // back.
                string str = VideoTitle + "|" + nowposition.ToString();
                string content = FileHelper.Read(VideoHistoryFile, Encoding.UTF8);

                string[] lines = content.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] items = lines[i].Split('|');
                    if (items[0] == VideoTitle)
                    {
                        flag = true;
                        // A matching line is replaced where it stands, so the file keeps its
                        // order; a title not found is appended at the end without a trailing CRLF.
                        lines[i] = str;
                        result += str + "\r\n";
                    }
                    else
                    {
                        result += lines[i] + "\r\n";
                    }
                }
                if (!flag)
                {
                    result += str;
                }
                FileHelper.Write(VideoHistoryFile, result, Encoding.UTF8);
            }
            // The player is stopped only after the position has been read and saved, because
            // MediaElement.Stop returns the position to the start.
            stopMedia();
            dispatcherTimer.Stop();
        }

        private void media_MediaOpened(object sender, RoutedEventArgs e)
        {
            // The saved position is set once the source has opened; assigning the source resets
            // any position set before it.
            SetStartPosition();
            // Slider units are milliseconds, the same units dispatcherTimer_Tick writes and
            // timelineMUp reads.
            timelineSlider.Maximum = media.NaturalDuration.TimeSpan.TotalMilliseconds;

            //Setup the timelineSlider and timer  
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            dispatcherTimer.Start();
            txtTimeLen.Text = media.NaturalDuration.TimeSpan.ToString();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            timelineSlider.Value = media.Position.TotalMilliseconds;
            txtTime.Text = media.Position.ToString(@"hh\:mm\:ss");
        }

        private void timelineMDown(object sender, EventArgs e)
        {
            // Stopping the timer while the thumb is held keeps the tick from pulling the slider
            // back to the playing position.
            dispatcherTimer.Stop();
        }

        private void timelineMUp(object sender, EventArgs e)
        {
            // The slider value is in milliseconds: 90500 becomes 00:01:30.5. Playback resumes
            // after every seek, and the button caption and state are left as they were.
            media.Position = new TimeSpan(0, 0, 0, 0, (int)timelineSlider.Value);
            dispatcherTimer.Start();
            media.Play();
        }

        private void btnFull_Click(object sender, RoutedEventArgs e)
        {
            // Sizes the media to the primary screen and hides the control grid before it toggles
            // full screen; only Window_MouseDoubleClick makes the controls visible again.
            media.Width = System.Windows.SystemParameters.PrimaryScreenWidth;
            media.Height = System.Windows.SystemParameters.PrimaryScreenHeight;
            gridControl.Visibility = System.Windows.Visibility.Hidden;
            if (FullScreenHelper.IsFullscreen(this))
                FullScreenHelper.ExitFullscreen(this);
            else
                FullScreenHelper.GoFullscreen(this);
        }

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (FullScreenHelper.IsFullscreen(this))
            {
                // Leaving full screen restores a fixed 800 by 520 media size and shows both
                // control rows.
                media.Width = 800;
                media.Height = 520;
                gdTime.Visibility = System.Windows.Visibility.Visible;
                gridControl.Visibility = System.Windows.Visibility.Visible;
                FullScreenHelper.ExitFullscreen(this);
            }
            else
            {
                FullScreenHelper.GoFullscreen(this);
                media.Width = this.ActualWidth;
                media.Height = this.ActualHeight;
                // Entering full screen hides the time row and the controls so the video fills the
                // window.
                gdTime.Visibility = System.Windows.Visibility.Hidden;
                gridControl.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void btnBianMa_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("课程无法播放吗?点击（Yes），安装相对应的播放解码器.", "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
            {
                // The installer path is relative, so it is resolved under res in the current
                // working directory.
                System.Diagnostics.Process.Start("res/K-Lite_Codec_Pack_1468_Download.exe", "");
            }
        }

        private void media_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Marking the state stoped keeps Window_Closed from saving a position for a video that
            // played to its end.
            state = PlayState.stoped;
            bool flag = false;
            string result = "";
            string content = FileHelper.Read(VideoHistoryFile, Encoding.UTF8);

            string[] lines = content.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] items = lines[i].Split('|');
                if (items[0] == VideoTitle)
                {
                    flag = true;
                }
                else
                {
                    result += lines[i] + "\r\n";
                }
            }
            // The file is rewritten only when an entry was removed; each kept line gets a CRLF
            // appended.
            if (flag)
            {
                FileHelper.Write(VideoHistoryFile, result, Encoding.UTF8);
            }
        }
    }
}
