namespace torberix.Model
{
    /// <summary>
    /// A clickable block of a page, read from a chapter's key file; id matches the sound entry it plays.
    /// </summary>
    class BlockInfo
    {
        public int id { get; set; }
        public int Page { get; set; }
        public int x { get; set; }
        public int y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
