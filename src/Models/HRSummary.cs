/*
 * Per-employee HR counters for sick, business, absence, suspension, late and holiday days, with a
 * parallel set of the same counters under a _y suffix. It also holds usable holiday days, a year
 * count, a start date and the employee's code and name.
 */
using System;

namespace NorlaTro.Models
{
    public class HRSummary
    {
        public decimal objid { get; set; }
        public string empcode { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public System.DateTime startdate { get; set; }
        public int sick_days { get; set; }
        public int business_days { get; set; }
        public int CntActualAbsense { get; set; }
        public int suspend_Days { get; set; }
        public int CntLate { get; set; }
        public int holiday_days { get; set; }
        public int sick_days_y { get; set; }
        public int business_days_y { get; set; }
        public int CntActualAbsense_y { get; set; }
        public int suspend_Days_y { get; set; }
        public int CntLate_y { get; set; }
        public int holiday_days_y { get; set; }
        public int holiday_days_can_use { get; set; }
        public int countyear { get; set; }

    }
}
