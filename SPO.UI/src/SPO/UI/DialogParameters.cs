/*
 * Holds the four texts of a message dialog (title, message, extended message and close-button
 * caption), with each shorter constructor chaining to the next longer one and filling what it
 * lacks with a default.
 */
namespace SPO.UI
{
    public class DialogParameters
    {
        public string Title
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }
        public string MessageExtended
        {
            get;
            set;
        }
        public string TitleCloseButton
        {
            get;
            set;
        }

        public DialogParameters(string title, string message, string messageEx, string TitleCloseBtn)
        {
            Title = title;
            Message = message;
            MessageExtended = messageEx;
            TitleCloseButton = TitleCloseBtn;
        }

        public DialogParameters(string title, string message, string messageEx) : this(title, message, messageEx, "Закрыть приложение") { }
        public DialogParameters(string title, string message) : this(title, message, string.Empty) { }
        /// <summary>
        /// Tracing new DialogParameters("x"): Title gets the fixed default caption, Message "x",
        /// MessageExtended empty and TitleCloseButton the fixed close caption; the parameterless
        /// form does the same with an empty message.
        /// </summary>
        public DialogParameters(string message) : this("Сообщение", message) { }
        public DialogParameters() : this(string.Empty) { }
        }
}
