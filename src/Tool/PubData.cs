namespace torberix.Tool
{
    public class PubData
    {
        /// <summary>
        /// Base address of the mb/... calls (grades, goods).
        /// </summary>
        public static string appurl = "http://app.example/";
    }
}
