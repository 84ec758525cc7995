/*
 * Builds a WPF navigation list in which plain items become selectable rows and items with children
 * become expanders, each holding a nested NavMenu of its own. Nested menus link upward through
 * ParentMenu, and items link to their section through ParentItem. Each menu keeps its own LastItem
 * cursor, and First, Next and Back move through pages in order by recursing into sections. A
 * mouse-up on a row updates the cursors up the chain and raises OnMouseUp on the nearest menu that
 * has a subscriber.
 */
using SPO.ContolLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SPO
{
    public class NavMenu
    {

        /// <summary>
        /// Kept in step with FMainListView.Items, so the same index finds an item and its
        /// ListViewItem row.
        /// </summary>
        List<NavMenuItem> items = new List<NavMenuItem>();

        /// <summary>
        /// Numbering counter for this menu only, so each submenu starts again at 1.
        /// </summary>
        int count_item = 0;

        /// <summary>
        /// Cursor for Next and Back, also set by clicks; null means this menu has not been entered
        /// or is used up.
        /// </summary>
        NavMenuItem LastItem = null;

        public NavMenu ParentMenu = null;

        public event EventHandler<NavMenuItemMouseUp> OnMouseUp;

        public List<NavMenuItem> Items
        {
          get { return items; }
        }

        ListView  FMainListView;

        public ListView MainListView
        {
          get { return FMainListView; }
        }


        public NavMenu()
        {
          FMainListView = new ListView
          { 
            SelectionMode = SelectionMode.Single, 
            Background = new SolidColorBrush(Color.FromRgb(52, 58, 66)),
            BorderThickness = new Thickness(0)
          };

         }
           
        public void Add(NavMenuItem AItem)
        {
          Add(AItem, false);
        }

        public void Add(NavMenuItem AItem, Boolean child)
        {

          // The count is assigned before any children are added.
          if (AItem.IsNeedNum)
            AItem.count = ++count_item;


          ListViewItem lvi = new ListViewItem();

          if (AItem.childs == null)
          {
            lvi.MouseUp += Menu_MouseUp;
            AItem.IsChild = child;
            lvi.Content = AItem.Content;
            if (AItem.IsBackMenu)
              lvi.Margin = new Thickness(0, 0, 0, 30);
          }
          else
          {

            //Формируем AItem.MainNavMenu

            AItem.MainNavMenu = new NavMenu();
            AItem.MainNavMenu.ParentMenu = this;

            // ParentItem is set before the child is added, so a child section can put its parent's
            // number in front of its own title.
            foreach (NavMenuItem C in AItem.childs)
            {
              C.ParentItem = AItem;
              AItem.MainNavMenu.Add(C, true);
            }

            String ItemTitle = String.Empty;

            // With parent count 2 and own count 3, the header becomes "2.3. title".
            if (AItem.IsNeedNum && AItem.ParentItem != null)
              ItemTitle = AItem.ParentItem.count.ToString() + ".";

            if (AItem.IsNeedNum)
              ItemTitle += AItem.count.ToString() + ". " + AItem.title;
            else
              ItemTitle += AItem.title;

            Expander exp = new Expander
            {
              Width = 280,
              Header = ItemTitle,
              FontSize = 14,
              BorderThickness = new Thickness(0),
              Content = AItem.MainNavMenu.MainListView
            };

            AItem.expander = exp;

            lvi.Content = exp;

          }



          
          FMainListView.Items.Add(lvi);
          items.Add(AItem);
        }

        /// <summary>
        /// The sender is a row of this menu, and its index in MainListView.Items gives the matching
        /// NavMenuItem.
        /// </summary>
        private void Menu_MouseUp(object sender, MouseButtonEventArgs e)
        {
          NavMenuItem item = items[MainListView.Items.IndexOf(sender)];
          LastItem = item;
          NavMenu SubMenu = this;
          NavMenuItem Section = item.ParentItem;
          // Sets each ancestor menu's cursor to the section that contains the clicked item, so a
          // later Next or Back resumes from the click.
          while (SubMenu.ParentMenu != null && Section != null)
          {
            SubMenu.ParentMenu.LastItem = Section;
            SubMenu = SubMenu.ParentMenu;
            Section = Section.ParentItem;
          }
          NavMenu TopMenu = this;
          // The event is raised on the nearest menu with a subscriber, but the sender is the menu
          // that was clicked.
          while (TopMenu.OnMouseUp == null)
            TopMenu = TopMenu.ParentMenu;
          TopMenu.OnMouseUp(this, new NavMenuItemMouseUp { Item = item });
        }

        public void UnSelAll()
        {
          MainListView.UnselectAll();

          foreach (NavMenuItem item in items)
            if (item.childs != null)
              item.MainNavMenu.UnSelAll();
        }

        /// <summary>
        /// Returns the first item that has a page, recursing into sections, and moves the cursors
        /// to it; returns null if no item has a page.
        /// </summary>
        public Page First()
        {
          Page Result = null;

          foreach (NavMenuItem item in items)
            if (item.page != null)
            {
              LastItem = item;
              if (item.childs == null)
              {
                (MainListView.Items[items.IndexOf(item)] as ListViewItem).IsSelected = true;
                Result = item.page;
                break;
              }
              else
              {
                Result = item.MainNavMenu.First();
                break;
              }
            }

          return Result;
        }

        /// <summary>
        /// Moves to the next page. The current section's submenu is tried first; if it returns
        /// null, the scan continues from the item after LastItem.
        /// </summary>
        public Page Next()
        {
          Page Result = null;

          if (LastItem != null)
            (MainListView.Items[items.IndexOf(LastItem)] as ListViewItem).IsSelected = false;

          if (LastItem != null && LastItem.childs != null)
            Result = LastItem.MainNavMenu.Next();

          if (Result == null)
          {
            int NewIndex = 0;

            if (LastItem != null)
              NewIndex = items.IndexOf(LastItem) + 1;

            // A section is visited only if its own page is not null, and it then yields its
            // submenu's next page.
            for (int i = NewIndex; i < items.Count; i++)
              if (items[i].page != null)
              {
                LastItem = items[i];
                if (items[i].childs == null)
                {
                  (MainListView.Items[items.IndexOf(items[i])] as ListViewItem).IsSelected = true;
                  Result = items[i].page;
                  break;
                }
                else
                {
                  Result = items[i].MainNavMenu.Next();
                  break;
                }
              }
          }

          // A null result clears the cursor, so the parent moves past this menu and a later call
          // starts again from the beginning.
          if (Result == null)
            LastItem = null;
          else
            if ((LastItem.expander != null) && (!LastItem.expander.IsExpanded))
                LastItem.expander.IsExpanded = true;

          return Result;
        }

        /// <summary>
        /// Mirror of Next: with no cursor, the scan starts from the last item.
        /// </summary>
        public Page Back()
        {
          Page Result = null;

          if (LastItem != null)
            (MainListView.Items[items.IndexOf(LastItem)] as ListViewItem).IsSelected = false;

          if (LastItem != null && LastItem.childs != null)
            Result = LastItem.MainNavMenu.Back();

          if (Result == null)
          {
            int NewIndex = items.Count - 1;

            if (LastItem != null)
              NewIndex = items.IndexOf(LastItem) - 1;

            for (int i = NewIndex; i >= 0; i--)
              if (items[i].page != null)
              {
                LastItem = items[i];
                if (items[i].childs == null)
                {
                  (MainListView.Items[items.IndexOf(items[i])] as ListViewItem).IsSelected = true;
                  Result = items[i].page;
                  break;
                }
                else
                {
                  Result = items[i].MainNavMenu.Back();
                  break;
                }
              }
          }

          if (Result == null)
            LastItem = null;
          else
            if ((LastItem.expander != null) && (!LastItem.expander.IsExpanded))
              LastItem.expander.IsExpanded = true;

          return Result;
        }


        /// <summary>
        /// Selects every leaf row whose page matches and expands any section whose submenu reports
        /// a match. The result is true only when a match is among this menu's own leaves. The
        /// cursors are not changed.
        /// </summary>
        public Boolean SelByItem(Page APage)
        {
          Boolean Result = false;

          foreach (NavMenuItem item in items)
            if (item.childs == null)
            {
              if (item.page == APage)
              {
                (MainListView.Items[items.IndexOf(item)] as ListViewItem).IsSelected = true;
                Result = true;
              }
            }
            else
              if (item.MainNavMenu.SelByItem(APage) && item.expander != null)
                item.expander.IsExpanded = true;

          return Result;
        }
    }
}
