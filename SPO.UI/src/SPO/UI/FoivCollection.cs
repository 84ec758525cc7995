/*
 * Holds one process-wide collection of organizations read from OKOGU elements in an XML file, and
 * builds them into a tree. GetItems loads the flat list on its first call and caches it. TreeItems
 * loads from Const.FoivFile if needed and links each child to its parent in place. GetFiltredItems
 * returns either the whole tree or filtered cloned copies made by FuncFoiv.GetFindTreeNode. Items
 * throws until one of the loading paths has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace SPO.UI
{
    /// <summary>
    /// Коллекция организаций
    /// </summary>
    public class FoivCollection
    {
        private FoivCollection()
        {
            
        }

        public static FoivCollection Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Created by the static field initializer, so Instance never returns null.
        /// </summary>
        private static FoivCollection instance = new FoivCollection();

        private IEnumerable<Foiv> items;

        /// <summary>
        /// Throws instead of returning null when nothing has been loaded yet.
        /// </summary>
        public IEnumerable<Foiv> Items { 
            get
            {
                if (items == null)
                    throw new Exception("Справочник организаций не загружен.");
                return items;
            }
        }

        /// <summary>
        /// The path is used only on the first call; later calls return the cached list whatever
        /// path they pass.
        /// </summary>
        public IEnumerable<Foiv> GetItems(string path){

            if(items == null)
                items = LoadItems(path);

            return items;
        }

        private IEnumerable<Foiv> LoadItems(string path)
        {
            if (File.Exists(path))
            {
                var doc = XDocument.Load(path);
                // ShortName is filled from the same Name element as Name. ID must be numeric, and
                // an empty or missing Parent becomes null through GetParent.
                var query = (from item in doc.Descendants("OKOGU")
                             select new Foiv
                             {
                                 ID = int.Parse((string)item.Element("ID")),
                                 KeyPartition = (string)item.Element("KeyPartition"),
                                 Name = (string)item.Element("Name"),
                                 Parent = GetParent((string)item.Element("Parent")),
                                 Partition = (string)item.Element("Partition"),
                                 ShortName = (string)item.Element("Name")
                             });

                // ToList fixes the Foiv instances, so the tree built later links these same
                // objects and Items and TreeItems share them.
                items = query.ToList();
            }
            else
                throw new Exception("Отсутствует справочник организаций");

            return items;
        }

        /// <summary>
        /// An empty or missing parent value returns null, which LoadTree treats as a root;
        /// non-numeric text throws FormatException.
        /// </summary>
        private Int32? GetParent(string TextValue)
        {
            if (!string.IsNullOrEmpty(TextValue))
                return int.Parse(TextValue);
            else
                return null;
        }

        /// <summary>
        /// Организации в виде дерева
        /// </summary>
        public List<Foiv> TreeItems
        {
            get
            {
                if (treeItems == null)
                {
                    // If GetItems was already called with another path, that cached list is used
                    // instead of Const.FoivFile.
                    var v = GetItems(Const.FoivFile).ToList();
                    treeItems = LoadTree(v);
                }
                return treeItems;
            }
        }
        private List<Foiv> treeItems;

        /// <summary>
        /// Построение дерева организаций
        /// </summary>
        /// <param name="list">Необработанный список организаций</param>
        /// <returns>Обработання структура организаций в виде дерева</returns>
        private List<Foiv> LoadTree(List<Foiv> list)
        {
            // Example: A(1, no parent), B(2, parent 1) and C(3, parent 2) give [A], with A.Items =
            // [B] and B.Items = [C]. An organization whose parent chain never reaches a root is
            // left out of the tree.
            List<Foiv> vr = new List<Foiv>();
            foreach (Foiv v in list)
            {
                if (!v.Parent.HasValue)
                {
                    vr.Add(v);
                    ChildrenAdd(v.ID, v, list);
                }
            }
            return vr;
        }

        /// <summary>
        /// Внедрение подразделений для узла дерева
        /// </summary>
        /// <param name="idParent">Идентификатор организации</param>
        /// <param name="node">Узел дерева</param>
        /// <param name="list">Список организаций</param>
        private void ChildrenAdd(int idParent, Foiv node, List<Foiv> list)
        {
            // Scans the whole list for every node, so the cost grows with the square of the list
            // size. Each match gets its back-link set and is then expanded recursively.
            foreach (Foiv v in list)
            {
                if (v.Parent != null)
                {
                    if (v.Parent.Value == idParent)
                    {
                        v.ParentData = node;
                        if (node.Items == null)
                            node.Items = new List<IHierarchicalItem>();
                        node.Items.Add(v);
                        ChildrenAdd(v.ID, v, list);
                    }
                }
            }
        }

        /// <summary>
        /// A blank key returns the full tree. Otherwise the result is cloned subtrees whose nodes
        /// or descendants contain the key, ignoring case, or null when nothing matches.
        /// </summary>
        public List<Foiv> GetFiltredItems(string key)
        {
            if (!string.IsNullOrWhiteSpace(key) && TreeItems != null)
            {
                 List<IHierarchicalItem> result = null;
                 FuncFoiv.GetFindTreeNode(TreeItems.Cast<IHierarchicalItem>().ToList(), ref result, key);

                if (result != null) 
                    return result.Cast<Foiv>().ToList();
                else
                    return null;
            }
            else
                return TreeItems;
        }

        /// <summary>
        /// True when any item's Name, or the Name of one of its descendants, contains the key,
        /// compared case-sensitively.
        /// </summary>
        private bool ContainsChildItems(List<IHierarchicalItem> source, string key)
        { 
            return source != null && source.Count > 0 && source.Any(p => (p as Foiv).Name.Contains(key) || ContainsChildItems((p as Foiv).Items, key));
        }
       

    }
}
