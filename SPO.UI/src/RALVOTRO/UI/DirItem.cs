/*
 * Defines the abstract base for key–value entries that show their Value as text and compare by Key
 * and Value only, ignoring the Live flag. The == and != operators handle same-reference and null
 * operands first, then defer to the virtual Equals.
 */
using System;

namespace RALVOTRO.UI
{
    public abstract class DirItem
    {
        public int Key { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Set to true by the two-argument constructor. It has no part in Equals, GetHashCode or
        /// the operators.
        /// </summary>
        public bool Live { get; set; }

        protected DirItem(int key, string value)
        {
            Key = key;
            Value = value;
            Live = true;
        }

        protected DirItem(int key, string value, bool live)
        {
            Key = key;
            Value = value;
            Live = live;
        }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            DirItem val = obj as DirItem;
            return val != null && Key == val.Key && Value == val.Value;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode() + Value.GetHashCode();
        }

        public static bool operator == (DirItem val1, DirItem val2)
        {
            if (object.ReferenceEquals(val1, val2))
                return true;

            // The casts to object make these null tests compare references, rather than calling
            // this operator again and recursing without end.
            if ((object)val1 == null || (object)val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public static bool operator !=(DirItem val1, DirItem val2)
        {
            return !(val1 == val2);
        }
    }
}
