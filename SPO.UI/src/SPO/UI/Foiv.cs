/*
 * Describes one organization node in a hierarchy. Parent holds the parent ID from the source data,
 * while ParentData and Items are links filled in when a tree is built, and Clone copies a node
 * without its children.
 */
using System;
using System.Collections.Generic;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    /// <summary>
    /// Класс, описывающих организации
    /// </summary>
    public class Foiv : IHierarchicalItem
    {
        public int ID { get; set; }

        /// <summary>
        /// Null marks a top-level organization with no parent.
        /// </summary>
        public Int32? Parent { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// Раздел ОКОГУ№
        /// </summary>
        public string Partition { get; set; }

        /// <summary>
        /// Раздел ОКОГУ
        /// </summary>
        public string KeyPartition { get; set; }

        public Foiv ParentData { get; set; }

        public List<IHierarchicalItem> Items { get; set; }

        /// <summary>
        /// False both when Items is null and when it is an empty list.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return (Items != null) && (Items.Count > 0);
            }
        }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// The copy is shallow: ParentData still points at the original parent, and Items is null
        /// so the caller can attach a filtered child list.
        /// </summary>
        public IHierarchicalItem Clone()
        {
            return new Foiv
            {
                ID = this.ID,
                IsExpanded = this.IsExpanded,
                IsSelected = this.IsSelected,
                Name = this.Name,
                Parent = this.Parent,
                ShortName = this.ShortName,
                Partition = this.Partition,
                KeyPartition = this.KeyPartition,
                ParentData = this.ParentData,
                Items = null
            };
        }
    }
}
