/*
 * Stand-in for Windows Media Player's interop assembly (Interop.WMPLib), which the tutorial uses to
 * play its narration. It has only the members the tutorial calls, keeps the URL and volume it is
 * given (close clears the URL) and plays no sound.
 */
namespace WMPLib
{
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
        void close();
    }

    public interface WindowsMediaPlayer : IWMPPlayer4
    {
    }

    public class WindowsMediaPlayerClass : WindowsMediaPlayer, IWMPControls, IWMPSettings
    {
        private string url = "";
        private bool windowless;
        private int vol = 50;

        public string URL
        {
            get { return this.url; }
            set { this.url = value; }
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

        public void play()
        {
        }

        public void stop()
        {
        }

        public void close()
        {
            this.url = "";
        }

        public int volume
        {
            get { return this.vol; }
            set { this.vol = value; }
        }
    }
}
