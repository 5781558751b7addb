/*
 * Plain holder for one TV program entry, with station, date, start and end times, titles,
 * performer, genre and text. Every field, including year, month and times, is kept as an unparsed
 * string.
 */
using System;

namespace NicoHeehaw.Model.DataModels
{
    public class iEPG
    {
        public string ID { get; set; }
        public string ContentType { get; set; }
        public string Version { get; set; }
        public string Station { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string Date { get; set; }

        public string Start { get; set; }
        public string End { get; set; }
        public string ProgramTitle { get; set; }
        public string ProgramSubtitle { get; set; }
        public string Performer { get; set; }

        public string Genre { get; set; }
        public string Subgenre { get; set; }
        public string Text { get; set; }
    }
}
