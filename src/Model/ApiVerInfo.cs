using System.Collections.Generic;

namespace torberix.Model
{
    /// <summary>
    /// Reply of the appver call; the first entry of verinfo is the current version.
    /// </summary>
    class ApiVerInfo
    {
        public string code { get; set; }
        public string msg { get; set; }
        public List<ApiVer> verinfo { get; set; }
    }
}
