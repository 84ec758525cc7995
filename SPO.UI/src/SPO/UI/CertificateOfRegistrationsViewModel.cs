/*
 * Keeps a list of certificate item view models in step with the Items list of a
 * CertificateOfRegistrations data object. Construction builds one item view model per data item,
 * or adds a blank item when the list is empty, and then clears the modified flags. Adding and
 * deleting both change the data list first and then go through AddItemDataViewModel, which numbers
 * each header by its position. Change events from items are passed upward through OnChanged. The
 * modified flag combines this object's own flag with those of its items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SPO.ControlLibraryGreen;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// ViewModel представляет свойство <see cref="SPO.DataClass.CertificateOfRegistrations.Items"/>CertificateOfRegistrations согласно принципу MVVM
    /// </summary>
    public class CertificateOfRegistrationsViewModel : ViewModelBaseGeneric<CertificateOfRegistrations>
    {
        public event System.EventHandler OnChanged;

        private ObservableCollection<CertificateOfRegistrationItemViewModel> sourceCertificateOfRegistrationItemViewModel;

        private RelayCommand addCommand;

        /// <summary>
        /// Prefix of each item header; the item's 1-based position in the list is appended.
        /// </summary>
        private string templateNameItem = "Свидетельство о государственной регистрации права №";

        public CertificateOfRegistrationsViewModel(CertificateOfRegistrations certificateOfRegistrations)
            : base(certificateOfRegistrations, null)
        {
            if (certificateOfRegistrations == null)
            {
                throw new System.ArgumentNullException("CertificateOfRegistrations in CertificateOfRegistrationsViewModel not to be null");
            }
            addCommand = new RelayCommand(OnAddCommand);
            sourceCertificateOfRegistrationItemViewModel = new ObservableCollection<CertificateOfRegistrationItemViewModel>();
            // Initialize needs the command and the collection created above, since it may call
            // OnAddCommand and it adds to the collection.
            Initialize();
        }

        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            // Each entry names a data property and a view property joined by @, here linking the
            // data's Items to the collection exposed below.
            Item.DataVSViewProps.Add(@"Items@SourceCertificateOfRegistrationItemViewModel");
        }

        private void Initialize()
        {
            if (Item.Items.Count == 0)
                OnAddCommand();
            else
                foreach (var x in Item.Items)
                    AddItemDataViewModel(x);
            // Runs after the items are added, so the true set by each AddItemDataViewModel call is
            // cleared on this object and, through the overriding setter, on every item; a freshly
            // loaded list starts unmodified.
            IsModifed = false;
        }


        private void AddItemDataViewModel(CertificateOfRegistrationItem data)
        {
            CertificateOfRegistrationItemViewModel viewModel = new CertificateOfRegistrationItemViewModel(data);
            viewModel.InitializeCheckErrors();
            viewModel.Validate();
            viewModel.OnDelete += OnDeleteHandler;
            viewModel.OnChanged += viewmodelChangeDateCertificate;
            // The header uses Count after the Add, so the first item gets number 1; with two items
            // already present, the new one becomes number 3.
            sourceCertificateOfRegistrationItemViewModel.Add(viewModel);
            viewModel.HeaderText = templateNameItem + sourceCertificateOfRegistrationItemViewModel.Count;
            // Goes through the overriding setter, so every item view model is marked modified too.
            IsModifed = true;
        }

        private void viewmodelChangeDateCertificate(object sender, System.EventArgs e)
        {
            if (OnChanged != null)
                OnChanged(sender, e);
        }

        private void OnDeleteHandler(object sender, BaseDataEventArgs<CertificateOfRegistrationItem> e)
        {
            // Deletion is ignored while only one item is shown, so the list never drops below one
            // entry.
            if (sourceCertificateOfRegistrationItemViewModel.Count > 1)
            {
                CertificateOfRegistrationItemViewModel viewModel = (CertificateOfRegistrationItemViewModel)sender;
                viewModel.OnDelete -= OnDeleteHandler;
                viewModel.OnChanged -= viewmodelChangeDateCertificate;
                // The whole list is rebuilt from the remaining data so headers are renumbered:
                // deleting number 2 of 3 turns the former number 3 into number 2.
                sourceCertificateOfRegistrationItemViewModel.Clear();
                Item.Items.Remove(e.Item);
                foreach (var x in Item.Items)
                    AddItemDataViewModel(x);
            }
        }

        #region Prop AddCommand

        public ICommand AddCommand
        {
            get
            {
                return addCommand;
            }
        }

        public string HeaderAddCommand
        {
            get
            {
                return "Добавить";
            }
        }

        private void OnAddCommand()
        {
            CertificateOfRegistrationItem data = new CertificateOfRegistrationItem();
            Item.Items.Add(data);
            AddItemDataViewModel(data);
        }

        #endregion Prop AddCommand

        public ObservableCollection<CertificateOfRegistrationItemViewModel> SourceCertificateOfRegistrationItemViewModel
        {
            get
            {
                return sourceCertificateOfRegistrationItemViewModel;
            }
        }

        /// <summary>
        /// True when this object or any item reports a change; setting the value pushes it down to
        /// every item.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                if (!base.IsModifed)
                {
                    return sourceCertificateOfRegistrationItemViewModel.Any(o => o.IsModifed == true);
                }
                return true;
            }
            set
            {
                base.IsModifed = value;
                sourceCertificateOfRegistrationItemViewModel.ForEach(o =>
                {
                    o.IsModifed = value;
                });
            }
        }
    }
}
