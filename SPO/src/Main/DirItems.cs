namespace SPO.Main
{
    using System;

    /// <summary>
    /// базовый класс с ключом и значением
    /// </summary>
    public abstract class DirItem
    {
        /// <summary>
        /// ключ
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// значение
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">значение</param>
        protected DirItem(int key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality is by Key and Value. Derived classes override it with their own stricter
            // type checks.
            if (obj == null)
            {
                return false;
            }

            DirItem val = obj as DirItem;
            // The cast to object avoids calling the overloaded == and recursing into it.
            if ((System.Object)val == null)
            {
                return false;
            }

            return (Key == val.Key) && (Value == val.Value);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Key + Value hash. A null Value throws here although Equals accepts null Values.
            return Key.GetHashCode() + Value.GetHashCode();
        }

        /// <summary>
        /// оператор ==
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator ==(DirItem val1, DirItem val2)
        {
            // Reference check first, so two nulls compare equal and neither Equals call can hit a
            // null receiver.
            if (object.ReferenceEquals(val1, val2))
            {
                return true;
            }

            // The casts to object force reference comparison; without them this would recurse into
            // operator ==.
            if (((object)val1 == null) || ((object)val2 == null))
            {
                return false;
            }

            return val1.Equals(val2);
        }

        /// <summary>
        /// оператор !=
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator !=(DirItem val1, DirItem val2)
        {
            return !(val1 == val2);
        }
    }

    /// <summary>
    /// ключ и string значение
    /// </summary>
    public class Item2Prop : DirItem
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">значение</param>
        public Item2Prop(int key, string value)
            : base(key, value)
        {
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires an Item2Prop, so a DirItem of another subclass with the same Key and Value
            // is not equal to this.
            Item2Prop val = obj as Item2Prop;
            if ((System.Object)val == null)
            {
                return false;
            }

            return (Key == val.Key) && (Value == val.Value);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return Key.GetHashCode() + Value.GetHashCode();
        }

        /// <summary>
        /// оператор ==
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator ==(Item2Prop val1, Item2Prop val2)
        {
            if (object.ReferenceEquals(val1, val2))
            {
                return true;
            }

            if (((object)val1 == null) || ((object)val2 == null))
            {
                return false;
            }

            return val1.Equals(val2);
        }

        /// <summary>
        /// оператор !=
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator !=(Item2Prop val1, Item2Prop val2)
        {
            return !(val1 == val2);
        }
    }

    /// <summary>
    /// int ключ, строковое значение и пол
    /// </summary>
    public class Item3PropString : DirItem
    {
        /// <summary>
        /// пол (Женский, Мужской)
        /// </summary>
        public string Gender { get; set; }
        
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">значение</param>
        /// <param name="gender">пол</param>
        public Item3PropString(int key, string value, string gender)
            : base(key, value)
        {
            Gender = gender;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Item3PropString val = obj as Item3PropString;
            if ((System.Object)val == null)
            {
                return false;
            }

            // Gender is part of equality, so entries with the same key and text but a different
            // Gender differ.
            return (Key == val.Key) && (Value == val.Value) && (Gender == val.Gender);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Throws if Value or Gender is null.
            return Key.GetHashCode() + Value.GetHashCode() + Gender.GetHashCode();
        }

        /// <summary>
        /// оператор ==
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator ==(Item3PropString val1, Item3PropString val2)
        {
            if (object.ReferenceEquals(val1, val2))
            {
                return true;
            }

            if (((object)val1 == null) || ((object)val2 == null))
            {
                return false;
            }

            return val1.Equals(val2);
        }

        /// <summary>
        /// оператор !=
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator !=(Item3PropString val1, Item3PropString val2)
        {
            return !(val1 == val2);
        }
    }

    /// <summary>
    /// int ключ, строковое значение и int идентификатор родителя (страна - регионы)
    /// </summary>
    public class Item3PropInt : DirItem
    {
        /// <summary>
        /// идентификатор родителя
        /// </summary>
        public int Parent { get; set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">значение</param>
        /// <param name="parent">идентификатор родителя</param>
        public Item3PropInt(int key, string value, int parent)
            : base(key, value)
        {
            Parent = parent;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Item3PropInt val = obj as Item3PropInt;
            if ((System.Object)val == null)
            {
                return false;
            }

            // Parent is part of equality, so the same region under another parent is a different
            // item.
            return (Key == val.Key) && (Value == val.Value) && (Parent == val.Parent);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Addition can overflow silently, since the build is unchecked by default; that only
            // affects the hash, not equality.
            return Key.GetHashCode() + Value.GetHashCode() + Parent.GetHashCode();
        }

        /// <summary>
        /// оператор ==
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator ==(Item3PropInt val1, Item3PropInt val2)
        {
            if (object.ReferenceEquals(val1, val2))
            {
                return true;
            }

            if (((object)val1 == null) || ((object)val2 == null))
            {
                return false;
            }

            return val1.Equals(val2);
        }

        /// <summary>
        /// оператор !=
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static bool operator !=(Item3PropInt val1, Item3PropInt val2)
        {
            return !(val1 == val2);
        }
    }
}
