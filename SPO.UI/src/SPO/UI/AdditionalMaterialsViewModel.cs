/*
 * Wraps one entry of a shared collection of additional-material records, chosen by a one-based
 * serial number, and exposes that entry's number and document text for binding. The constructor
 * writes the serial number into the entry's Num. The SerialNumber setter can move the view model
 * to another entry and renumber it, and each setter marks the model modified. The remove command
 * only raises OnAskForRemove with this view model as sender, so an owner must subscribe and do the
 * removal itself.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
namespace SPO.UI
{
    internal class AdditionalMaterialsViewModel : ViewModelBase
    {
        BaseDataObservableCollection <AdditionalMaterialsData> materialsCollection;
        public delegate void Remove(object sender);
        public event Remove OnAskForRemove;
        RelayCommand removeMe;
        public RelayCommand RemoveMe
        {
            get
            {
                return removeMe;
            }
        }
        AdditionalMaterialsViewModel()
        {
            
        }
        /// <summary>
        /// указываем номер документа для отображения
        /// </summary>
        /// <param name="_materialColletion">Всё множество документов</param>
        /// <param name="_serialNumber">номер конкретного документа с которым работает вью</param>
        public AdditionalMaterialsViewModel(SPO.DataClass.BaseDataObservableCollection<SPO.DataClass.AdditionalMaterialsData> _materialColletion, int _serialNumber)
        {
            this.materialsCollection = _materialColletion;
            this.serialNumber = _serialNumber;
            // Entries are addressed as serialNumber - 1, so serial number 1 maps to index 0; the
            // number must therefore be at least 1 and no larger than the collection's count.
            this.materialsCollection[serialNumber - 1].Num = this.serialNumber.ToString();
            removeMe = new RelayCommand(this.BtnRemove_Click);
        }
        int serialNumber { get; set; }
        public string SerialNumber
        {
            get
            {
                // A period is appended for display, so Num "3" is shown as "3.".
                return this.materialsCollection[this.serialNumber -1].Num + '.';
            }
            set
            {
                // int.Parse throws on text that is not an integer, so the "3." form returned by
                // the getter cannot be fed back unchanged. A new number also makes this view model
                // point at a different entry, and that entry's Num is rewritten.
                this.serialNumber = int.Parse(value);
                this.materialsCollection[this.serialNumber - 1].Num = this.serialNumber.ToString();
                NotifyPropertyChanged("SerialNumber");
                base.IsModifed = true;
            }
        }
        public string Text
        {
            get
            {
                return this.materialsCollection[this.serialNumber -1].Document;
            }
            set
            {
               
                // Writes straight into the shared collection entry, so the owner of the collection
                // sees the text without a separate save step.
                this.materialsCollection[this.serialNumber - 1].Document = value;
                NotifyPropertyChanged("Text");
                base.IsModifed = true;
             }
        }
        public void BtnRemove_Click()
        {
            if (this.OnAskForRemove != null)
            {
                this.OnAskForRemove(this);
            }
        }
    }
}
