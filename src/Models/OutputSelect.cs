/*
 * Result triple: a numeric code plus error and message strings.
 */
namespace NorlaTro.Models
{
    public class OutputSelect
    {
        public int out_code { get; set; }
        public string out_err { get; set; }
        public string out_msg { get; set; }
    }
}
