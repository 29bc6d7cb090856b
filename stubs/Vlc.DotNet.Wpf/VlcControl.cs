// Stand-in for the Vlc.DotNet.Wpf library, which no registry here serves. It offers the members
// that src/View/Play2 calls so the window builds and runs; it decodes and shows no video.
using System;
using System.IO;
using System.Windows.Controls;

namespace Vlc.DotNet.Forms
{
    public class VlcLibDirectoryNeededEventArgs : EventArgs
    {
        public DirectoryInfo VlcLibDirectory { get; set; }
    }
}

namespace Vlc.DotNet.Wpf
{
    public class VlcLogEventArgs : EventArgs
    {
        public string Level { get; set; }
        public string Message { get; set; }
        public string Module { get; set; }
    }

    public class VlcMediaPlayer
    {
        public event EventHandler<Forms.VlcLibDirectoryNeededEventArgs> VlcLibDirectoryNeeded;
        public event EventHandler<VlcLogEventArgs> Log;

        public Uri Media { get; private set; }

        /// <summary>Asks the handlers where the native player lives.</summary>
        public void EndInit()
        {
            VlcLibDirectoryNeeded?.Invoke(this, new Forms.VlcLibDirectoryNeededEventArgs());
        }

        public void Play(Uri media)
        {
            Media = media;
            Play();
        }

        public void Play()
        {
            Log?.Invoke(this, new VlcLogEventArgs { Level = "Warning", Message = "stand-in player: no video is decoded " + Media, Module = "stub" });
        }

        public void Pause()
        {
        }
    }

    public class VlcControl : UserControl
    {
        public VlcMediaPlayer MediaPlayer { get; } = new VlcMediaPlayer();
    }
}
