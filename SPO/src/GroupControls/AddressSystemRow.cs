/*
 * Builds one address-element row for a WPF grid: a mark, a label, an editable search combo and a
 * delete button, placed in columns 0 to 3 of a row that it appends. Selection and text changes in
 * the combo update an AddressSystemRowViewModel, which holds either the chosen FIASItem or free
 * text, and are then passed on to the row's own events. The delete button raises onClickDelete,
 * carrying the combo. Setting IsLoaded before loading stored data makes the next combo event be
 * skipped. ComboBoxItemData is the type that the combo's selected item is cast to.
 */
namespace SPO.GroupControls
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    using SPO.Main;
    using System.Collections.Generic;
    using SPO.DataClass;
    using SPO.Controls;
    
    /// <summary>
    /// Owns the four controls of one row. AddToGrid must run before RemoveFromGrid, because
    /// AddToGrid records Index.
    /// </summary>
    public class AddressSystemRow
    {
        const string base_title = "Элемент адреса";

        public event EventHandler<SelectionChangedEventArgs> onSelectionChanged;
        public event EventHandler<TextChangedEventArgs> onTextChanged;
        public event EventHandler<DeleteAddtessClickRoutedEventArgs> onClickDelete;

        TextBlock mark;
        TextBlock tb;
        comboBoxSearch cb;
        ButtonDelete deletebtn;
        
        public int Index { get; set; }

        System.Windows.Controls.RowDefinition Row;

        /// <summary>
        /// A one-shot skip flag. While it is true, whichever of OnSelectionChanged or OnTextChanged
        /// runs first clears it and returns without touching the model or raising events.
        /// </summary>
        public bool IsLoaded = false;

        public AddressSystemRow()
        {
            // This only creates an empty model. The controls exist only when the list constructor
            // chains to this one, so members that use the controls need that constructor.
            m_Data = new AddressSystemRowViewModel(null);
        }

        /// <summary>
        /// The selected index seen by the last handled text change. The value -1 matches no
        /// selection, so text typed before any selection skips the label update and the events.
        /// </summary>
        private int lastIndex = -1; 
        
        public AddressSystemRow(IEnumerable<FIASItem> list)
            : this()
        {
            //создаем составные элементы
            mark = new TextBlock()
                   {
                       Text = "*",
                       VerticalAlignment = VerticalAlignment.Center,
                       HorizontalAlignment = HorizontalAlignment.Right,
                       Margin = new Thickness(0, 0, 5, 0)
                   };

            tb = new TextBlock { Text = base_title, VerticalAlignment = VerticalAlignment.Center, FontSize = 14, TextWrapping = TextWrapping.Wrap };
            
            cb = new comboBoxSearch
                 {
                     VerticalAlignment = VerticalAlignment.Center,
                     HorizontalAlignment = HorizontalAlignment.Stretch,
                     IsReadOnly = false,
                     IsEditable = true,
                     Margin = new Thickness(0, 3, 0, 3)
                 };
            // Hides I_err and gives ImgErrColumn zero width. The row signals bad input through
            // mark instead, which CheckOff drives.
            cb.I_err.Visibility = Visibility.Hidden;
            cb.ImgErrColumn.Width = new GridLength(0);
            
            cb.onSelectionChanged += OnSelectionChanged;
            cb.onTextChanged += OnTextChanged;

            deletebtn = new ButtonDelete
                        {
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Right,
                            Margin = new Thickness(3, 3, 0, 3),
                            IsTabStop = false
                        };

            deletebtn.Click += new EventHandler<RoutedEventArgs>(OnClickDelete);

            //заполняем список элементов
            AddressSystemGrid.FillComboBox(cb, list);
            
            //отметку скрываем пока
            ShowHideMark(false);
        }

        //удалить
        void OnClickDelete(Object sender, RoutedEventArgs e)
        {
            //вызываем событие для родителя
            if (onClickDelete != null)
                onClickDelete(sender, new DeleteAddtessClickRoutedEventArgs { ComboBoxDelete = cb });
        }

        //новый выбранный элемент
        public ComboBoxItemData SelectedItem
        {
            get
            {
                // The cast needs the combo's items to be ComboBoxItemData. With no selection it
                // returns null.
                return (ComboBoxItemData)cb.SelectedItem;
            }
            set
            {
                cb.SelectedItem = value;
            }
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //если загружаем из базы
            if (IsLoaded)
            {
                //ставим условие пропуска
                IsLoaded = false;

                //выходим без специальных действий
                return;
            }
            
            //если недавно выбрали
            if (e.AddedItems.Count > 0)
            {
                // Example: picking an item whose Data is a FIASItem stores that item, so Value
                // then returns the item's ToString() instead of typed text.
                m_Data.FiasItem = ((ComboBoxItemData)e.AddedItems[0]).Data;
            }
            else if (e.RemovedItems.Count > 0)
            {
                //если недавно удалили
                m_Data.FiasItem = null;
            }

            // The label and Value are rebuilt from the model's item, whether that item came from
            // this event or was already set.
            if (m_Data.FiasItem != null)
            {
                //новый префикс
                tb.Text = m_Data.FiasItem.MapPrefix(false);
                m_Data.Value = m_Data.FiasItem.NAME;
            }
            else
            {
                //базовый префикс
                tb.Text = base_title;
                m_Data.Value = null;
            }

            //если обработчик добавлен, сообщим о произошедшем
            if (onSelectionChanged != null)
                onSelectionChanged(this, e);

        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            //если загружаем из базы
            if (IsLoaded)
            {
                //ставим условие пропуска
                IsLoaded = false;

                //выходим без специальных действий
                return;
            }

            //поставили условие что это событие порождал листбокс
            if (lastIndex != cb.SelectedIndex)
            {
                // This branch runs only when the selected index has moved, for example from -1 to
                // 2 after the third item is picked. A text change that leaves the index unchanged
                // skips straight to storing the text.
                lastIndex = cb.SelectedIndex;

                if (lastIndex != -1)
                {
                    //достаем выделенный элемент
                    ComboBoxItemData item = SelectedItem;

                    //новый префикс
                    tb.Text = item.Data.MapPrefix(false);

                }
                else tb.Text = base_title;

                //если обработчик добавлен
                if (onTextChanged != null)
                    //вызываем событие об изменении
                    onTextChanged(sender, e);

                //если обработчик добавлен, сообщим о произошедшем
                if (onTextChanged != null)
                    onTextChanged(this, e);

            }

            // This always runs. The typed text is stored, but Value returns it only while FiasItem
            // is null.
            m_Data.Value = cb.Text;
            
        }


        public void AddToGrid(Grid g)
        {
            Row = new System.Windows.Controls.RowDefinition();
            
            Row.Height = GridLength.Auto;
            g.RowDefinitions.Add(Row);
            // Example: a grid with 2 rows gets a third, so Index is 2 and all four controls go
            // into row 2.
            Index = g.RowDefinitions.Count - 1;

            //добавляем в грид четыре наших элемента
            Const.AddToGrid(g, mark, 0, g.RowDefinitions.Count() - 1);
            Const.AddToGrid(g, tb, 1, g.RowDefinitions.Count() - 1);
            Const.AddToGrid(g, cb, 2, g.RowDefinitions.Count() - 1);
            Const.AddToGrid(g, deletebtn, 3, g.RowDefinitions.Count() - 1);
        }

        //удаление визуальных элементов строки адреса
        public void RemoveFromGrid(System.Windows.Controls.Grid g)
        {
            //удаление элементов
            g.Children.Remove(this.mark);
            g.Children.Remove(this.tb);
            g.Children.Remove(this.cb);
            g.Children.Remove(this.deletebtn);
            
            // Uses the Index recorded by AddToGrid, so that value must still equal this row's
            // position in g.
            g.RowDefinitions.RemoveAt(Index);
        }

        AddressSystemRowViewModel m_Data;
        public AddressSystemRowViewModel Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                // A null value is ignored, and the current model is kept.
                if (value != null)
                {
                    m_Data = value;

                    tb.Text = m_Data.Prefix;
                    // Prefix and Value both come from FiasItem when one is set. With none, the
                    // label gets null and the combo gets the stored text. The model's item is
                    // pushed into the combo only when nothing is selected yet.
                    cb.Text = m_Data.Value;

                    //если элемент ФИАС
                    if (cb.SelectedItem == null && m_Data.FiasItem != null)
                        cb.SelectedItem = m_Data.FiasItem;
                }
            }
        }

        public bool InputEnable
        {
            get
            {
                // True only when both the combo and the delete button are enabled.
                return cb.IsEnabled && deletebtn.IsEnabled;
            }
            set
            {
                cb.IsEnabled = value;
                deletebtn.IsEnabled = value;
            }
        }

        bool FCheckOff = false;
        /// <summary>
        /// Setting true shows mark and setting false hides it. The list constructor starts with the
        /// mark hidden.
        /// </summary>
        public bool CheckOff
        {
            get
            {
                return FCheckOff;
            }
            set
            {
                FCheckOff = value;
                ShowHideMark(this.FCheckOff);
            }
        }

        //скрыть, или показать отметку о неверно указанных данных
        private void ShowHideMark(bool flag)
        {
            // Hidden rather than Collapsed, so column 0 keeps its width and the rows stay aligned.
            if (flag)
                mark.Visibility = Visibility.Visible;
            else mark.Visibility = Visibility.Hidden;
        }
    }

    //Это дополнительные элементы для элемента адреса
    public class AddressSystemRowViewModel
    {
        /// <summary>
        /// The item may be null, as it is when the row's parameterless constructor builds the
        /// model. In that case Prefix is null, Value is the stored text and Id is Guid.Empty.
        /// </summary>
        public AddressSystemRowViewModel(FIASItem item)
        {
            this.FiasItem = item;
        }

        public string Prefix
        {
            get
            {
                if (this.FiasItem != null) return this.FiasItem.MapPrefix(false);
                else return null;
            }
        }

        private string m_Value;
        public string Value
        {
            get
            {
                //если есть Фиас элемент, выдаем его полное имя
                if (this.FiasItem != null)
                    return this.FiasItem.ToString();
                else
                    //иначе отдаем свое специальное имя
                    return m_Value;
            }
            set
            {
                //перепишем наше значение
                m_Value = value;
            }
        }

        /// <summary>
        /// Guid.Empty marks a value with no FIASItem, such as free text typed into the combo.
        /// </summary>
        public Guid Id
        {
            get
            {
                //только если есть ФИАС, то и айди
                if (this.FiasItem != null) return this.FiasItem.ID;
                else return Guid.Empty;
            }
        }

        public FIASItem FiasItem { get; set; }
    }

    //внутренний класс для специального типа элемента комбо, 
    //чтобы хранить в нем айди адреса и ссылку на элемент ФИАС
    public class ComboBoxItemData:ComboBoxItem
    {
        //айди айтема
        public Guid ID { get; set; }

        //ссылка на данные
        public FIASItem Data { get; set; }
    }
}
