/*
 * Derives three concrete entry types from DirItem: a plain key–value pair, one that adds a Gender
 * string, and one that adds a Parent integer. Each repeats the base pattern. ToString shows Value,
 * Equals accepts only an object of the same class and compares every field except Live, and
 * GetHashCode sums the hashes of those same fields so that equal items hash alike. The == and !=
 * overloads are picked by the compile-time types of the operands. Comparing two variables typed as
 * DirItem uses the base operator, which still reaches these overridden Equals methods.
 */
using System;

namespace RALVOTRO.UI
{
    public class Item2Prop : DirItem
    {
        public Item2Prop(int key, string value) : base(key, value) { }
        public Item2Prop(int key, string value, bool live) : base(key, value, live) { }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Because the cast is to Item2Prop, an Item3PropString or Item3PropInt with the same
            // Key and Value is not equal to this item.
            Item2Prop val = obj as Item2Prop;
            return val != null && Key == val.Key && Value == val.Value;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode() + Value.GetHashCode();
        }

        public static bool operator ==(Item2Prop val1, Item2Prop val2)
        {
            if (object.ReferenceEquals(val1, val2))
                return true;

            if ((object)val1 == null || (object)val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public static bool operator !=(Item2Prop val1, Item2Prop val2)
        {
            return !(val1 == val2);
        }
    }

    public class Item3PropString : DirItem
    {
        public string Gender { get; set; }

        /// <summary>
        /// The four-argument constructor lets a caller choose Live, while this one leaves it true.
        /// </summary>
        public Item3PropString(int key, string value, string gender) : base(key, value) { Gender = gender; }

        public Item3PropString(int key, string value, string gender, bool live) : base(key, value, live) { Gender = gender; }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Item3PropString val = obj as Item3PropString;
            return val != null && Key == val.Key && Value == val.Value && Gender == val.Gender;
        }

        public override int GetHashCode()
        {
            // Value and Gender must be non-null here, since GetHashCode is called on each of them.
            return Key.GetHashCode() + Value.GetHashCode() + Gender.GetHashCode();
        }

        public static bool operator ==(Item3PropString val1, Item3PropString val2)
        {
            if (object.ReferenceEquals(val1, val2))
                return true;

            if ((object)val1 == null || (object)val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public static bool operator !=(Item3PropString val1, Item3PropString val2)
        {
            return !(val1 == val2);
        }
    }

    public class Item3PropInt : DirItem
    {
        public int Parent { get; set; }

        public Item3PropInt(int key, string value, int parent) : base(key, value) { Parent = parent; }

        public Item3PropInt(int key, string value, int parent, bool live) : base(key, value, live) { Parent = parent; }

        public override string ToString()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Item3PropInt val = obj as Item3PropInt;
            return val != null && Key == val.Key && Value == val.Value && Parent == val.Parent;
        }

        public override int GetHashCode()
        {
            // An int hashes to its own value, so Key 5 with Parent 2 and Key 2 with Parent 5 give
            // the same sum for an equal Value. Equals still tells them apart.
            return Key.GetHashCode() + Value.GetHashCode() + Parent.GetHashCode();
        }

        public static bool operator ==(Item3PropInt val1, Item3PropInt val2)
        {
            if (object.ReferenceEquals(val1, val2))
                return true;

            if ((object)val1 == null || (object)val2 == null)
                return false;

            return val1.Equals(val2);
        }

        public static bool operator !=(Item3PropInt val1, Item3PropInt val2)
        {
            return !(val1 == val2);
        }
    }
}
