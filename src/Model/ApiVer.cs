namespace torberix.Model
{
    /// <summary>
    /// One version entry of the appver reply; isupdate 1 means the old version must not go on.
    /// </summary>
    class ApiVer
    {
        public string ver { get; set; }
        public int isupdate { get; set; }
    }
}
