/*
 * Holiday entry whose month, day and day description are strings, with a remark, show flag, seq
 * and create and update stamps.
 */
using System;

namespace NorlaTro.Models
{
    public class HolidayOfYear
    {
        public decimal objid { get; set; }
        public decimal seq { get; set; }
        public string hd_month { get; set; }
        public string hd_daydesc { get; set; }
        public string hd_day { get; set; }
        public string hd_remark { get; set; }
        public string isshow { get; set; }
        public System.DateTime cdate { get; set; }
        public string cuser { get; set; }
        public System.DateTime ldate { get; set; }
        public string luser { get; set; }
    }
}
