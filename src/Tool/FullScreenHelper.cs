using System.Windows;

namespace torberix.Tool
{
    /// <summary>
    /// Switches a window between full screen (no frame, maximized) and its normal frame.
    /// </summary>
    public class FullScreenHelper
    {
        public static bool IsFullscreen(Window window)
        {
            return window.WindowStyle == WindowStyle.None && window.WindowState == WindowState.Maximized;
        }

        public static void GoFullscreen(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            window.WindowState = WindowState.Maximized;
        }

        public static void ExitFullscreen(Window window)
        {
            window.WindowStyle = WindowStyle.SingleBorderWindow;
            window.WindowState = WindowState.Normal;
        }
    }
}
