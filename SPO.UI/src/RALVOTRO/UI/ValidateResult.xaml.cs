/*
 * Shows a window that renders logical-control warnings as an HTML table and lets the user toggle
 * two display flags. The constructor builds the HTML body with GetLogicalControl, which uses the
 * div, table and td helpers and takes group titles from GetNameRuleBlock. It wraps the body
 * through Html.Generate and hands the result to wb. IsShowGlobal and IsShowThisSection are bound
 * through DataContext; they read and write inverted flags in the application-wide
 * Globals.ShowIntermediateResult, and the section flag is chosen by the runtime type of content.
 * Their values at construction are snapshotted, and on exit SaveSettings writes only the changed
 * flags to the executable's configuration file.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;
using RALVOTRO.ControlLibraryGreen;
using RALVOTRO.DataClass;
using RALVOTRO.Logic.Helpers;
using System.ComponentModel;
using System.Configuration;

namespace RALVOTRO.UI
{
    public partial class ValidateResult : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Section view model supplied by the caller; its runtime type alone decides which
        /// per-section flag IsShowThisSection and SaveSettings use. Null or an unlisted type
        /// matches no section.
        /// </summary>
        private Object content = null;

        public ValidateResult(IDictionary<ErrorType, List<string>> AlcControl
            , Guid AdocGuid, List<ViewModelBase> APageList, Model m, object _content)
        {
            InitializeComponent();
            // Yields an empty string when there are no warnings, so the page is then an empty html
            // body.
            string strHtml = GetLogicalControl(AlcControl);

            // The fragment is wrapped in html and body tags and passed through GetHtml before wb
            // receives it via NavigateToString.
            wb.NavigateToString(this.GetHtml("<Html><body>" + strHtml + "</body></Html>"));

            // Binding the window to itself lets the XAML reach IsShowGlobal and IsShowThisSection
            // directly.
            this.DataContext = this;
            // content must be assigned before the snapshot below, because IsShowThisSection reads
            // it; with content still null the getter returns false and the snapshot would not
            // match the stored flag.
            content = _content;
            // These snapshots are the baseline isModifed compares against when the window is
            // closed through btnExit_Click.
            wasShowGlobal = IsShowGlobal;
            wasShowThisSection = IsShowThisSection;
        }

        /// <summary>
        /// Формирование HTML-документа
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private string GetHtml(string content)
        {
            // Delegates to Html.Generate with its second argument set to true; the returned string
            // is what wb displays.
            return Html.Generate(content, true);
        }

        /// <summary>
        /// Получение HTML-строки логического контроля
        /// </summary>
        /// <param name="lcControl">Список ошибок</param>
        /// <returns>HTML-строка логического контроля</returns>
        private string GetLogicalControl(IDictionary<ErrorType, List<string>> lcControl)
        {
            // Stays empty unless at least one list holds a message; GetCountAllBlocks covers the
            // case of a non-empty dictionary whose lists are all null or empty.
            string strHtml = string.Empty;
            if ((lcControl != null) && (lcControl.Count > 0) && (GetCountAllBlocks(lcControl) > 0))
            {
                // Opens a centered wrapper with 10px padding; it is closed by the div() call after
                // the table.
                strHtml += div(htmlAlignType.center, 10, "");
                strHtml += "<h3>Результаты логического контроля данных</h3>\n";
                // Bordered table at 100% width; because the short td overloads default to a
                // bordered style, each cell also gets a 1px border and 5px padding.
                strHtml += table(true, true, "100%");
                strHtml = strHtml + "<tr>\n";

                // Header row with two columns: row number and warning text.
                strHtml += td("№", htmlAlignType.center);
                strHtml += td("Перечень предупреждений логического контроля", htmlAlignType.center);
                strHtml = strHtml + "</tr>\n";

                // numLcControl counts message rows across every group and drives the page break;
                // cnt numbers rows within the current group and is reset at each group header.
                int numLcControl = 0;
                int cnt = 0;
                foreach (var item in lcControl)
                {
                    // A group header row is written only for keys that have messages, as a single
                    // bold title cell spanning both columns.
                    if ((item.Value != null) && (item.Value.Count > 0))
                    {
                        strHtml = strHtml + "<tr>\n";
                        strHtml += td(GetNameRuleBlock(item.Key), htmlAlignType.left, 2);
                        strHtml = strHtml + "</tr>\n";
                        cnt = 0;
                    }

                    // A null list is treated as empty, so such a key adds no rows.
                    foreach (string str in item.Value ?? new List<string>())
                    {
                        numLcControl++;
                        cnt++;
                        // Only the 11th message row of the whole table gets page-break-after.
                        // Example: groups of 4 and 8 messages put the break after the row numbered
                        // 7 in the second group, since 4 + 7 = 11.
                        if (numLcControl == 11)
                        {
                            strHtml = strHtml + "<tr style=\"page-break-after: always;\">\n";
                        }
                        else
                        {
                            strHtml = strHtml + "<tr>\n";
                        }
                        // Message text is inserted verbatim into the cell, so any markup it
                        // contains is rendered rather than shown as text.
                        strHtml += td(cnt.ToString(), htmlAlignType.center);
                        strHtml += td(str, htmlAlignType.left);
                        strHtml = strHtml + "</tr>\n";
                    }
                }

                // Closes the warnings table and the centered wrapper, then adds a left-aligned
                // block with a borderless full-width table and an empty div with id
                // LogicalControl.
                strHtml = strHtml + table(false);
                strHtml += div();

                strHtml += div(htmlAlignType.left, 10, "");
                strHtml += table(true, false, "100%");
                strHtml = strHtml + "<tr>\n";

                strHtml = strHtml + table(false);
                strHtml += div();
                strHtml = strHtml + "<div id=\"LogicalControl\">\n</div>\n";
            }

            return strHtml;
        }

        /// <summary>
        /// Возвращает количество всех предупреждений логического контроля
        /// </summary>
        /// <param name="lcControl">Список предупреждений логического контроля</param>
        /// <returns>количество всех предупреждений логического контроля</returns>
        private int GetCountAllBlocks(IDictionary<ErrorType, List<string>> lcControl)
        {
            // Sums the message counts of all keys, skipping null lists; for example, lists of 3
            // items, null and 0 items give 3.
            int cnt = 0;
            foreach (var item in lcControl)
            {
                if (item.Value != null)
                {
                    cnt = cnt + item.Value.Count;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Строка заголовка предупреждения логического контроля
        /// </summary>
        /// <param name="ruleBlock">Тип заголовка</param>
        /// <returns>Строка заголовка предупреждения логического контроля</returns>
        private string GetNameRuleBlock(ErrorType ruleBlock)
        {
            // Any ErrorType not listed below leaves this empty, so its group header row becomes an
            // empty spanning cell.
            string strRes = string.Empty;
            switch (ruleBlock)
            {
                // Titles carry their own b tags and rely on td inserting content without escaping.
                case ErrorType.LBTwoSection_Matching_Data:
                    {
                        strRes = "<b>Несоответствие данных между разделами</b>";
                        break;
                    }
                case ErrorType.LBTwoSection_Mismatch_DatesInf:
                    {
                        strRes = "<b>Несоответствие дат</b>";
                        break;
                    }
                case ErrorType.LBOneSection_Not_Filled_Fields:
                    {
                        strRes = "<b>Незаполненные поля</b>";
                        break;
                    }
                case ErrorType.LBOneSection_Not_Correct_Values:
                    {
                        strRes = "<b>Некорректные значения</b>";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return strRes;
        }

        /// <summary>
        /// Форматирование тега div
        /// </summary>
        /// <param name="align">Значение выравнивания</param>
        /// <param name="padding">Значение отступов в px</param>  
        /// <param name="page_break_before">Перевод страницы перед элементом</param>      
        /// <param name="classelement">Класс стилей</param>  
        /// <returns>Отформатированный тег div</returns> 
        public string div(htmlAlignType align, double padding, bool page_break_before, string classelement = "")
        {
            // Builds the opening tag from an optional class attribute, the alignment from
            // htmlConst.GetAling, and a style that always starts with width 100% followed by
            // htmlConst.GetPadding, with the vertical value fixed at 0.
            string strRes = "<div" + (!string.IsNullOrEmpty(classelement) ? " class=\"" + classelement + "\"" : "")
                 + htmlConst.GetAling(align) + " style=\"width: 100%;"
                 + htmlConst.GetPadding(padding, 0);   
            // The page-break rule goes inside the same style attribute, which is closed only
            // afterwards; the caller closes the element itself with div().
            if (page_break_before)
                    strRes += " page-break-before: always;";
            strRes += "\">\n";

            return strRes;
        }

        /// <summary>
        /// Форматирование тега div
        /// </summary>
        /// <param name="align">Значение выравнивания</param>
        /// <param name="paddingWidth">Значение отступов в px по горизонтали</param>  
        /// <param name="paddingHeight">Значение отступов в px по вертикали</param> 
        /// <param name="page_break_before">Перевод страницы перед элементом</param>      
        /// <param name="classelement">Класс стилей</param>  
        /// <returns>Отформатированный тег div</returns> 
        public string div(htmlAlignType align, double paddingWidth, double paddingHeight, bool page_break_before, string classelement = "")
        {
            // Same as the overload above, except that both padding values are passed to
            // htmlConst.GetPadding.
            string strRes = "<div" + (!string.IsNullOrEmpty(classelement) ? " class=\"" + classelement + "\"" : "")
                 + htmlConst.GetAling(align) + " style=\"width: 100%;"
                 + htmlConst.GetPadding(paddingWidth, paddingHeight);
            if (page_break_before)
                strRes += " page-break-before: always;";
            strRes += "\">\n";

            return strRes;
        }

        /// <summary>
        /// Форматирование тега div
        /// </summary>
        /// <param name="align">Значение выравнивания</param>
        /// <param name="padding">Значение отступов в px</param>        
        /// <param name="classelement">Класс стилей</param>  
        /// <returns>Отформатированный тег div</returns> 
        public string div(htmlAlignType align, double padding, string classelement = "")
        {
            // Shorthand with no page break.
            return div(align, padding, false, classelement);
        }

        /// <summary>
        /// Форматирование тега div
        /// </summary>
        /// <param name="align">Значение выравнивания</param>
        /// <param name="classelement">Класс стилей</param>  
        /// <returns>Отформатированный тег div</returns> 
        public string div(htmlAlignType align, string classelement = "")
        {
            // Shorthand with zero padding and no page break.
            return div(align, 0, false, classelement);
        }

        /// <summary>
        /// Закрывающий тег div
        /// </summary>
        /// <returns>Закрывающий тег div</returns>
        public string div()
        {
            // Closing tag; each opening div call needs one matching call to keep the markup
            // nested.
            return "</div>\n";
        }

        /// <summary>
        /// Defaults to a table without border.
        /// </summary>
        public string table(bool start)
        {
            return table(start, false);
        }

        /// <summary>
        /// Defaults the width to 0, which means no width rule.
        /// </summary>
        public string table(bool start, bool border)
        {
            return table(start, border, 0);
        }

        public string table(bool start, bool border, int w)
        {
            // Only a positive width becomes a pixel value, e.g. 600 gives "600px"; 0 or a negative
            // number leaves the width out.
            string strW = (w > 0 ? String.Format("{0}px", w.ToString()) : String.Empty);
            return table(start, border, strW);
        }

        public string table(bool start, bool border, string w)
        {
            // When start is false, every other argument is ignored and the closing tag is
            // returned.
            if (start)
            {                
                string strStyle = String.Empty;
                // The string is used as given, so callers can pass units such as "100%".
                if (!String.IsNullOrEmpty(w))
                    strStyle = String.Format("width:{0};", w);

                // A bordered table gets a 2px black outer border with collapsed borders; otherwise
                // border is 0.
                return (border ? String.Format("<table style=\"border: 2px solid black; border-collapse: collapse; {0}\">\n", strStyle)
                    : String.Format("<table style=\"border:0px; {0}\">\n", strStyle));
            }

            return "</table>\n";
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="align">Выравнивание в ячейке</param>
        /// <param name="colspan">Количество объединяемых ячеек столбцов</param>
        /// <param name="width">Ширина ячейки</param>
        /// <param name="style">Индивидуальные css-стили для ячейки</param>
        /// <param name="border">Рисуется ли border на ячейке</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, htmlAlignType align, int colspan, int width, string style, bool border)
        {
            // With border on, the 1px black border and 5px padding are appended after any caller
            // style, separated by "; "; with border off, the style is passed on unchanged.
            if (border)
            {
                if (!string.IsNullOrEmpty(style))
                    style = style + "; border: 1px solid black; padding: 5px;";
                else
                    style = "border: 1px solid black; padding: 5px;";
            }
            // Turning style, align and colspan into attributes is left to htmlConst; s is placed
            // between the tags unescaped.
            string strStyle = htmlConst.GetStyle(style);

            return "<td" + htmlConst.GetAling(align) + htmlConst.GetColSpan(colspan) + strStyle + ">" + s + "</td>";
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="align">Выравнивание в ячейке</param>
        /// <param name="colspan">Количество объединяемых ячеек столбцов</param>
        /// <param name="width">Ширина ячейки</param>
        /// <param name="style">Индивидуальные css-стили для ячейки</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, htmlAlignType align, int colspan, int width, string style)
        {
            // Every overload without a border argument ends here, so cells are bordered by
            // default.
            return td(s, align, colspan, width, style, true);
        }


        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="align">Выравнивание в ячейке</param>
        /// <param name="colspan">Количество объединяемых ячеек столбцов</param>
        /// <param name="width">Ширина ячейки</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, htmlAlignType align, int colspan, int width)
        {
            return td(s, align, colspan, width, string.Empty);
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="align">Выравнивание в ячейке</param>
        /// <param name="colspan">Количество объединяемых ячеек столбцов</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, htmlAlignType align, int colspan)
        {
            return td(s, align, colspan, 0);
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s)
        {
            // Passes htmlAlignType.none and no colspan.
            return td(s, htmlAlignType.none, 0);
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="colspan">Количество объединяемых ячеек столбцов</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, int colspan)
        {
            return td(s, htmlAlignType.none, colspan);
        }

        /// <summary>
        /// Форматирование ячейки td
        /// </summary>
        /// <param name="s">Контент ячейки</param>
        /// <param name="align">Выравнивание в ячейке</param>
        /// <returns>Отформатированная ячейки td</returns>
        public string td(string s, htmlAlignType align)
        {
            // The form GetLogicalControl uses for number and message cells: bordered, no colspan.
            return td(s, align, 0);
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // The config file is written only if a flag differs from its value at construction;
            // the Globals flags themselves were already updated by the property setters as the
            // user toggled them.
            if(isModifed)
            {
                SaveSettings();
            }

            // Close runs after the save attempt, so a save that hits a
            // ConfigurationErrorsException still closes the window.
            this.Close();
        }

        #region Event Handlers

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is valid only while the left button is down, so presses of other buttons
            // are ignored here.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #endregion

        /// <summary>
        /// Checkbox value for the current section, stored inverted in the flag matching content's
        /// type; the flag lives in Globals, so a change is visible application-wide at once.
        /// </summary>
        public bool IsShowThisSection
        {
            get
            {
                // The first matching type wins; content of any unlisted type, or null, yields
                // false.
                if(content is TitleListFamilyViewModel)
                {
                    // Each branch returns the negation of the stored flag, so a stored true shows
                    // as unchecked.
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.SectionFamilyMemberTitle);
                }
                else if(content is TitleListViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.SectionSelfTitle);
                }
                if (content is Part1_IncomeInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section1);
                }
                else if(content is Part2_ExpensesInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section2);
                }
                else if(content is Part3_1_RealEstateInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section31);
                }
                else if (content is Part3_2_VehiclesInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section32);
                }
                else if(content is Part4_IBAOCInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section4);
                }
                else if(content is Part5_1_SecuritiesInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section51);
                }
                else if(content is Part5_2_SecuritiesInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section52);
                }
                else if(content is Part6_1_IATPOInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section61);
                }
                else if(content is Part6_2_IATPOInfoViewModel)
                {
                    return (!((App)Application.Current).Globals.ShowIntermediateResult.Section62);
                }
                return false;
            }
            set
            {
                // Each branch stores !value in the flag that matches content's type and raises a
                // change notification only when the stored value actually changes, so repeated
                // identical sets stay silent.
                if(content is TitleListFamilyViewModel)
                {
                    if(((App)Application.Current).Globals.ShowIntermediateResult.SectionFamilyMemberTitle != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.SectionFamilyMemberTitle = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                else if(content is TitleListViewModel)
                {
                    if(((App)Application.Current).Globals.ShowIntermediateResult.SectionSelfTitle != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.SectionSelfTitle = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part1_IncomeInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section1 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section1 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part2_ExpensesInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section2 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section2 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part3_1_RealEstateInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section31 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section31 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part3_2_VehiclesInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section32 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section32 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part4_IBAOCInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section4 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section4 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part5_1_SecuritiesInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section51 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section51 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part5_2_SecuritiesInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section52 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section52 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part6_1_IATPOInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section61 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section61 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
                if(content is Part6_2_IATPOInfoViewModel)
                {
                    if (((App)Application.Current).Globals.ShowIntermediateResult.Section62 != !value)
                    {
                        ((App)Application.Current).Globals.ShowIntermediateResult.Section62 = !value;
                        NotifyPropertyChanged("IsShowThisSection");
                    }
                }
            }
        }

        public bool IsShowGlobal
        {
            get
            {
                // Inverted view of the application-wide Global flag, using the same polarity as
                // the section flags.
                return (!((App)Application.Current).Globals.ShowIntermediateResult.Global);
            }
            set
            {
                // Only a real change updates the flag and raises PropertyChanged.
                if (((App)Application.Current).Globals.ShowIntermediateResult.Global != !value)
                {
                    ((App)Application.Current).Globals.ShowIntermediateResult.Global = !value;
                    NotifyPropertyChanged("IsShowThisSection");
                }
            }
        }

        #region Property Changed

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; info must match a property name
        /// for bindings to refresh.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(info)); }
        }
        #endregion


        #region Settings
            /// <summary>
            /// Values of IsShowGlobal and IsShowThisSection captured in the constructor, after
            /// content was set.
            /// </summary>
            bool wasShowGlobal; //настройки до редактирования
            bool wasShowThisSection; //настройки до редактирования


        /// <summary>
        /// Если были сделаны изменения (сравниваем было до редактирования, и стало после)
        /// </summary>
        private bool isModifed
        {
            get
            {
                // True if either bound property differs from its snapshot; toggling a box twice
                // returns it to the snapshot and counts as unchanged.
                return (wasShowGlobal != IsShowGlobal || wasShowThisSection != IsShowThisSection);
            }
        }

        /// <summary>
        /// Сохранение настроек
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // ConfigurationUserLevel.None opens the application's own executable configuration
                // file rather than a per-user file.
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                //значения могут обновиться только если были изменения
                //Глобальная галочка
                if (wasShowGlobal != IsShowGlobal)
                {
                    // !IsShowGlobal equals the stored Global flag, so the file keeps the same
                    // polarity as Globals; ticking the box, which makes IsShowGlobal true, writes
                    // "False".
                    settings["ShowFLKGlobal"].Value = (!IsShowGlobal).ToString();
                }
                //Галочка только на этой секции
                if (wasShowThisSection != IsShowThisSection)
                {
                    // Keys follow the same type-to-flag mapping as IsShowThisSection, and each
                    // stores the flag's non-inverted value.
                    if (content is TitleListFamilyViewModel)
                        settings["ShowFLKSectionFamilyMemberTitle"].Value = (!IsShowThisSection).ToString();
                    else if (content is TitleListViewModel)
                        settings["ShowFLKSectionSelfTitle"].Value = (!IsShowThisSection).ToString();
                    if (content is Part1_IncomeInfoViewModel)
                    {
                        settings["ShowFLKSection1"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part2_ExpensesInfoViewModel)
                    {
                        settings["ShowFLKSection2"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part3_1_RealEstateInfoViewModel)
                    {
                        settings["ShowFLKSection31"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part3_2_VehiclesInfoViewModel)
                    {
                        settings["ShowFLKSection32"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part4_IBAOCInfoViewModel)
                    {
                        settings["ShowFLKSection4"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part5_1_SecuritiesInfoViewModel)
                    {
                        settings["ShowFLKSection51"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part5_2_SecuritiesInfoViewModel)
                    {
                        settings["ShowFLKSection52"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part6_1_IATPOInfoViewModel)
                    {
                        settings["ShowFLKSection61"].Value = (!IsShowThisSection).ToString();
                    }
                    if (content is Part6_2_IATPOInfoViewModel)
                    {
                        settings["ShowFLKSection62"].Value = (!IsShowThisSection).ToString();
                    }
                }
                // RefreshSection then drops the cached appSettings section, so later reads through
                // ConfigurationManager see the saved values.
                configFile.Save();
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                // On a configuration error, the message goes only to the console; the in-memory
                // Globals flags keep their new values.
                Console.WriteLine("Error writing app settings");
            }
        }
        #endregion
    }
}
