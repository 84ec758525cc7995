/*
 * Shows a modal "About" dialog that binds to its own public string properties. The constructor
 * fills in the product line, the rights note, the license note, the developer details and their
 * links, and then loads the XAML. Each property setter raises PropertyChanged, so later changes
 * reach the bindings. Values set in the constructor are read when the bindings first resolve.
 * Hyperlinks open outside the app through Process.Start, the close command calls Close, and
 * holding the left mouse button on the grid lets the user drag the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;

using RALVOTRO.ControlLibraryGreen;
using System.Diagnostics;

namespace SPO.UI
{
    public partial class AboutWindow : Window, INotifyPropertyChanged
    {

        #region Ctor

        /// <summary>
        /// Методы и свойства для диалогового окна "О программе"
        /// </summary>
        public AboutWindow( )
        {
            // The window is its own binding source. Setting this before InitializeComponent lets
            // the XAML bindings resolve against this instance as soon as it loads.
            DataContext = this;
            // Ties the dialog to the application's main window, so it stays in front of that
            // window.
            Owner = Application.Current.MainWindow;
            TitleText = "О программе";
            // Joins the main window title, the version string and the assembly creation date in
            // yyyy.MM.dd form into one line, e.g. "<title> версия: <version> от <yyyy.MM.dd>".
            POName = string.Format("{0} версия: {1} от {2}",Const.MainWindowTitle, Const.Version(), Const.GetDateCreateAssembly().ToString( "yyyy.MM.dd" ) );
            ModuleName = "Права на ПО принадлежат Правообладателю. ";
            ModuleLink = "http://www.owner.example/" ;

            SystemVersion = "Сведения о лицензии: zxing.dll Apache License Version 2.0. Официальный текст лицензии доступен по ссылке:\n";
            VersionLink = "http://www.apache.org/licenses/";

            Customer = "Сведения о разработчике:\nОрганизация-разработчик\n000000, г. Город, ул. Примерная, д.1,\n";
            CustomerLink = "http://www.developer.example/";

            License = "Ссылка на актуальную версию системы:\n";
            LicenseLink = "http://www.owner.example/software";

            // The command only wraps Close. It is created before InitializeComponent because
            // CloseCommand raises no change notification, so a binding would not see a value
            // assigned later.
            m_closeCommand = new RALVOTRO.ControlLibraryGreen.RelayCommand(new Action(Close));

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Заголовок окна
        /// </summary>
        private string title { get; set; }
        /// <summary>
        /// Each public property here is a pair. A private auto-property holds the value, and the
        /// public setter stores it and raises PropertyChanged with the public property's own name.
        /// That name string must match exactly for bindings to refresh.
        /// </summary>
        public string TitleText
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                NotifyPropertyChanged("TitleText");
            }
        }

        /// <summary>
        /// Наименование ПО
        /// </summary>
        private string poName { get; set; }
        public string POName
        {
            get
            {
                return poName;
            }
            set
            {
                poName = value;
                NotifyPropertyChanged("POName");
            }
        }
        private string moduleName { get; set; }
        public string ModuleName
        {
            get
            {
                return moduleName;
            }
            set
            {
                moduleName = value;
                NotifyPropertyChanged("ModuleName");
            }
        }
        private string moduleLink { get; set; }
        public string ModuleLink
        {
            get
            {
                return moduleLink;
            }
            set
            {
                moduleLink = value;
                NotifyPropertyChanged("ModuleLink");
            }
        }

        private string systemVersion { get; set; }
        public string SystemVersion
        {
            get
            {
                return systemVersion;
            }
            set
            {
                systemVersion = value;
                NotifyPropertyChanged("SystemVersion");
            }
        }
        private string versionLink { get; set; }
        public string VersionLink
        {
            get
            {
                return versionLink;
            }
            set
            {
                versionLink = value;
                NotifyPropertyChanged("VersionLink");
            }
        }
        private string customer { get; set; }
        public string Customer
        {
            get
            {
                return customer;
            }
            set
            {
                customer = value;
                NotifyPropertyChanged("Customer");
            }
        }
        private string customerLink { get; set; }
        public string CustomerLink
        {
            get
            {
                return customerLink;
            }
            set
            {
                customerLink = value;
                NotifyPropertyChanged("CustomerLink");
            }
        }
        private string license { get; set; }
        public string License
        {
            get
            {
                return license;
            }
            set
            {
                license = value;
                NotifyPropertyChanged("License");
            }
        }
        private string licenseLink { get; set; }
        public string LicenseLink
        {
            get
            {
                return licenseLink;
            }
            set
            {
                licenseLink = value;
                NotifyPropertyChanged("LicenseLink");
            }
        }
        #endregion

        #region Inplement Interface

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Оповещает окно что в него нужно еще раз загрузить свойства класса. 
        /// </summary>
        /// <param name="info">Свойство которое оповещается</param>
        public void NotifyPropertyChanged(String info)
        {
            // Until the view subscribes there are no handlers, so the assignments in the
            // constructor raise nothing, and the null check skips the call.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region Commands
        private RALVOTRO.ControlLibraryGreen.RelayCommand m_closeCommand;

        public RALVOTRO.ControlLibraryGreen.RelayCommand CloseCommand
        {
            get { return m_closeCommand; }
        }

        #endregion
        #region Events

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down when it is called and throws otherwise, so
            // presses of other buttons are ignored.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start so the system opens it outside this
            // window. Marking the event handled stops the Hyperlink from trying to navigate on its
            // own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        #endregion
    }
}
