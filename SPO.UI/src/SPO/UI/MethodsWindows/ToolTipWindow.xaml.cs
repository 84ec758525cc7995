using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace SPO.UI.MethodsWindows
{
    /// <summary>
    /// Класс, являющийся подсказкой в PopupWindow
    /// </summary>
    public partial class ToolTipWindow : Popup
    {
        /// <summary>
        /// Конструктор
        /// </summary> 
        public ToolTipWindow()
        {
            // Builds the FlowDocument from ToolTipWindow.xaml and assigns the named field
            // "section". Until this has run, that field is null, so SetText and AppendText would
            // throw NullReferenceException.
            InitializeComponent();
        }

        /// <summary>
        /// Метод, устанавливающий текст из строки в качестве подсказки
        /// </summary>
        /// <param name="AText">Строка-текст подсказки</param>
        public void SetText(string AText)
        {
            // Clearing makes sure only the new text is shown. The Paragraph here is created fresh
            // on every call, so this overload never shares a block with the dictionaries.
            section.Blocks.Clear();
            section.Blocks.Add(new Paragraph(new Run(AText)));
        }

        /// <summary>
        /// Метод, устанавливающий текст из Block в качестве подсказки
        /// </summary>
        /// <param name="e">Блок-текст подсказки</param>
        /// <param name="isOpen">Флаг открытия подсказки</param>
        public void SetText(Block e, out bool isOpen)
        {
            // A null block leaves the previous content in place and reports false through isOpen,
            // so the caller can keep the popup closed. Because isOpen is an out parameter, both
            // paths must assign it before returning.
            if (e != null)
            {
                section.Blocks.Clear();
                // The block comes straight from a shared static dictionary, and a WPF Block can
                // sit in only one BlockCollection at a time. Clearing first detaches whatever this
                // popup held before. Adding a block that is still shown in another ToolTipWindow
                // throws InvalidOperationException, so a tip must leave one popup before it can be
                // shown in another.
                section.Blocks.Add(e);
                isOpen = true;
                return;
            }
            isOpen = false;
        }

        /// <summary>
        /// Метод, добавляющий еще один блок к подсказке
        /// </summary>
        /// <param name="e">Блок</param>
        public void AppendText(Block e)
        {
            // Unlike SetText, this clears nothing, so the block is shown after the current
            // content. The single-parent rule still holds: a block already in this section, or in
            // another popup, makes Add throw.
            section.Blocks.Add(e);
        }
    }
}
