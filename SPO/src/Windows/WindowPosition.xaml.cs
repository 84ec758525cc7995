/*
 * Shows a selection dialog over a list of Position records, optionally narrowed to one Part, and
 * arranges them as a WPF tree through Guid Parent links, with Guid.Empty marking a root. Roots
 * whose Number is in a fixed exclusion set are left out together with everything under them. Enter
 * on a record with IsJob true selects it and closes the dialog at once, while Enter on any other
 * record expands its node. A double-click stores the selection, and the following mouse-up closes
 * the dialog. A search rebuilds the tree from name matches plus the ancestors found for them, and
 * Clear restores the full filtered tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SPO.Windows
{
    /// <summary>
    /// Interaction logic for WindowPosition.xaml
    /// </summary>
    public partial class WindowPosition : Window
    {
        /// <summary>
        /// Working list after the Part filter. All lookups, searches and Clear use it rather than
        /// the list passed in.
        /// </summary>
        List<Position> m_listPost;
        /// <summary>
        /// Result read by the caller. It is set only through lookups that require IsJob true, so it
        /// holds such a record or null.
        /// </summary>
        public Position SelectPosition;
        private List<Position> m_listSelect;
        private List<Position> m_listSelectAll;

        public WindowPosition(List<Position> a_listPost, int Part)
        {
            this.InitializeComponent();

            // Part -1 keeps the caller's list as it is. Any other value copies only the records
            // with that Part, so parents with a different Part are dropped and their children lose
            // any route from a root.
            if (Part == -1)
                m_listPost = a_listPost;
            else
            {
                m_listPost = new List<Position>();
                foreach (Position post in a_listPost)
                {
                    if (post.Part == Part)
                        m_listPost.Add(post);
                }
            }

            LoadTree(m_listPost);
        }

        /// <summary>
        /// Загрузить дерево списка должностей.
        /// </summary>
        /// <param name="list"></param>
        private void LoadTree(List<Position> list)
        {
            treeView.Items.Clear();
            TreeViewItem node;
            // The foreach casts each element to PostFederal, so the list must hold PostFederal
            // objects or enumeration throws InvalidCastException.
            foreach (PostFederal post in list)
            {
                // Only top-level records are checked against RejectPart. An excluded root takes
                // its whole subtree with it, since children are reached only through ChildrenAdd.
                if ((post.Parent == Guid.Empty)&&(!RejectPart(post.Number)))
                {
                    node = new TreeViewItem();
                    node.Header = post.Name;
                    node.Tag = post.ID;
                    treeView.Items.Add(node);
                    ChildrenAdd(post.ID, node, list);
                }
            }
        }

        private bool RejectPart(long Number)
        {
            // A root whose Number appears here is hidden. The list is rebuilt on every call.
            List<long> listRejectNumber = new List<long>{987, 2582, 1048, 1164, 2675, 1235, 2756 };
            return (listRejectNumber.IndexOf(Number) != -1);
        }

        /// <summary>
        /// Рекурсивная функция добавления потомков в дерево документа
        /// </summary>
        /// <param name="idParent"></param>
        /// <param name="node"></param>
        /// <param name="list"></param>
        private void ChildrenAdd(Guid idParent, TreeViewItem node, List<Position> list)
        {
            TreeViewItem item;
            // Scans the whole list once for each added node and recurses into each child. Child
            // records are not checked against RejectPart.
            foreach (PostFederal post in list)
            {
                if (post.Parent == idParent)
                {
                    item = new TreeViewItem();
                    item.Header = post.Name;
                    item.Tag = post.ID;
                    node.Items.Add(item);
                    ChildrenAdd(post.ID, item, list);
                }
            }
        }


        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Without a selection every key is ignored. With a selection, only Enter acts.
            if (treeView.SelectedItem == null)
                return;

            if (e.Key == Key.Return)
            {
                TreeViewItem node = (TreeViewItem)treeView.SelectedItem;
                Guid numbre = Guid.Empty;
                try
                {
                    // A Tag that is not a Guid falls back to Guid.Empty, which the check below
                    // then ignores.
                    numbre = (Guid)node.Tag;
                }
                catch 
                {
                    numbre = Guid.Empty;
                }
                if (numbre != Guid.Empty)
                {
                    // The lookup requires IsJob true, so Enter on any other record gets null and
                    // only expands its node. This lets group records be opened from the keyboard.
                    SelectPosition = GetPostFromList(m_listPost, numbre, true);
                    if (SelectPosition != null)
                    {
                        // Setting DialogResult closes the window when it was shown with
                        // ShowDialog.
                        this.DialogResult = true;
                    }
                    else
                        node.IsExpanded = true;
                }
            }
        }

        private void treeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Guid numbre = Guid.Empty;
            try
            {
                if (treeView.SelectedItem != null)
                {
                    TreeViewItem node = (TreeViewItem)treeView.SelectedItem;
                    numbre = (Guid)node.Tag;
                }
            }
            catch
            {
                numbre = Guid.Empty;
            }
            if (numbre != Guid.Empty)
            {
                // Unlike Enter, a double-click only stores the result and leaves closing to
                // treeView_MouseUp. A double-click on a record without IsJob resets SelectPosition
                // to null, so that mouse-up does not close the dialog.
                SelectPosition = GetPostFromList(m_listPost, numbre, true);
            }
        }

        /// <summary>
        /// Получение должности из всего списка по ID
        /// </summary>
        /// <param name="list"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public Position GetPostFromList(List<Position> list, Guid id, bool IsJob)
        {
            Position result = null;

            foreach (Position post in list)
            {
                // Both the ID and the IsJob flag must match. The first such record is returned, or
                // null if none matches.
                if ((post.ID == id) && (post.IsJob == IsJob))
                {
                    result = post;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Получить список должностей содержащих Contains
        /// </summary>
        /// <param name="list"></param>
        /// <param name="contains"></param>
        public List<Position> GetListPostFromList(List<Position> list, string contains, bool NoContainR)
        {
            List<Position> listPost = null;

            // With NoContainR true, a match must also have no uppercase "R" in RegNumber; this
            // test is case-sensitive. DoSearch passes false, so only the name test applies there.
            // The method returns null rather than an empty list when nothing matches.
            foreach (PostFederal post in list)
            {
                if (NoContainR)
                {
                    if (ContainsRegistrOff(post.Name, contains) && (!post.RegNumber.Contains("R")))
                    {
                        if (listPost == null)
                        {
                            listPost = new List<Position>();
                        }

                        listPost.Add(post);
                    }
                }
                else
                {
                    if (ContainsRegistrOff(post.Name, contains))
                    {
                        if (listPost == null)
                        {
                            listPost = new List<Position>();
                        }

                        listPost.Add(post);
                    }
                }
                
            }

            return listPost;
        }

        /// <summary>
        /// Получение должности из всего списка по ID
        /// </summary>
        /// <param name="list"></param>
        /// <param name="idPaernt"></param>
        /// <returns></returns>
        public Position GetPostFromList(List<Position> list, Guid idPaernt)
        {
            Position result = null;

            // Plain ID lookup that ignores IsJob. The parent climb uses it because it must find
            // group records too.
            foreach (Position post in list)
            {
                if (post.ID == idPaernt)
                {
                    result = post;
                    break;
                }
            }


            return result;
        }

        public bool ContainsRegistrOff(string value, string value2)
        {
            if (value.ToLower().IndexOf(value2.ToLower()) != -1)
                return true;
            return false;
        }

        private void btClear_Click(object sender, RoutedEventArgs e)
        {
            textBox.Text = string.Empty;
            // Rebuilds the tree from the Part-filtered list, so it returns collapsed.
            LoadTree(m_listPost);
        }

        private void btFind_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
            textBox.IsEnabled = true;
        }

        private void DoSearch()
        {
            treeView.Items.Clear();
            if (textBox.Text.Length >= 3)
            {
                // Re-enabled by its callers (Enter in the box, Find) after this returns.
                textBox.IsEnabled = false;
                // Created fresh for each search. Matches go in before their parents, so Contains
                // in the walk below skips ancestors that matched on their own.
                m_listSelectAll = new List<Position>();

                m_listSelect = GetListPostFromList(m_listPost, textBox.Text, false);
                if (m_listSelect != null)
                {
                    m_listSelectAll.AddRange(m_listSelect);

                    Position post = null;
                    foreach (Position pos in m_listSelect)
                    {
                        // For a root match Parent is Guid.Empty, which finds no record unless one
                        // has Guid.Empty as its ID. Example: match C whose parent is B and whose
                        // grandparent is the root A; B is added here, Search(A) adds A and stops
                        // because A.Parent is Guid.Empty, and the tree shows A > B > C.
                        post = GetPostFromList(m_listPost, pos.Parent);
                        if ((post != null) && (!m_listSelectAll.Contains(post)))
                        {
                            m_listSelectAll.Add(post);
                            Search(post.Parent);
                        }
                    }
                }
                if(m_listSelectAll.Count == 0)
                {
                    MessageBox.Show("К сожалению, ничего не найдено.", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // Ancestors are looked up only in m_listPost. A match whose chain leaves the Part
                // filter, or passes through an excluded root, stays in this list but is not
                // displayed.
                LoadTree(m_listSelectAll);
                // Expands every level so the matches are visible below their ancestors.
                TreeViewExpand(treeView, true);
            }
            else
            {
                MessageBox.Show("Минимальное количество \nсимволов для поиска 3", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        void Search(Guid idParent)
        {
            Position post = null;
            // Climbs toward a root. It stops at Guid.Empty, at an ID missing from m_listPost, or
            // at a record already collected.
            post = GetPostFromList(m_listPost, idParent);
            if ((post != null) && (!m_listSelectAll.Contains(post)))
            {
                m_listSelectAll.Add(post);
                if (post.Parent != Guid.Empty)
                {
                    Search(post.Parent);
                }
            }
        }

        private void TreeViewExpand(TreeView TV, bool flag)
        {
            foreach (TreeViewItem item in TV.Items)
            {
                item.IsExpanded = flag;
                TreeViewExpand(item, flag);
            }
        }

        private void TreeViewExpand(TreeViewItem I, bool flag)
        {
            // The cast holds because the tree contains only TreeViewItem objects.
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
            // Handled stops further routing of the event. The dialog closes only after a
            // double-click has stored a job record.
            e.Handled = true;
            if (SelectPosition != null)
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
