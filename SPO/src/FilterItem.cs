/*
 * Pairs a combo-box caption with the FormCode it filters recent files by.
 */
namespace SPO
{
    using SPO.DataClass;

    public class FilterItem
    {
        public string Title { get; set; }

        public FormCode Code { get; set; }

        public override string ToString()
        {
            return this.Title;
        }

    }
}
