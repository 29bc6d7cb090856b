using System;
using System.Windows.Media;

namespace torberix.Tool
{
    /// <summary>
    /// One audio player over MediaPlayer, opened on the given file.
    /// </summary>
    public class MusicPlay
    {
        public enum PlayState
        {
            stoped = 0,
            playing,
            paused
        }

        private readonly MediaPlayer player = new MediaPlayer();
        private PlayState state = PlayState.stoped;

        public MusicPlay(Uri uri)
        {
            player.Open(uri);
        }

        public void Play()
        {
            player.Play();
            state = PlayState.playing;
        }

        public void Pause()
        {
            player.Pause();
            state = PlayState.paused;
        }

        public void Stop()
        {
            player.Stop();
            state = PlayState.stoped;
        }

        public void SetPosition(TimeSpan position)
        {
            player.Position = position;
        }

        public TimeSpan GetPosition()
        {
            return player.Position;
        }

        public void SetSpeed(double speed)
        {
            player.SpeedRatio = speed;
        }

        public PlayState GetPlayState()
        {
            return state;
        }
    }
}
