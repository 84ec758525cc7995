using System;
using System.Collections.Generic;
using System.Linq;

namespace SPO.UI
{
    /// <summary>
    /// Класс со статическими функциями по работе со справочниками
    /// </summary>
    public class FuncDirs
    {
        /// <summary>
        /// Выбрать позицию из справочника по идентификатору
        /// </summary>
        /// <typeparam name="T">Свойства служебные</typeparam>
        /// <param name="items">Справочник</param>
        /// <param name="id">Идентификатор</param>
        /// <returns>Выбранное свойство справочника</returns>
        public static T SelectItem<T>(IEnumerable<T> items, int id) where T : DirItem
        {
            // Returns null when no entry has this key; with duplicate keys the first in document
            // order wins.
            return items.Where(i => i.Key == id).FirstOrDefault();
        }

        /// <summary>
        /// Выбрать позицию из справочника по строковому значению
        /// </summary>
        /// <typeparam name="T">Свойства служебные</typeparam>
        /// <param name="items">Справочник</param>
        /// <param name="value">Строковое значение</param>
        /// <returns></returns>
        public static T SelectItem<T>(IEnumerable<T> items, string value) where T : DirItem
        {
            // Comparison is exact and case-sensitive; null when nothing matches.
            return items.Where(i => i.Value == value).FirstOrDefault();
        }

        /// <summary>
        /// Выбрать позиции из справочника по типу
        /// </summary>
        /// <param name="items">Справочник</param>
        /// <param name="gender">Тип</param>
        /// <returns></returns>
        public static IEnumerable<Item3PropString> SelectItems(IEnumerable<Item3PropString> items, string gender)
        {
            // Exact, case-sensitive match on Gender; an unknown value yields an empty sequence,
            // not null.
            return items.Where(i => i.Gender == gender);
        }

        /// <summary>
        /// Выбрать позиции из справочника по родителю
        /// </summary>
        /// <param name="items">Справочник</param>
        /// <param name="parent">Родитель</param>
        /// <returns></returns>
        public static IEnumerable<Item3PropInt> SelectItems(IEnumerable<Item3PropInt> items, int parent)
        {
            return items.Where(i => i.Parent == parent);
        }

        /// <summary>
        /// Empty or blank search text returns the input unchanged. Otherwise the result is null,
        /// not empty, when nothing matches, so callers must check for null. Matching uses each
        /// item's ToString.
        /// </summary>
        public static IEnumerable<T> FindFiltredText<T>(IEnumerable<T> items, string findText)
        {
            if (!string.IsNullOrWhiteSpace(findText) && items != null && items.Count() > 0)
            {
                // Splitting on single spaces keeps empty words for doubled spaces; an empty word
                // is contained in any string, so it never rejects a match. For "ab  cd" the words
                // are "ab", "", "cd".
                List<string> splitFindTexts = findText.ToLower().Split(' ').ToList();
                var query = items.Where(i => 
                    ContainText(
                    i.ToString(), 
                    splitFindTexts));

                // Count enumerates the filter once here and the caller enumerates it again.
                if (query != null && query.Count() > 0)
                    return query;
                else
                    return null;
            }
            else
                return items;
        }

        /// <summary>
        /// Ищет совпадение всех слов доискового выражения в свойстве справочника организации
        /// </summary>
        /// <param name="source">Свойство справочника od</param>
        /// <param name="keyTexts">Поисковое выражение, разбитое на слова</param>
        /// <returns>Возвращает найдено ли</returns>
        private static bool ContainText(string source, List<string> keyTexts)
        {
            // A blank source never matches, even for an item with no text to compare.
            if (!string.IsNullOrWhiteSpace(source) && keyTexts != null && keyTexts.Count > 0)
            {
                string SearchValue = source.ToLower();
                bool result = true;

                // All words must occur, in any order and possibly overlapping: "ban" and "ank"
                // both match "bank".
                foreach (var item in keyTexts)
                {
                    if (SearchValue.Contains(item))
                        result = result;
                    else
                        result = false;
                }

                return result;
            }
            else
                return false;
        }



    }
}
