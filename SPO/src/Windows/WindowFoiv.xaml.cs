/*
 * Shows a selection dialog over a flat list of Foiv records and arranges them as a WPF tree
 * through their nullable Parent links, with records that have no Parent as the roots. The
 * constructor keeps the full list and builds the whole tree. A search rebuilds the tree from the
 * matching records plus every ancestor found for them, and Clear rebuilds it from the full list
 * again. A key press or double-click stores the selected record in SelectFoiv, and a later
 * mouse-up in the tree closes the dialog with DialogResult true once that field is set. DoSearch
 * and the recursive Search share the m_listSelectAll field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using SPO.Main;

namespace SPO.Windows
{
    /// <summary>
    /// Interaction logic for WindowFoiv.xaml
    /// </summary>
    public partial class WindowFoiv : Window
    {
        /// <summary>
        /// Full list passed to the constructor. Every lookup by ID and every search reads it, and
        /// Clear reloads the tree from it.
        /// </summary>
        private List<Foiv> m_listFoiv;
        /// <summary>
        /// Result read by the caller after the dialog closes. It stays null until Select finds the
        /// tagged ID in the full list.
        /// </summary>
        public Foiv SelectFoiv;
        private List<Foiv> m_listSelect;
        /// <summary>
        /// Matches plus their ancestors, built fresh by each DoSearch. Search appends to it and
        /// uses it to skip records already added.
        /// </summary>
        private List<Foiv> m_listSelectAll;

        public WindowFoiv(List<Foiv> a_listFoiv)
        {
            this.InitializeComponent();

            m_listFoiv = a_listFoiv;
            LoadTree(m_listFoiv);
        }

        /// <summary>
        /// Загрузить дерево списка организаций.
        /// </summary>
        /// <param name="list"></param>
        private void LoadTree(List<Foiv> list)
        {
            // Clearing first lets the same method serve the initial load, a search result and
            // Clear without duplicating nodes.
            treeView.Items.Clear();
            TreeViewItem node;
            foreach (Foiv post in list)
            {
                // Only records without a Parent become top-level nodes. Every other record appears
                // only if ChildrenAdd reaches it from such a root, so a record whose chain of
                // parents never reaches a root is not shown.
                if (!post.Parent.HasValue)
                {
                    node = new TreeViewItem();
                    // The int ID goes into Tag so that Select can map the chosen node back to its
                    // record.
                    node.Tag = post.ID;
                    node.Header = post.Name;
                    treeView.Items.Add(node);
                    ChildrenAdd(post.ID, node, list);
                }
            }
        }

        /// <summary>
        /// Рекурсивная функция добавления потомков в дерево документа
        /// </summary>
        /// <param name="idParent"></param>
        /// <param name="node"></param>
        /// <param name="list"></param>
        private void ChildrenAdd(int idParent, TreeViewItem node, List<Foiv> list)
        {
            TreeViewItem item;
            // Each call scans the whole list for direct children of idParent and recurses into
            // each one, so every added node costs one full pass over the list.
            foreach (Foiv post in list)
            {
                if (post.Parent.HasValue)
                {
                    if (post.Parent.Value == idParent)
                    {
                        item = new TreeViewItem();
                        item.Tag = post.ID;
                        item.Header = post.Name;
                        node.Items.Add(item);
                        ChildrenAdd(post.ID, item, list);
                    }
                }
            }
        }

        private void Select()
        {
            // The cast holds because LoadTree and ChildrenAdd add only TreeViewItem objects. With
            // nothing selected the method returns and leaves SelectFoiv unchanged.
            TreeViewItem node = (TreeViewItem)treeView.SelectedItem;
            if (node == null)
                return;
            int number = (int)node.Tag;
            SelectFoiv = GetOivFromList(m_listFoiv, number);
        }

        /// <summary>
        /// Получение организации из всего списка по ID
        /// </summary>
        /// <param name="list"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Foiv GetOivFromList(List<Foiv> list, int id)
        {
            // Returns the first record whose ID matches. It returns null when the list is null or
            // no ID matches.
            Foiv result = null;
            if (list == null)
                return null;

            foreach (Foiv post in list)
            {
                if (post.ID == id)
                {
                    result = post;
                    break;
                }
            }

            return result;
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key, not just Enter, records the current selection. Closing waits for the next
            // mouse-up in treeView_MouseUp.
            Select();
        }

        private void treeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Select();
        }

        private void btFind_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
            textBox.IsEnabled = true;
        }

        private void btClear_Click(object sender, RoutedEventArgs e)
        {
            textBox.Text = null;
            // Rebuilds the unfiltered tree from the full list. The nodes are new, so the tree
            // comes back collapsed.
            LoadTree(m_listFoiv);
        }

        private void DoSearch()
        {
            treeView.Items.Clear();
            // The tree is already cleared, so a two-character query leaves it empty after the
            // warning. Three or more characters, whitespace included, start the search.
            if (textBox.Text.Length >= 3)
            {
                // Re-enabled by its callers (Enter in the box, Find) after this returns.
                textBox.IsEnabled = false;

                //Поиск организаций
                {
                    m_listSelectAll = new List<Foiv>();
                    // Returns null rather than an empty list when nothing matches, hence the null
                    // check below.
                    m_listSelect = GetListPostFromList(m_listFoiv, textBox.Text);
                    if (m_listSelect != null)
                    {
                        m_listSelectAll.AddRange(m_listSelect);

                        // Ancestors are needed because LoadTree starts only from records without a
                        // Parent. Example: match C under A, then B, then C; B is added here,
                        // Search(A) adds A and stops because A has no Parent, and the tree shows A
                        // > B > C.
                        foreach (Foiv post in m_listSelect)
                        {
                            if (post.Parent.HasValue)
                            {
                                Foiv parrent = GetPostFromList(m_listFoiv, post.Parent.Value);
                                // Matches were added first, so Contains skips a parent that
                                // matched on its own or was already collected. This keeps a parent
                                // shared by several matches from being added twice.
                                if (parrent != null && (!m_listSelectAll.Contains(parrent)))
                                {
                                    m_listSelectAll.Add(parrent);
                                    if (parrent.Parent.HasValue)
                                    {
                                        Search(parrent.Parent.Value);
                                    }
                                }
                            }
                        }
                    }

                    // An empty result still reaches LoadTree below, so the tree stays empty after
                    // the message.
                    if (m_listSelectAll.Count == 0)
                    {
                        MessageBox.Show("К сожалению, ничего не найдено.", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

                LoadTree(m_listSelectAll);
                // New nodes start collapsed, so every level is expanded to show the matches inside
                // their ancestors.
                TreeViewExpand(treeView, true);
            }
            else
            {
                MessageBox.Show("Минимальное количество \nсимволов для поиска 3", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void Search(int idParent)
        {
            // Climbs from idParent toward a root, adding each record not yet collected. It stops
            // at a record with no Parent, at an ID not found in the full list, or at a record
            // already in m_listSelectAll.
            Foiv post = null;
            post = GetPostFromList(m_listFoiv, idParent);
            if ((post != null) && (!m_listSelectAll.Contains(post)))
            {
                m_listSelectAll.Add(post);
                if (post.Parent.HasValue)
                {
                    Search(post.Parent.Value);
                }
            }
        }

        /// <summary>
        /// Получение организации из всего списка по ID
        /// </summary>
        /// <param name="list"></param>
        /// <param name="idPaernt"></param>
        /// <returns></returns>
        public Foiv GetPostFromList(List<Foiv> list, int idPaernt)
        {
            Foiv result = null;

            // Same first-match lookup as GetOivFromList, but without its check for a null list.
            foreach (Foiv post in list)
            {
                if (post.ID == idPaernt)
                {
                    result = post;
                    break;
                }
            }


            return result;
        }

        /// <summary>
        /// Получить список организаций, содержащих Contains
        /// </summary>
        /// <param name="list"></param>
        /// <param name="contains"></param>
        public List<Foiv> GetListPostFromList(List<Foiv> list, string contains)
        {
            List<Foiv> listPost = null;

            // Keeps list order. The result list is created only on the first match, so no match
            // yields null.
            foreach (Foiv post in list)
            {
                if (ContainsRegistrOff(post.Name, contains))
                {
                    if (listPost == null)
                    {
                        listPost = new List<Foiv>();
                    }

                    listPost.Add(post);
                }
            }

            return listPost;
        }

        public bool ContainsRegistrOff(string value, string value2)
        {
            // Both strings are lowercased before IndexOf, so "ABC" finds a Name containing
            // "xabcx".
            if (value.ToLower().IndexOf(value2.ToLower()) != -1)
                return true;
            return false;
        }

        private void TreeViewExpand(TreeView TV, bool flag)
        {
            // Applies flag to every node at every depth. The casts hold because the tree contains
            // only TreeViewItem objects.
            foreach (TreeViewItem item in TV.Items)
            {
                item.IsExpanded = flag;
                TreeViewExpand(item, flag);
            }
        }

        private void TreeViewExpand(TreeViewItem I, bool flag)
        {
            foreach (TreeViewItem item in I.Items)
            {
                item.IsExpanded = flag;
                TreeViewExpand(item, flag);
            }
        }

        /// <summary>
        /// убираем пункт выбора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Handled stops further routing of the event. The dialog closes only after Select has
            // stored a record, for example on the release of a double-click's second press.
            e.Handled = true;
            if (SelectFoiv != null)
            {
                this.DialogResult = true;
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Refocusing is needed because DoSearch disabled the box, which can take keyboard
                // focus away from it.
                DoSearch();
                textBox.IsEnabled = true;
                textBox.Focus();
            }
        }
    }
}
