namespace SyveVio
{
    using System;

    /// <summary>
    /// One log message: its opening line's header fields and the text of all lines joined to it.
    /// </summary>
    public class MSG
    {
        public bool Marked { get; set; }
        public string ID { get; set; }
        public DateTime TS { get; set; }
        public string Kat { get; set; }
        public string Thread { get; set; }
        public string Klasse { get; set; }
        public string Message { get; set; }
        public string Msg1stL { get; set; }
        public string Source { get; set; }

        public MSG(bool marked)
        {
            Marked = marked;
        }
    }
}
