/*
 * Announcement record with start, end and audit dates. Two derived properties serve the UI: an
 * image address built from the shared host plus an_image, and an icon name chosen by seq.
 */
using System;
using NorlaTro.Helpers;

namespace NorlaTro.Models
{
    public class Announce
    {
        public decimal objid { get; set; }
        public decimal seq { get; set; }
        public string an_group { get; set; }
        public string an_title { get; set; }
        public string an_desc { get; set; }
        public string an_image { get; set; }
        public string an_type { get; set; }
        public string an_action { get; set; }
        public System.DateTime sdate { get; set; }
        public System.DateTime edate { get; set; }
        public string isshow { get; set; }
        public System.DateTime cdate { get; set; }
        public string cuser { get; set; }
        public System.DateTime ldate { get; set; }
        public string luser { get; set; }
        public string sdate_display { get; set; }

        public string imageurl
        {
            get
            {
                // Plain concatenation, so an an_image of "a.png" gives ImageHost followed by
                // a.png, and a null an_image yields the host alone.
                return $"{ProjectConstant.ImageHost}{an_image}";
            }
        }

        public string an_icon
        {
            get
            {
                // A seq of exactly 0 picks the pin icon. Any other value, negative included, picks
                // the regular announcement icon.
                if (seq == 0)
                {
                    return "pin.png";
                }
                else
                {
                    return "announce.png";
                }
            }
        }
    }
}
