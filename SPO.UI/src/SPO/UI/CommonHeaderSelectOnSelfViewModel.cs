/*
 * Extends the common header with a file-picking command. The command asks the main view model,
 * reached through Globals, for a file name. When the name is not blank and someone has subscribed,
 * it raises OnSelectedFile with that path. The constructor sets the default title and button
 * caption; the caption can be changed later and notifies bindings only when it really changes.
 */
using System;
using System.Windows;
using SPO.ControlLibraryGreen;
using System.Windows.Input;

namespace SPO.UI
{

    /// <summary>
    ///  класс помощник для  Header приоэтом, он может выбирать файл на генерацию если надо.
    /// </summary>
    public class CommonHeaderSelectOnSelfViewModel : CommonHeaderViewModel
    {
        private RelayCommand selectOnSelfCommand;
        private string headerSelectOnSelfCommand;

        /// <summary>
        /// The base constructor runs first and creates the save, save-as and print commands; the
        /// title, caption and selection command are set here afterwards.
        /// </summary>
        public CommonHeaderSelectOnSelfViewModel() : base()
        {
            this.Title = "Загрузите справку на себя";
            this.headerSelectOnSelfCommand = "Выбрать файл";
            this.selectOnSelfCommand = new RelayCommand(OnSelectOnSelfCommand);
        }
        public event EventHandler<SelectedFileEventArg> OnSelectedFile;
       
       

        private void OnSelectOnSelfCommand()
        {
            var fName = Globals.MainViewModel.OnGetSelectFiles();
            // A null, empty or whitespace name, as when no file is chosen, raises nothing. Without
            // a subscriber the chosen name is dropped.
            if (!string.IsNullOrWhiteSpace(fName) && this.OnSelectedFile != null)
            {
                this.OnSelectedFile.Invoke(this, new SelectedFileEventArg(fName));
            }
        }
        /// <summary>
        /// загружаем на себя
        /// </summary>
        public ICommand SelectOnSelfCommand
        {
            get
            {
                return this.selectOnSelfCommand;
            }
        }
        /// <summary>
        /// Надпись над кнопкой 'загрузить на себя'
        /// </summary>
        public string HeaderSelectOnSelfCommand { 
            get { return this.headerSelectOnSelfCommand; }
            // The equality check keeps bindings from being notified when the same caption is
            // assigned again.
            set
            {
                if (headerSelectOnSelfCommand != value)
                {
                    headerSelectOnSelfCommand = value;
                    this.NotifyPropertyChanged("HeaderSelectOnSelfCommand");
                }
            }
        }
    }
}
