/*
 * Stand-in for Windows Media Player's interop assembly (Interop.WMPLib), which the tutorial uses to
 * play its narration. It has only the members the tutorial calls, keeps what it is given (the URL,
 * the volume, whether it plays or is stopped) and plays no sound.
 */
using System;

namespace WMPLib
{
    /// <summary>
    /// The states the stand-in can be in; values as Windows Media Player numbers them.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
    }

    public interface IWMPPlayer4
    {
        string URL { get; set; }
        bool windowlessVideo { get; set; }
        IWMPControls controls { get; }
        IWMPSettings settings { get; }
        WMPPlayState playState { get; }
    }

    public interface WindowsMediaPlayer : IWMPPlayer4
    {
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer, IWMPControls, IWMPSettings
    {
        private string url = "";
        private bool windowless;
        private int vol = 50;
        private WMPPlayState state = WMPPlayState.wmppsUndefined;

        /// <summary>
        /// A new address replaces the current media, which stops playing.
        /// </summary>
        public string URL
        {
            get { return this.url; }
            set
            {
                this.url = value == null ? "" : value;
                if (this.state == WMPPlayState.wmppsPlaying)
                    this.state = WMPPlayState.wmppsStopped;
            }
        }

        public bool windowlessVideo
        {
            get { return this.windowless; }
            set { this.windowless = value; }
        }

        public IWMPControls controls
        {
            get { return this; }
        }

        public IWMPSettings settings
        {
            get { return this; }
        }

        public WMPPlayState playState
        {
            get { return this.state; }
        }

        /// <summary>
        /// Plays the media at URL; without one there is nothing to play.
        /// </summary>
        public void play()
        {
            if (this.url != "")
                this.state = WMPPlayState.wmppsPlaying;
        }

        public void stop()
        {
            if (this.state != WMPPlayState.wmppsUndefined)
                this.state = WMPPlayState.wmppsStopped;
        }

        /// <summary>
        /// 0 to 100; values outside are brought to the nearer end.
        /// </summary>
        public int volume
        {
            get { return this.vol; }
            set { this.vol = Math.Max(0, Math.Min(100, value)); }
        }
    }
}
