/*
 * Plain record pairing a branch code with a branch name.
 */
namespace NorlaTro.Models
{
    public class Branch
    {
        public string br_code { get; set; }
        public string br_name { get; set; }
    }
}
