/*
 * Statement line whose date, branch, type and amount are all strings, with two display properties
 * derived from trantype.
 */
using System;

namespace NorlaTro.Models
{
    public class VEmpStatement
    {
        public string trandate { get; set; }
        public string brcode { get; set; }
        public string br_name { get; set; }
        public string trantype { get; set; }
        public string amount { get; set; }

        public string amount_color
        {
            get
            {
                // Only an exact, case-sensitive "I" picks the dark colour here and the Void label
                // below. Any other value, null included, gets the red colour and Paid.
                if (trantype == "I")
                {
                    return "#2c3e50";
                }
                else
                {
                    return "#fe082d";
                }
            }
        }

        public string trantype_desc
        {
            get
            {
                if (trantype == "I")
                {
                    return "Void";
                }
                else
                {
                    return "Paid";
                }
            }
        }
    }
}
