/*
 * Collects name segments, each added in front of the last, and yields them outermost first; for
 * example, after new ValidationInfo("Street") and AddPrefixName("Address") it enumerates
 * "Address", "Street".
 */
using System.Collections.Generic;
using System.Linq;

namespace SPO.Validation {
    public class ValidationInfo : IEnumerable<string> {
        List<string> m_InternalList = new List<string>();
        public ValidationInfo(string name) {
            AddPrefixName(name);
        }

        public IEnumerator<string> GetEnumerator() {
            // The LINQ Reverse gives a reversed sequence and leaves the list unchanged, so
            // enumerating twice gives the same order.
            return m_InternalList.Reverse<string>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        public void AddPrefixName(string name) {
            // Null or empty names are dropped, so a segment may be missing from the path.
            if (string.IsNullOrEmpty(name)) {
                return;
            }
            m_InternalList.Add(name);
        }
    }
}
