/*
 * Holds the relative path of the video history data file.
 */
namespace torberix.Tool
{
    public class Config
    {
        public static string VideoHistoryFile = @"\videos\history.dat";
    }
}
