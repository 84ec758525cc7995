/*
 * Loads the position reference list from an XML file once into a process-wide singleton and builds
 * parent/child trees from it for display and search. GetItems parses the file on its first call
 * and caches the result, after which Items, TreeItems, GetListPositionOnPart and GetFiltredItems
 * all work from that cached list; Items throws until something has loaded it. Trees are built by
 * filtering on part, taking parentless entries as roots and attaching children recursively by
 * Parent ID. Tree building writes Items and ParentValue on the cached objects themselves, so every
 * tree built shares and rewires the same instances.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SPO.UI
{
    /// <summary>
    /// Должности
    /// </summary>
    public class PositionCollection
    {
        /// <summary>
        /// Created when the type is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static PositionCollection instance = new PositionCollection();
        public static PositionCollection Instance
        {
            get
            {
                return instance;
            }
        }

        private PositionCollection() 
        {
        }

        /// <summary>
        /// Null until the first successful load; once set it is not reloaded, whatever path later
        /// calls pass.
        /// </summary>
        private IEnumerable<Position> items;
        public IEnumerable<Position> Items
        {
            get
            {
                if (this.items == null)
                {
                    // Reading Items before GetItems or a tree member has loaded the file fails
                    // here instead of yielding an empty list.
                    throw new Exception("Справочник должностей не загружен.");
                }
                return this.items;
            }
        }
        /// <summary>
        /// Загрузить должности из файла
        /// Если файл не подход парсер ошибка
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Position> GetItems(string path)
        {
            // The path only matters on the first call; after a load succeeds, later calls return
            // the cached list even for a different path.
            if (this.items == null)
            {
                this.items = LoadItems(path);
            }
            return this.items;
        }

        /// <summary>
        /// Загрузить должности из файла
        /// Если файл не подход парсер ошибка
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Position> LoadItems(string path)
        {
            // A missing file throws rather than caching an empty list, so items stays null and a
            // later call tries again.
            if (File.Exists(path))
            {
                XDocument doc = XDocument.Load(path);
                // Each Post element becomes a PostFederal; a missing ID or Parent element makes
                // the Guid conversion throw, and a missing or malformed Number, Part or IsJob
                // makes the Parse calls throw, aborting the whole load.
                var rawItems = doc.Descendants("Post").Select(item => new PostFederal()
                {
                    ID = (Guid)item.Element("ID"),
                    Name = (string)item.Element("Name"),
                    Number = long.Parse((string)item.Element("Number")),
                    Parent = (Guid)item.Element("Parent"),
                    RegNumber = (string)item.Element("RegNumber"),
                    Part = int.Parse((string)item.Element("Part")),
                    IsJob = bool.Parse((string)item.Element("IsJob"))
                });
                // ToList runs the deferred query once, so parse errors surface here and the
                // objects are not recreated on each enumeration.
                List<PostFederal> list = rawItems.ToList();
                List<Position> newList = new List<Position>();
                // The same PostFederal instances are stored under the base type, which ChildrenAdd
                // relies on when it casts them back.
                foreach (PostFederal item in list)
                {
                    newList.Add(item);
                }
                this.items = newList;
            }
            else
            {
                throw new Exception("Отсутствует справочник должностей.");
            }
            return this.items;
        }

        /// <summary>
        /// Full tree over every part, built on first read and not refreshed afterwards.
        /// </summary>
        private List<IHierarchicalItem> treeItems;
        public List<IHierarchicalItem> TreeItems
        {
            get
            {
                if (this.treeItems == null)
                {
                    // -1 selects all parts; this also loads the file through GetItems if nothing
                    // has loaded it yet.
                    List<Position> p = LoadListPosition(GetItems(Const.PostFile).ToList(), -1);
                    if (p != null)
                    {
                        this.treeItems = p.Cast<IHierarchicalItem>().ToList();
                    }
                }
                return this.treeItems;
            }
        }
        /// <summary>
        /// Вернуть дерево должностей для раздела(part)
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        public List<IHierarchicalItem> GetListPositionOnPart(int part)
        {
            // Builds a new tree on every call, unlike TreeItems, but over the same cached objects,
            // so it replaces the child lists an earlier build set on them.
            List<Position> p = LoadListPosition(GetItems(Const.PostFile).ToList(), part);
            if (p != null)
            {
                return p.Cast<IHierarchicalItem>().ToList();
            }
            return null;
        }

        /* Должности по разделу Федеральной государственной гражданской службы */

        /// <summary>
        /// Загрузка списка должностей
        /// </summary>
        /// <param name="a_listPost">список должностей</param>
        /// <param name="Part">раздел</param>
        /// <returns>список должностей по разделу</returns>
        private List<Position> LoadListPosition(List<Position> a_listPost, int Part)
        {
            List<Position> listPartPosition = null;
            // -1 is the sentinel for no filtering; the given list is passed through uncopied.
            if (Part == -1)
            {
                listPartPosition = a_listPost;
            }
            else
            {
                // Example: with Part 2 only entries whose Part is 2 survive, so a child whose
                // parent belongs to another part is left out of the tree.
                listPartPosition = new List<Position>();
                foreach (Position val in a_listPost)
                {
                    if (val.Part == Part)
                    {
                        listPartPosition.Add(val);
                    }
                }
            }
            return LoadTree(listPartPosition);
        }

        /// <summary>
        /// Построить дерево должностей
        /// </summary>
        /// <param name="list">список всех должностей</param>
        /// <returns>построенное дерево должностей</returns>
        private List<Position> LoadTree(List<Position> list)
        {
            // Roots are entries with an empty Parent; an entry whose Parent ID is not in the list
            // is never reached and so is dropped.
            List<Position> listNode = new List<Position>();
            foreach (Position curVal in list)
            {
                // A rejected root is skipped together with its whole subtree, since children are
                // only attached beneath accepted roots.
                if (curVal.Parent == Guid.Empty && !RejectPart(curVal.Number))
                {
                    listNode.Add(curVal);
                    ChildrenAdd(curVal.ID, curVal, list);
                }
            }
            return listNode;
        }

        /// <summary>
        /// Исключить корневой элемент дерева
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        private bool RejectPart(long Number)
        {
            // Rebuilt on each call; IndexOf compares the Number by value against these seven
            // entries.
            List<long> listReject = new List<long>
            {
                987, 2582, 1048, 1164, 2675, 1235, 2756
            };
            return listReject.IndexOf(Number) != -1;
        }

        /// <summary>
        /// Построить дочерние элементы дерева
        /// </summary>
        /// <param name="idParent">должности</param>
        /// <param name="node">родительский элемент</param>
        /// <param name="list">список должностей</param>
        private void ChildrenAdd(Guid idParent, Position node, IEnumerable<Position> list)
        {
            // Replacing Items discards children set by any earlier build, so the last tree built
            // decides each node's children.
            node.Items = new List<IHierarchicalItem>();
            // Each element is cast to PostFederal, which holds for lists from LoadItems; scanning
            // the whole list per node makes the build quadratic in the number of entries.
            foreach (PostFederal curVal in list)
            {
                if (curVal.Parent == idParent)
                {
                    // Gives each child a link back up to its node in this build, overwriting any
                    // earlier link.
                    curVal.ParentValue = node;
                    node.Items.Add(curVal);
                    // Recursion goes as deep as the Parent chains; each child's own children are
                    // found by its ID.
                    ChildrenAdd(curVal.ID, (Position)curVal, list);
                }
            }
        }

        /// <summary>
        /// Метод фильтрует данные
        /// </summary>
        /// <param name="key">строка для поиска</param>
        /// <returns></returns>
        public List<IHierarchicalItem> GetFiltredItems(string key, int part)
        {
            // Always rebuilds the part tree, so filtering also rewires the shared cached nodes.
            List<IHierarchicalItem> positions = GetListPositionOnPart(part);
            if (!string.IsNullOrWhiteSpace(key) && positions != null)
            {
                List<IHierarchicalItem> found = null;
                // The search gets a top-level copy of the root list and reports its results
                // through the ref argument.
                FuncFoiv.GetFindTreeNode(positions.ToList(), ref found, key);
                if (found != null)
                {
                    return found;
                }
                // No match yields null rather than an empty list, so callers must handle null.
                return null;
            }
            else
            {
                // A null, empty or whitespace key returns the unfiltered tree for the part.
                return positions;
            }
        }


    }
}
