/*
 * Plays a video through a libVLC-based control instead of the WPF MediaElement. The constructor
 * hooks the lookup for the native library directory and finishes the control's initialization
 * before any playback. It then starts playing the URL at once and sends libVLC log messages to
 * debug output. Play and pause toggle on the button caption.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using torberix.Tool;

namespace torberix.View
{
    /// <summary>
    /// Play2.xaml 的交互逻辑
    /// </summary>
    public partial class Play2 : Window
    {
        string VideoUrl = "";
        public Play2(string videoUrl, string title)
        {
            InitializeComponent();
            // The handler is attached before EndInit so that it is in place when the control looks
            // for its native library.
            myControl.MediaPlayer.VlcLibDirectoryNeeded += OnVlcControlNeedsLibDirectory;
            myControl.MediaPlayer.EndInit();
            Title = title;
            VideoUrl = videoUrl;                      
            if (VideoUrl != "")
            {
                // Playback starts at once, so the caption reads 暂停 and the next click pauses.
                btnPlay.Content = "暂停";
                myControl.MediaPlayer.Play(new Uri(videoUrl, UriKind.Absolute));
            }
            myControl.MediaPlayer.Log += (_, args) => System.Diagnostics.Debug.WriteLine($"libVLC: {args.Level} {args.Message} - {args.Module}");
        }

        /// <summary>
        /// Needed for the support of the DLL on all platforms (x86/x64)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVlcControlNeedsLibDirectory(object sender, Vlc.DotNet.Forms.VlcLibDirectoryNeededEventArgs e)
        {
            var currentAssembly = System.Reflection.Assembly.GetEntryAssembly();
            var currentDirectory = new System.IO.FileInfo(currentAssembly.Location).DirectoryName;
            // Without a directory, the event's library directory is left unset.
            if (currentDirectory == null)
                return;

            // A 4-byte pointer means a 32-bit process, which needs the x86 build of the native
            // library; otherwise the x64 folder is used.
            if (IntPtr.Size == 4)
                e.VlcLibDirectory = new System.IO.DirectoryInfo(currentDirectory + @"\libvlc\win-x86\");
            else
                e.VlcLibDirectory = new System.IO.DirectoryInfo(currentDirectory + @"\libvlc\win-x64\");
        }
              
        private void playMedia()
        {
            if (btnPlay.Content.ToString()=="播放")
            {
                myControl.MediaPlayer.Play();
                btnPlay.Content = "暂停";
            }
            else
            {
                myControl.MediaPlayer.Pause();
                btnPlay.Content = "播放";
            }
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            playMedia();
        }

        private void btnPre_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }
                     
        private void media_MediaOpened(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            
        }

        private void timelineMDown(object sender, EventArgs e)
        {
        }

        private void timelineMUp(object sender, EventArgs e)
        {
        }
    }
}
