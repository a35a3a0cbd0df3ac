/*
 * Menu entry for a user, with ids, text id, link, type and action, all plain strings.
 */
namespace NorlaTro.Models
{
    public class Menu
    {
        public string userid { get; set; }
        public string menuid { get; set; }
        public string textid { get; set; }
        public string urlmenu { get; set; }
        public string menutype { get; set; }
        public string menuaction { get; set; }
    }
}
