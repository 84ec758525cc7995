/*
 * Provides header commands for save, save as and print, each forwarding to the shared main view
 * model reached through Globals. It also holds a help-button visibility flag and defines the event
 * argument that carries a selected file path. Save can run only while the main view model reports
 * IsModifed, so its enabled state follows the whole document rather than this header. Callers set
 * Title either through the string constructor or after the protected one.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    /// <summary>
    /// Carries a selected file path; the private setter fixes the path once the argument is built.
    /// </summary>
    public class SelectedFileEventArg : EventArgs
    {
        public SelectedFileEventArg(string path)
        {
            PathFile = path;
        }
        public string PathFile { get; private set; }
    }
    /// <summary>
    /// Помошник ControlTemplate для Header - у
    /// </summary>
    public class CommonHeaderViewModel : ViewModelBase
    {
        private RelayCommand saveCommand;
        private RelayCommand saveAsCommand;
        private RelayCommand printCommand;
        private bool isVisibleHelpButton;
        /// <summary>
        /// Protected so that only subclasses can create a header without a title; it builds all
        /// three commands so that every constructor path has them.
        /// </summary>
        protected CommonHeaderViewModel()
        {
            this.saveCommand = new RelayCommand(OnSaveCommand, OnCanExecSaveCommand);
            this.saveAsCommand = new RelayCommand(OnSaveAsCommand);
            this.printCommand = new RelayCommand(OnPrintCommand);
        }

        /// <summary>
        /// Reads the main view model each time the command's can-execute state is queried, so
        /// Globals.MainViewModel must be set before the header is bound.
        /// </summary>
        private bool OnCanExecSaveCommand()
        {
            return Globals.MainViewModel.IsModifed;
        }
        public CommonHeaderViewModel(string titleheader)
            : this()
        {
            this.Title = titleheader;
        }
        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
        }
        private void OnSaveCommand()
        {
            Globals.MainViewModel.OnSaveModel();
        }
        public ICommand SaveAsCommand
        {
            get
            {
                return this.saveAsCommand;
            }
        }
        private void OnSaveAsCommand()
        {
            Globals.MainViewModel.OnSaveAsModel();
        }
        public ICommand PrintCommand
        {
            get
            {
                return this.printCommand;
            }
        }
        private void OnPrintCommand()
        {
            Globals.MainViewModel.OnPrint();
        }
        public bool IsVisibleHelpButton
        {
            get { return this.isVisibleHelpButton; }
            set
            {
                // Notifies only on a real change.
                if (this.isVisibleHelpButton != value)
                {
                    this.isVisibleHelpButton = value;
                    this.NotifyPropertyChanged("IsVisibleHelpButton");
                }
            }
        }
    }
}
