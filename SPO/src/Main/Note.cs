/*
 * Plain data holder pairing a number with a message text.
 */
namespace SPO.Main
{
    public class Note
    {
        public int Number { get; set; }
        public string Message { get; set; }
    }
}
