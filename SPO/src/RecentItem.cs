/*
 * One recent-files XML entry as strings; ListFile fills each property from the child element of
 * the same name.
 */
namespace SPO
{
    public class RecentItem
    {
        public string name {get; set;}
        public string fio_surname {get; set;}
        public string fio_name {get; set;}
        public string stateon {get; set;}
        public string form_code { get; set; }
        public string last_updated { get; set; }
        public string report_date { get; set; }
        public string type_spr { get; set; }
    }
}
