/*
 * Abstract base for position nodes in a hierarchy keyed by Guid. It keeps plain fields behind
 * properties, holds tree links (Items, ParentValue) for hierarchical controls, and declares an
 * abstract Clone. PostFederal is the concrete variant shown, and its regional flag is always
 * false.
 */
using System;
using System.Collections.Generic;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    /// <summary>
    /// Базовый класс для классов должностей
    /// </summary>
    public abstract class Position : IHierarchicalItem
    {
        private Guid _id;

        private String _name;

        private String _regnumber;

        private Guid _parent;

        private Int64 _number;

        private int _part;

        private Boolean _isjob;

        /// <summary>
        /// A public field that PostFederal exposes through the read-only isRegional property.
        /// </summary>
        public bool _isRegional = false;

        private Position _parentData;

        private List<IHierarchicalItem> _items;

        #region Свойства

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String RegNumber
        {
           get {return _regnumber;} 
           set {_regnumber = value;}
        }

        /// <summary>
        /// The parent's Guid; it defaults to Guid.Empty when never set.
        /// </summary>
        public Guid Parent 
        {
           get {return _parent;} 
           set {_parent = value;}
        }

        public Int64 Number 
        {
           get {return _number;} 
           set {_number = value;}
        }

        public int Part 
        {
           get {return _part;} 
           set {_part = value;}
        }

        public Boolean IsJob 
        {
           get {return _isjob;} 
           set {_isjob = value;}
        }

        /// <summary>
        /// Holds the parent object itself, while Parent holds only its Guid.
        /// </summary>
        public Position ParentValue
        {
           get {return _parentData;} 
           set {_parentData = value;}
        }

        public List<IHierarchicalItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public bool HasItems 
        {
            get
            {
                return (Items != null) && (Items.Count > 0);
            }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        private bool _isSelected;

        public bool IsSelected 
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
        #endregion

        #region public-Члены

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Subclasses return a copy with Items left null, so tree filters can attach their own
        /// child lists.
        /// </summary>
        public abstract IHierarchicalItem Clone();

        #endregion
    }


    /// <summary>
    /// Класс для хранения уровня должностей Федеральных служб
    /// </summary>
    public class PostFederal : Position
    {
        #region Свойства
        
        /// <summary>
        /// Read-only property; the value can change only through the public _isRegional field.
        /// </summary>
        public bool isRegional 
        {
            get { return _isRegional; }
        }

        #endregion

        #region Конструкторы

        public PostFederal()
        {
            this._isRegional = false;
        }

        #endregion

        #region public-Члены

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// Copies every property except Items. _isRegional is not copied, and the new object's
        /// constructor sets it to false.
        /// </summary>
        public override IHierarchicalItem Clone()
        {
            return new PostFederal
            {
                ID = this.ID,
                Name = this.Name,
                RegNumber = this.RegNumber,
                Parent = this.Parent,
                Number = this.Number,
                Part = this.Part,
                IsJob = this.IsJob,
                ParentValue = this.ParentValue,
                IsExpanded = this.IsExpanded,
                IsSelected = this.IsSelected,
                Items = null
            };
        }

        #endregion
    }
}
