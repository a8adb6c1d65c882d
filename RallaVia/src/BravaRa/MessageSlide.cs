using System;

namespace BravaRa
{
    /// <summary>
    /// One row of the messages list: the message's display strings and, while the row is
    /// selected, its delete, profile and download buttons.
    /// </summary>
    public class MessageSlide : Slide
    {
        public long MessageId;

        public String From;

        public String Time;

        /// <summary>
        /// The text fitted to the row width, and the same text cut to two lines.
        /// </summary>
        public String Content;

        public String ContentTwoLine;

        public bool IsSelect;

        public MenuEntry menuEntry_Delete { get; set; }

        public MenuEntry menuEntry_Profile { get; set; }

        public MenuEntry menuEntry_Download { get; set; }
    }
}
