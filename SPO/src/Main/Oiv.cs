/*
 * Abstract base for directory records: an integer ID, an optional parent ID, and name and
 * partition strings.
 */
namespace SPO.Main
{
    public abstract class Oiv
    {
        public int ID { get; set; }
        public int? Parent { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Partition { get; set; }
        public string KeyPartition { get; set; }
    }
}
