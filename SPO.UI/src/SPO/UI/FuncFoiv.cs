/*
 * Provides static helpers over the organization hierarchy. One recursive filter builds cloned
 * subtrees that match a search text, ignoring case. Two lookups find an organization by ID or by
 * name in the flat FoivCollection list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    public class FuncFoiv
    {
        /// <summary>
        /// Получить узлы дерева, содержащие искомый текст
        /// </summary>
        /// <param name="SourceItems">Источник данных</param>
        /// <param name="allitems">Найденные узлы дерева</param>
        /// <param name="findListText">Искомый текст</param>
        public static void GetFindTreeNode(List<IHierarchicalItem> SourceItems, ref List<IHierarchicalItem> allitems, string findListText)
        {
            // For each node the children are filtered first, and the clone is kept if its own text
            // matches or any child survived. Example: searching "min" keeps a root "Gov" that has
            // only a matching descendant "Ministry", with just that path. allitems stays null when
            // nothing matches.
            if (SourceItems != null)
            {
                foreach (var item in SourceItems)
                {
                    var foiv = item;
                    var list = new List<IHierarchicalItem>();
                    var foundStr = string.Empty;

                    if (foiv != null)
                    {
                        // Cloning leaves the source tree untouched; the clone gets only the
                        // filtered children and is expanded so that found paths show opened.
                        var el = foiv.Clone();
                        foundStr = el.ToString().ToLower();

                        if (foiv.Items != null)
                            GetFindTreeNode(foiv.Items.ToList(), ref list, findListText);
                       
                        el.Items = list;
                        el.IsExpanded = true;

                        // Find
                        if ((!string.IsNullOrEmpty(foundStr) && foundStr.Contains(findListText.ToLower())) || list.Count > 0)
                        {
                            if (allitems == null)
                                allitems = new List<IHierarchicalItem>();

                            allitems.Add(el);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Выбрать организцию из справочника по id
        /// </summary>
        /// <param name="id">Id организации</param>
        /// <returns>Возвращает подходящий элемент справочника организаций</returns>
        public static Foiv SelectFoiv(int id)
        {
            // Items throws when the collection is not loaded, so this check never sees null; the
            // first organization with a matching ID is returned.
            if (FoivCollection.Instance.Items != null)
            {
                var fo = (from p in FoivCollection.Instance.Items where (p.ID == id) select p).FirstOrDefault();

                if (fo != null)
                    return fo;
            }

            return null;
        }

        /// <summary>
        /// Выбрать организцию из справочника по наименованию
        /// </summary>
        /// <param name="name">Наименование организации</param>
        /// <returns></returns>
        public static Foiv SelectFoiv(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (FoivCollection.Instance.Items != null)
                {
                    // The name must match exactly, including case; an empty or null name returns
                    // null without touching the collection.
                    var fo = (from p in FoivCollection.Instance.Items where (p.Name == name) select p).FirstOrDefault();

                    if (fo != null)
                        return fo;
                }
            }

            return null;
        }
    }
}
