/*
 * Base for a titled sheet view model. It subscribes to the main view model's OpenMenuGreenMenu
 * event and re-raises change notifications for SetColumnGridContent and ColumnSpanMenu, which read
 * directly from Globals.MainViewModel. Globals.MainViewModel must exist before any sheet is
 * constructed.
 */
using SPO.DataClass;
using System;
using System.Collections.Generic;

namespace SPO.UI
{
    public abstract class ViewModelBaseSheet : ViewModelBase
    {
        public ViewModelBaseSheet(string title)
            : base()
        {
            Title = title;
            Globals.MainViewModel.OpenMenuGreenMenu += OnChangedMenuOpen;
        }

        void OnChangedMenuOpen(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SetColumnGridContent");
            NotifyPropertyChanged("ColumnSpanMenu");
        }

        /// <summary>
        /// Has no storage of its own; the value is read from the main view model each time, so the
        /// notification from OnChangedMenuOpen is what lets bindings pick up a change.
        /// </summary>
        public int SetColumnGridContent
        {
            get { return Globals.MainViewModel.SetColumnGridContent; }
        }

        public int ColumnSpanMenu
        {
            get { return Globals.MainViewModel.ColumnSpanMenu; }
        }

        private double gridWidthTreeMenu;
        public double GridWidthTreeMenu
        {
            set
            {
                this.gridWidthTreeMenu = value;
                this.NotifyPropertyChanged("GridWidthTreeMenu");
            }
            get { return this.gridWidthTreeMenu; }
        }

        public abstract List<ViewModelBase> GetListAllPart();

    }
}
