/*
 * Backs a form for the statement that the user cannot supply income and property data about
 * relatives, and prints that statement. Editable properties read and write the shared FailData
 * held by Globals.ModelInstance, while child view models for the provider, the relatives and the
 * attached materials are kept in step with the lists inside that data. Picking a file in the
 * header view model copies the provider's name, position and addressee from another loaded model.
 * Printing runs as four blocks in order: GetBlock first calls First, which resets the page
 * settings and m_PrintData. Each block renders HTML and copies the fields it printed into
 * m_PrintData, which GetPrintData then returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System.Collections.ObjectModel;

namespace SPO.UI
{
    class FailTitleListViewModel:ViewModelBase,IFIO,IPrint, IBlockIndex
    {
        /// <summary>
        /// Proxies the global model's SelfTitleData, so reading or replacing it here changes the
        /// same object the rest of the program sees.
        /// </summary>
        public TitleList_Data PersonInfo
        {
            get
            {
                return Globals.ModelInstance.SelfTitleData;
            }
            set
            {
                Globals.ModelInstance.SelfTitleData = value;
            }
        }
        /// <summary>
        /// Holds one shared set of page settings for all blocks; each GetBlockN replaces
        /// CurrentPageDiv with its own root before the helpers draw into it.
        /// </summary>
        HTMLSettings Settings = new HTMLSettings();
        FailData failData;
        /// <summary>
        /// Splits long text into pieces according to widths measured with the Calibri 12 font, so
        /// that the first piece fits beside a fixed-width label.
        /// </summary>
        TextTrimmer Trimmer = new TextTrimmer("Calibri", 12);
        List<SPO.ControlLibraryGreen.TreeViewItemComboBox> positionsCollection;
        List<Position> listPosition;
        /// <summary>
        /// Wraps failData.SelfInfo, so the provider fields shown by that view model and the ones
        /// written here are the same object.
        /// </summary>
        SelfInfoViewModel providerPersonInfo;
        ObservableCollection<PersonInfoViewModel> relativePersonInfoCollection;
        ObservableCollection<AdditionalMaterialsViewModel> additionalMaterialsCollection;
        CommonHeaderSelectOnSelfViewModel commonHeaderSelectOnSelfViewModel;
        SPO.ControlLibraryGreen.RelayCommand expandAllCommand;
        bool isProviderEnabled;
        SPO.ControlLibraryGreen.RelayCommand addMaterial;
        /// <param name="_title">Заголовок заявления</param>
        public FailTitleListViewModel(string _title)
        {
            // The order matters: failData must be read before the provider view model and the
            // relative and material rows are built from it. ProviderEnable also needs
            // providerPersonInfo to exist.
            Title = _title;
            failData = Globals.ModelInstance.FailData;
            // All five expand flags start false, so this first call expands every section.
            ExpandOrPackAll();
            expandAllCommand = new RelayCommand(ExpandOrPackAll);
            positionsCollection = new List<TreeViewItemComboBox>();
            // Reads the position list from the file named by Const.PostFile. No tree is built
            // here; LoadListPosition must be called to fill PositionsCollection.
            listPosition = PositionCollection.Instance.GetItems(Const.PostFile).ToList(); 
            providerPersonInfo = new SelfInfoViewModel(failData.SelfInfo);
            // Provider fields start disabled; they are meant to be filled from a selected file
            // through the header view model.
            ProviderEnable(false);
            relativePersonInfoCollection = new ObservableCollection<PersonInfoViewModel>();
            FillRelatives();
            // Keeps at least one relative row on screen. Note that AddNewRelative also appends an
            // empty PersonInfoData to failData.Persons, so an untouched form still changes the
            // data.
            if (relativePersonInfoCollection.Count == 0)
            {
                AddNewRelative();
            }
            additionalMaterialsCollection = new ObservableCollection<AdditionalMaterialsViewModel>();
            FillMaterials();
            // Same rule for materials: an empty list gets one blank AdditionalMaterialsData added
            // to the data as well as a row.
            if (additionalMaterialsCollection.Count == 0)
            {
                AddNewMaterial();
            }
            addMaterial = new RelayCommand(AddNewMaterial);
            commonHeaderSelectOnSelfViewModel = new CommonHeaderSelectOnSelfViewModel();
            commonHeaderSelectOnSelfViewModel.OnSelectedFile += commonHeaderSelectOnSelfViewModel_OnSelectedFile;
            HeaderContent = commonHeaderSelectOnSelfViewModel;
            List<string> positionTypeNames = new List<string>();
            foreach (Item2Prop typeOfPosition in Globals.DataSetSprs.TypeOfPositions)
            {
                positionTypeNames.Add(typeOfPosition.Value);    
            }
            // Finds where the stored PositionType text sits among the directory names, in the same
            // order as PositionTypeCollection. It gives -1 when the text is empty or not listed,
            // so no item is selected.
            positionTypeIndex = positionTypeNames.IndexOf(PositionType);
        }

        /// <summary>
        /// Copies the provider's identity from another saved model: name and sex, then a position
        /// and subdivision that depend on the employment kind, then the addressee and the personal
        /// and passport blocks. Nothing changes when LoadModelSelectFile returns null.
        /// </summary>
        private void commonHeaderSelectOnSelfViewModel_OnSelectedFile(object sender, SelectedFileEventArg e)
        {
            Model loadModel = Globals.MainViewModel.LoadModelSelectFile(e.PathFile);
            if (loadModel != null)
            {
                // Sex.mail is the value the loaded model uses for male, so any other value stores
                // ismale as false.
                failData.SelfInfo.ismale = loadModel.SelfTitleData.PersonalInfo.Sex == Sex.mail;
                failData.SelfInfo.name = loadModel.SelfTitleData.PersonalInfo.FirstName;
                failData.SelfInfo.surname = loadModel.SelfTitleData.PersonalInfo.SecondName;
                failData.SelfInfo.patronymic = loadModel.SelfTitleData.PersonalInfo.ThirdName;

                JobData job = null;
                // A non-working person has no JobData; the occupation is written straight into
                // positionName, without going through the Position property, so no change
                // notification is raised for it.
                if (!loadModel.SelfTitleData.PlaceWork.IsWorking)
                {
                    failData.SelfInfo.positionName = loadModel.SelfTitleData.PlaceWork.Occupation;
                }
                else if (loadModel.SelfTitleData.PlaceWork.IsPublicService)
                {
                    job = loadModel.SelfTitleData.PlaceWork.PublicService;
                    PositionType = GetNamePostType(loadModel.SelfTitleData.PlaceWork.PublicService);
                }
                else
                {
                    job = loadModel.SelfTitleData.PlaceWork.Job;
                }

                if (job != null)
                {
                    Position = GetNamePost(job);
                    Subdivision = job.Subdivision;
                }

                // These setters run through the properties, so the addressee gets its first letter
                // upper-cased and change notifications fire.
                ProvidedTo = loadModel.SelfTitleData.HelpAvailable.To;
                // The global SelfTitleData may not exist yet when this form is opened on its own,
                // so an empty one is created before the copied blocks are stored in it.
                if (PersonInfo == null)
                {
                    PersonInfo = new TitleList_Data();
                }
                PersonInfo.PersonalInfo = loadModel.SelfTitleData.PersonalInfo;
                PersonInfo.PassportInfo = loadModel.SelfTitleData.PassportInfo;
                // Refresh is needed because the fields were written to failData.SelfInfo directly,
                // so the provider view model would not otherwise show them.
                providerPersonInfo.Refresh();
                IsModifed = true;
            }
        }

        /// <summary>
        /// Returns the getter's value, or default(T) (null for strings) when the job is null. The
        /// callers below check for null before calling it.
        /// </summary>
        T Get<T>(PublicServiceData job, Func<PublicServiceData, T> getter)
        {
            if (job != null)
                return getter(job);
            return default(T);
        }
        T Get<T>(JobData job, Func<JobData, T> getter)
        {
            if (job != null)
                return getter(job);
            return default(T);
        }
        /// <summary>
        /// возвращает наименование типа должности по его id
        /// </summary>
        /// <param name="id">идентификатор типа должности</param>
        /// <returns>название типа должности</returns>
        private string GetNamePostType(int id)
        {
            string result = string.Empty;
            // SelectItem returns null for an unknown id, in which case the empty string is
            // returned.
            Item2Prop posType = Dirs.Instance.TypeOfPositions.SelectItem<Item2Prop>(id);
            if (posType != null)
            {
                result = posType.Value;
            }
            return result;
        }
        /// <summary>
        /// Prefers the directory name found by the numeric PostTypeCode and falls back to the
        /// free-text PostType when the code is empty. For example, code "3" gives the directory
        /// entry with id 3, or "" if that id is unknown. A non-empty code must be numeric, since
        /// int.Parse throws otherwise.
        /// </summary>
        private string GetNamePostType(PublicServiceData job)
        {
            string result = string.Empty;
            int? id = null;

            if (job != null)
            {
                var postTypeCode = Get(job, x => x.PostTypeCode);
                if (!string.IsNullOrEmpty(postTypeCode))
                {
                    id = int.Parse(postTypeCode);
                }
                
                result = id != null ? GetNamePostType((int)id) : Get(job, x => x.PostType);
            }

            return result;
        }
        /// <summary>
        /// Same pattern for the post: a non-empty PostCode must be a Guid string and is looked up
        /// through FuncPosition. When the code is empty or no position matches, the free-text Post
        /// is used.
        /// </summary>
        private string GetNamePost(JobData job)
        {
            var result = string.Empty;
            Position post = null;
            if (job != null)
            {
                var postCode = Get(job, x => x.PostCode);
                if (!string.IsNullOrEmpty(postCode))
                {
                    post = FuncPosition.SelectPosition(Guid.Parse(postCode));
                }
                result = post != null ? post.Name : Get(job, x => x.Post);
            }
            return result;
        }
        /// <summary>
        /// Set once in the constructor to the header view model, so the view shows the
        /// file-selection header above the form.
        /// </summary>
        object headerContent { get; set; }
        public object HeaderContent
        {
            get
            {
                return headerContent;
            }
            set
            {
                headerContent = value;
                NotifyPropertyChanged("HeaderContent");
            }
        }
        public override bool IsVisibleButtonMethods
        {
            get
            {
                return false;
            }
        }

        public RelayCommand ExpandAllCommand
        {
            get
            {
                return expandAllCommand;
            }
        }

        /// <summary>
        /// Works as a toggle: only when all five sections are open are they all closed, otherwise
        /// all are opened. For example, with four sections open and one closed, a click opens the
        /// fifth, and the next click closes all five.
        /// </summary>
        public void ExpandOrPackAll()
        {

            if (IsExpandedActionsDoneTitle &&
            IsExpandedAdditionalMaterialsTitle &&
            IsExpandedCauseNoInfoTitle &&
            IsExpandedProviderTitle &&
            IsExpandedRelativeTitle)
            {
                IsExpandedActionsDoneTitle = false;
                IsExpandedAdditionalMaterialsTitle = false;
                IsExpandedCauseNoInfoTitle = false;
                IsExpandedProviderTitle = false;
                IsExpandedRelativeTitle = false;


            }
            else
            {
                IsExpandedActionsDoneTitle = true;
                IsExpandedAdditionalMaterialsTitle = true;
                IsExpandedCauseNoInfoTitle = true;
                IsExpandedProviderTitle = true;
                IsExpandedRelativeTitle = true;

            }

        }


        public string HeaderProvidedTo
        {
            get
            {
                return "Представляется в";
            }
        }
        public string DescriptionProvidedTo
        {
            get
            {
                return "Кадровое подразделение федерального государственного органа, иного органа или организации";
            }
        }
        public string ProvidedTo
        {
            get
            {
                return failData.Statement;
            }
            set
            {
                // FirstSymbolUpper changes the stored text, so the value read back can differ from
                // the one written in its first letter.
                failData.Statement = TextBoxWatermark.FirstSymbolUpper(value);
                NotifyPropertyChanged("ProvidedTo");
                // Sets the flag on the base object only; the overridden IsModifed getter also
                // looks at the child view models.
                base.IsModifed = true;
            }
        }


        public SelfInfoViewModel ContentProviderPersonInfo
        {
            get
            {
                return providerPersonInfo;
            }
        }

        bool isExpandedProviderTitle { get; set; }
        public bool IsExpandedProviderTitle
        {
            get
            {
                return isExpandedProviderTitle;
            }
            set
            {
                isExpandedProviderTitle = value;
                NotifyPropertyChanged("IsExpandedProviderTitle");
            }
        }
        public string ProviderTitle
        {
            get
            {
                return "Личные данные лица, представляющего сведения";
            }
        }
        public string HeaderSubdivision
        {
            get
            {
                return "Подразделение";
            }
        }
        public string HeaderPositionType
        {
            get
            {
                return "Тип должности";
            }
        }
        public string HeaderPosition
        {
            get
            {
                return "Должность";
            }
        }
        public string HeaderPhone
        {
            get
            {
                return "Телефон";
            }
        }
        public string DescriptionProvider
        {
            get
            {
                return "Поля заполняются автоматически после загрузки файла со справкой на себя";
            }
        }

        public string Subdivision
        {
            get
            {
                return failData.SelfInfo.structural_subdivision;
            }
            set
            {
                failData.SelfInfo.structural_subdivision = value;
                NotifyPropertyChanged("Subdivision");
                base.IsModifed = true;
            }
        }


        public string PositionType
        {
            get
            {
                return failData.SelfInfo.typeposition;
            }
            set
            {
                failData.SelfInfo.typeposition = value;
                NotifyPropertyChanged("PositionType");
                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Only this index is stored on change; PositionType is not rewritten when the index
        /// changes, so the two are linked only at construction.
        /// </summary>
        int positionTypeIndex { get; set; }
        public int PositionTypeIndex
        {
            get
            {
                return positionTypeIndex;
            }
            set
            {
                positionTypeIndex = value;
                NotifyPropertyChanged("PositionTypeIndex");
                base.IsModifed = true;

            }
        }
        public string Position
        {
            get
            {
                return failData.SelfInfo.positionName;
            }
            set
            {
                failData.SelfInfo.positionName = value;
                NotifyPropertyChanged("Position");
                base.IsModifed = true;
            }

        }
        public string Phone
        {
            get
            {
                return failData.SelfInfo.phone;
            }
            set
            {
                failData.SelfInfo.phone = value;
                NotifyPropertyChanged("Phone");
                base.IsModifed = true;
            }
        }

        public IEnumerable<Item2Prop> PositionTypeCollection
        {
            get
            {
                return Globals.DataSetSprs.TypeOfPositions;
            }
        }
        /// <summary>
        /// A Part of -1 loads every position; any other value keeps only positions whose Part
        /// equals it. The filtered list is then built into the tree.
        /// </summary>
        public void LoadListPosition(IEnumerable<Position> a_listPosition, int Part)
        {
            List<Position> s;
            if (Part == -1)
            {
                s = a_listPosition.ToList();
            }
            else
            {
                s = new List<Position>();
                foreach (Position a_position in a_listPosition)
                {
                    if (a_position.Part == Part)
                    {
                        s.Add(a_position);
                    }

                }
            }
            LoadTree(s);
        }
        /// <summary>
        /// Rebuilds the tree from scratch each time. Roots are entries with an empty Parent whose
        /// Number is not listed in RejectPart, and each root's descendants are attached by
        /// ChildrenAdd. Every element must be a PostFederal, because foreach with an explicit type
        /// casts each item.
        /// </summary>
        private void LoadTree(IEnumerable<Position> list)
        {
            positionsCollection = new List<TreeViewItemComboBox>();
            TreeViewItemComboBox curNode;

            foreach (PostFederal fPost in list)
            {

                // Only roots are checked against RejectPart; descendants of a rejected root are
                // never reached because children are found only by walking down from roots that
                // were kept.
                if (fPost.Parent == Guid.Empty && !RejectPart(fPost.Number))
                {
                    curNode = new TreeViewItemComboBox
                    {
                        Header = fPost.Name,
                        Tag = fPost.ID.ToString(),
                        IsSelectedOnlyLastChildNode = true
                    };
                    positionsCollection.Add(curNode);

                    //рекурсивная функция
                    this.ChildrenAdd(fPost.ID, curNode, list);
                }
            }

            // The list is replaced rather than changed in place, so this notification is what
            // makes a bound view pick up the new tree.
            NotifyPropertyChanged("PositionsCollection");
        }

        /// <summary>
        /// Membership test against a fixed set of Number values; true means the root and its whole
        /// branch are left out of the tree.
        /// </summary>
        private bool RejectPart(long Number)
        {
            List<long> listMilitary = new List<long>() { 987, 2582, 1048, 1164, 2675, 1235, 2756 };
            return listMilitary.IndexOf(Number) != -1;
        }
        /// <summary>
        /// Depth-first recursion: each call scans the whole list for entries whose Parent is
        /// idParent and recurses into each one it finds. The work grows with list size times tree
        /// depth, and a cycle in Parent links would never end.
        /// </summary>
        private void ChildrenAdd(Guid idParent, TreeViewItemComboBox node, IEnumerable<Position> list)
        {
            TreeViewItemComboBox curNode;
            foreach (PostFederal fPost in list)
            {
                if (fPost.Parent == idParent)
                {
                    curNode = new TreeViewItemComboBox
                    {
                        Header = fPost.Name,
                        Tag = fPost.ID.ToString(),
                        IsSelectedOnlyLastChildNode = true
                    };
                    node.Items.Add(curNode);

                    this.ChildrenAdd(fPost.ID, curNode, list);
                }
            }

        }


        public List<TreeViewItemComboBox> PositionsCollection
        {
            get
            {
                return positionsCollection;
            }
        }

        public bool IsProviderEnabled
        {
            get
            {
                return isProviderEnabled;
            }
            set
            {
                isProviderEnabled = value;
                NotifyPropertyChanged("IsProviderEnabled");
            }
        }
        /// <summary>
        /// Keeps the form's enable flag and the provider view model's own flag equal; the two must
        /// be changed together through this method.
        /// </summary>
        private void ProviderEnable(bool value)
        {
            IsProviderEnabled = value;
            providerPersonInfo.IsEnabled = value;
        }
        public ObservableCollection<PersonInfoViewModel> ContentRelativePersonInfo
        {
            get
            {
                return relativePersonInfoCollection;
            }
        }
        bool isExpandedRelativeTitle { get; set; }

        public bool IsExpandedRelativeTitle
        {
            get
            {
                return isExpandedRelativeTitle;
            }
            set
            {
                isExpandedRelativeTitle = value;
                NotifyPropertyChanged("IsExpandedRelativeTitle");
            }
        }

        public string RelativeTitle
        {
            get
            {
                return "Личные данные лица, в отношении которого представляются сведения";
            }
        }
        /// <summary>
        /// Builds one row per stored person, hiding the add button on every row and then showing it
        /// only on the last. Only the last row ever offers "add".
        /// </summary>
        private void FillRelatives()
        {

            if (failData.Persons.Count > 0)
            {
                PersonInfoViewModel personInfoVM;
                foreach (PersonInfoData person in failData.Persons)
                {
                    personInfoVM = new PersonInfoViewModel(person);
                    personInfoVM.IsFamilyMemberVisible = true;
                    personInfoVM.IsAddButtonVisible = false;
                    personInfoVM.OnAskForAddNewPerson += AddNewRelative;
                    personInfoVM.OnAskForRemove += RemoveRelative;
                    relativePersonInfoCollection.Add(personInfoVM);
                }
                // Reached only when Persons is not empty, so Count - 1 is a valid index here.
                relativePersonInfoCollection[relativePersonInfoCollection.Count - 1].IsAddButtonVisible = true;
            }

        }
        /// <summary>
        /// Moves the add button off the current last row, then appends a new empty person to both
        /// failData.Persons and the row collection. The two lists stay parallel by index.
        /// </summary>
        private void AddNewRelative()
        {
            if (relativePersonInfoCollection.Count > 0)
            {
                relativePersonInfoCollection[relativePersonInfoCollection.Count - 1].IsAddButtonVisible = false;
            }
            PersonInfoData persons = new PersonInfoData();
            PersonInfoViewModel personInfoVM = new PersonInfoViewModel(persons);
            failData.Persons.Add(persons);
            personInfoVM.IsFamilyMemberVisible = true;
            personInfoVM.OnAskForAddNewPerson += AddNewRelative;
            personInfoVM.OnAskForRemove += RemoveRelative;
            relativePersonInfoCollection.Add(personInfoVM);
        }
        /// <summary>
        /// Relies on rows and failData.Persons being in the same order: the row's index picks the
        /// data item to delete. After the removal the last remaining row regains the add button. If
        /// the list is now empty, a fresh empty row is added, so the form never shows zero
        /// relatives.
        /// </summary>
        private void RemoveRelative(object _person)
        {
            failData.Persons.Remove(failData.Persons[relativePersonInfoCollection.IndexOf(_person as PersonInfoViewModel)]);
            relativePersonInfoCollection.Remove(_person as PersonInfoViewModel);
            if (relativePersonInfoCollection.Count > 0)
            {
                relativePersonInfoCollection[relativePersonInfoCollection.Count - 1].IsAddButtonVisible = true;
            }
            else
            {
                AddNewRelative();
            }
        }

        bool isExpandedCauseNoInfoTitle { get; set; }
        public bool IsExpandedCauseNoInfoTitle
        {
            get
            {
                return isExpandedCauseNoInfoTitle;
            }
            set
            {
                isExpandedCauseNoInfoTitle = value;
                NotifyPropertyChanged("IsExpandedCauseNoInfoTitle");
            }
        }
        public string CauseNoInfoTitle
        {
            get
            {
                return "Причины, по которым нет возможности предоставить информацию";
            }
        }
        public string CauseNoInfo
        {
            get
            {
                return failData.Reason;
            }
            set
            {
                failData.Reason = value;
                NotifyPropertyChanged("CauseNoInfo");
                // Unlike the setters above, this marks the main view model as modified, not this
                // object.
                Globals.MainViewModel.IsModifed = true;
            }
        }
        public string DescriprionCauseNoInfo
        {
            get
            {
                return "Заполняется в свободной форме";
            }
        }
        bool isExpandedActionsDoneTitle { get; set; }
        public bool IsExpandedActionsDoneTitle
        {
            get
            {
                return isExpandedActionsDoneTitle;
            }
            set
            {
                isExpandedActionsDoneTitle = value;
                NotifyPropertyChanged("IsExpandedActionsDoneTitle");
            }
        }
        public string ActionsDoneTitle
        {
            get
            {
                return "Меры, принятые по представлению сведений";
            }
        }
        public string ActionsDone
        {
            get
            {

                return failData.SpecifiedInformation;
            }
            set
            {
                // Raises the notification and the modified flag only on a real change, so writing
                // the same text back does not mark the document dirty.
                if (failData.SpecifiedInformation != value)
                {
                    failData.SpecifiedInformation = value;
                    NotifyPropertyChanged("ActionsDone");
                    Globals.MainViewModel.IsModifed = true;
                }
            }
        }
        public string DescriprionActionsDone
        {
            get
            {
                return "Заполняется в свободной форме";
            }
        }
        bool isExpandedAdditionalMaterialsTitle { get; set; }
        public bool IsExpandedAdditionalMaterialsTitle
        {
            get
            {
                return isExpandedAdditionalMaterialsTitle;
            }
            set
            {
                isExpandedAdditionalMaterialsTitle = value;
                NotifyPropertyChanged("IsExpandedAdditionalMaterialsTitle");
            }
        }
        public string AdditionalMaterialsTitle
        {
            get
            {
                return "Дополнительные материалы, прикладываемые к заявлению";
            }
        }
        public string HeaderButtonAdd
        {
            get
            {
                return "Добавить ещё";
            }
        }

        public string DescriprionAdditionalMaterials
        {
            get
            {
                return "Укажите документы, прикладываемые к заявлению";
            }
        }
        public ObservableCollection<AdditionalMaterialsViewModel> ContentAdditionalMaterials
        {
            get
            {
                return additionalMaterialsCollection;
            }
        }
        /// <summary>
        /// Passes the whole shared list plus a 1-based position, so the row view model for index i
        /// gets number i + 1.
        /// </summary>
        private void FillMaterials()
        {
            for (int i = 0; i < failData.AdditionalMaterialsList.Count; i++)
            {
                AdditionalMaterialsViewModel m = new AdditionalMaterialsViewModel(failData.AdditionalMaterialsList, i + 1);
                m.OnAskForRemove += RemoveMaterial;
                ContentAdditionalMaterials.Add(m);
            }
        }
        private void AddNewMaterial()
        {
            // The item is added first, so Count afterwards equals the new item's 1-based number.
            // With two existing materials, the new row gets number 3.
            failData.AdditionalMaterialsList.Add(new AdditionalMaterialsData());
            AdditionalMaterialsViewModel m = new AdditionalMaterialsViewModel(failData.AdditionalMaterialsList, failData.AdditionalMaterialsList.Count);
            m.OnAskForRemove += RemoveMaterial;
            ContentAdditionalMaterials.Add(m);
        }
        /// <summary>
        /// Uses the row index to delete the matching data item (the lists are parallel), then
        /// renumbers the rows after the gap. For example, removing the second of four rows makes
        /// the former third and fourth rows show 2 and 3. Unlike relatives, removing the last
        /// material leaves the list empty.
        /// </summary>
        private void RemoveMaterial(object _material)
        {
            int index = ContentAdditionalMaterials.IndexOf(_material as AdditionalMaterialsViewModel);
            failData.AdditionalMaterialsList.Remove(failData.AdditionalMaterialsList[index]);
            ContentAdditionalMaterials.Remove(_material as AdditionalMaterialsViewModel);
            if (index < ContentAdditionalMaterials.Count)
            {
                for (int i = index; i < ContentAdditionalMaterials.Count; i++)
                {
                    ContentAdditionalMaterials[i].SerialNumber = (i + 1).ToString();
                }
            }
        }
        public RelayCommand AddMaterial
        {
            get
            {
                return addMaterial;
            }
        }
        #region IFIO

        public string GetFIO()
        {
            return failData.GetFIO();
        }
        #endregion

        #region IPrint
        int blockIndex;
        int prev_blockIndex;
        public string GetDolgnost()
        {
            return string.Empty;
        }
        int width;
        Print failPrint2;
        /// <summary>
        /// Resets the block counter, copies page size and document id from the print context, and
        /// starts a new m_PrintData, so each print pass gathers its snapshot from scratch.
        /// </summary>
        public void First(Print print2)
        {
            blockIndex = 0;
            Settings.PageWidth = print2.page_width;
            Settings.ReferenceID = print2.docGuid;
            Settings.PageHeight = print2.page_height;
            width = print2.page_width;
            m_PrintData = new FailData();
        }

        /// <summary>
        /// Blocks 0 to 3 exist, so the document ends after the fourth call to Next.
        /// </summary>
        public bool Eof()
        {
            return blockIndex > 3;
        }


        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Page size is refreshed on every call, before First, because the print context may change
        /// between blocks. Block 0 always restarts the snapshot through First; an index outside 0
        /// to 3 gives null.
        /// </summary>
        public PrintResult GetBlock(Print print2)
        {
            PrintResult result = null;
            Settings.PageHeight = print2.page_height;
            Settings.PageWidth = print2.page_width;

            if (blockIndex == 0)
            {
                First(print2);
            }
            switch (blockIndex)
            {
                case 0: result = GetBlock1(print2); break;
                case 1: result = GetBlock2(print2); break;
                case 2: result = GetBlock3(print2); break;
                case 3: result = GetBlock4(print2); break;

            }
            return result;
        }
        /// <summary>
        /// Stores the print context in failPrint2 before Header runs, because Header reads the
        /// reference type, position, name, print date, version and id from that field.
        /// </summary>
        private PrintResult GetBlock1(Print print2)
        {
            TagBuilder block = new TagBuilder();
            Settings.CurrentPageDiv = block.Root;
            failPrint2 = print2;
            Header(block);
            TitleFail(block);
            return new PrintResult() { Html = block.Render(), 
                                       PrintModel = new Model { FailData = m_PrintData } };
        }
        /// <summary>
        /// Persons and Reason are copied into m_PrintData as they are drawn, so the snapshot
        /// returned with each block holds whatever has been printed so far.
        /// </summary>
        private PrintResult GetBlock2(Print print2)
        {
            TagBuilder block = new TagBuilder();
            Settings.CurrentPageDiv = block.Root;
            Members(block);
            Reasons(block);
            return new PrintResult() { 
                Html = block.Render(),
                                       PrintModel = new Model { FailData = m_PrintData }          
            };
        }
        private PrintResult GetBlock3(Print print2)
        {
            TagBuilder block = new TagBuilder();
            Settings.CurrentPageDiv = block.Root;
            // Blocks placed on a later page get top padding, so the text does not start at the
            // page edge.
            if (print2.PageIndex>1)
            {
                Settings.CurrentPageDiv.Style("padding", "25px 0px 0px 0px");
            }
            ActionsWith(block);
            return new PrintResult() { 
                Html = block.Render(),
                PrintModel = new Model { FailData = m_PrintData }
            };
        }
        private PrintResult GetBlock4(Print print2)
        {
            TagBuilder block = new TagBuilder();
            Settings.CurrentPageDiv = block.Root;
            if (print2.PageIndex > 1)
            {
                Settings.CurrentPageDiv.Style("padding", "25px 0px 0px 0px");
            }
            AdditionalMaterials(block);
            Signature(block);
            return new PrintResult() { 
                Html = block.Render(),
                PrintModel = new Model { FailData = m_PrintData }
            };
        }

        /// <summary>
        /// Builds a two-column table: the left half holds print metadata (only when failPrint2 is
        /// set) and the right half holds the addressee, the name and the phone line, each with a
        /// hint underneath.
        /// </summary>
        HtmlTag Header(TagBuilder builder)
        {
            HtmlTag CurDiv = Settings.CurrentPageDiv;

            var TableMainContainer = builder.Create("table", CurDiv).Style("margin-top", "15px");

            var tr = builder.Create("tr", TableMainContainer);

            var tdLT = builder.Create("td", tr).Attribute("width", "50%").Attribute("align", "left");
            var tdInfo = builder.Create("td", tr).Attribute("width", "50%");

            if (failPrint2 != null)
            {
                builder.Create("div", tdLT).Attribute("align", "left").Style("padding", "0px 0px 0px 0px");
                builder.CreateTable(tdLT)
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.RefType).Attribute("align", "center")))
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.Dolgnost).Attribute("align", "center")))
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.FIO).Attribute("align", "center")))
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.Str_dt_print).Attribute("align", "center")))
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.Str_version).Attribute("align", "center")))
                    .Row(rr => rr.Column(cc => cc.InnerText(failPrint2.Str_guid).Attribute("align", "center"))).Class("TitleHeader");
            }


            var div = builder.Create("div",tdInfo).Class("Header");

            var HeaderTabeleTag = builder.Create("table", div);
            var trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).InnerText("В").Style("width", "1%").Style("vertical-align", "top");
            // The addressee is split for half the page width, because it sits in the right-hand
            // 50% cell. The pieces are then joined back with spaces.
            builder.Create("td", trtag).InnerText(string.Join(" ", Trimmer.Trim(failData.Statement.ToHTML(), Settings.PageWidth / 2d))).
                Class("BorderBottom");
            // Only the fields that were printed are copied into the snapshot; Statement here and
            // SelfInfo below.
            m_PrintData.Statement = failData.Statement;
            //where to
            trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).Attribute("colspan", "2").InnerText("(куда направляется заявление)").
                Class("Hint");
            trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).InnerText("от").Style("vertical-align", "top").Style("width", "20px");
            builder.Create("td", trtag).InnerText(failData.GetFIO().ToHTML()).Class("BorderBottom");
            trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).Attribute("colspan", "2").Class("Hint").InnerText("(Ф.И.О.)");
            trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).Attribute("colspan", "2").
                InnerText(failData.GetJobPhone().ToHTML()).Class("BorderBottom");
            m_PrintData.SelfInfo = failData.SelfInfo;
            trtag = builder.Create("tr", HeaderTabeleTag);
            builder.Create("td", trtag).Attribute("colspan", "2").InnerText("(должность, структурное подразделение, телефоны)").Class("Hint");

            return div;
        }

        HtmlTag TitleFail(TagBuilder builder)
        {
            HtmlTag CurDiv = Settings.CurrentPageDiv;
            var div = builder.Create("div", CurDiv).Class("Center");
            builder.Create("h3", div).InnerText("Заявление");
            return div;
        }
        HtmlTag Members(TagBuilder builder)
        {
            HtmlTag CurDiv = Settings.CurrentPageDiv;
            var tab = builder.Create("table", CurDiv);
            var tr = builder.Create("tr", tab);
            builder.Create("td", tr).InnerText("Сообщаю, что я не имею возможности представить сведения о доходах, об имуществе и обязательствах имущественного характера своих:");
            tr = builder.Create("tr", tab);
            builder.Create("td", tr).InnerText(GetMembersHTML().ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", tab);
            builder.Create("td", tr).InnerText("(Ф.И.О. супруги, супруга и (или) несовершеннолетних детей)").Class("Hint");
            m_PrintData.Persons = failData.Persons;

            return tab;
        }
        /// <summary>
        /// The reason text is split for the page width minus the 100 px label. The first piece goes
        /// beside "в связи с тем, что" and the rest is joined into a full-width row under it. With
        /// a page 700 px wide, 600 px is allowed for the first piece.
        /// </summary>
        HtmlTag Reasons(TagBuilder builder)
        {
            double dzagolovok = 100;
            string[] reasonsList = Trimmer.Trim(failData.GetReason(), (Settings.PageWidth - dzagolovok));

            HtmlTag tab = builder.Create("table", Settings.CurrentPageDiv);
            HtmlTag tr = builder.Create("tr", tab);
            HtmlTag newTd = builder.Create("td", tr);


            HtmlTag newTab = builder.Create("table", newTd);
            HtmlTag newTr = builder.Create("tr", newTab);
            builder.Create("td", newTr).InnerText("в связи с тем, что")
                            .Attribute("align", "right").Style("width", string.Format("{0}px", dzagolovok)).Style("padding", "0px");
            builder.Create("td", newTr).InnerText(reasonsList[0].ToHTML()).Class("BorderBottom");
            newTr = builder.Create("tr", newTab);

            builder.Create("td", newTr).InnerText("&nbsp;").Style("width", string.Format("{0}px", dzagolovok));
            builder.Create("td", newTr).
                            Class("Hint").InnerText("(указываются все причины и обстоятельства, необходимые для того, чтобы Комиссия");

            tr = builder.Create("tr", tab);
            builder.Create("td", tr).InnerText(string.Join(" ", reasonsList.Skip(1)).ToHTML()).Class("BorderBottom");

            tr = builder.Create("tr", tab);

            builder.Create("td", tr).
                Class("Hint")
                           .InnerText("могла сделать вывод о том, что непредставление сведений носит объективный характер)");

            m_PrintData.Reason = failData.Reason;
            return tab;
        }
        HtmlTag AdditionalMaterials(TagBuilder builder)
        {
            HtmlTag tab = builder.Create("table", Settings.CurrentPageDiv);
            HtmlTag tr = builder.Create("tr", tab);

            builder.Create("td", tr).Attribute("colspan", "2").InnerText("К заявлению прилагаю следующие дополнительные материалы (в случае наличия):");
            // Lists the materials only when the first entry has a non-blank Document; otherwise
            // one empty underlined line is printed. Later entries are not checked, so a blank
            // first entry hides the whole list.
            if (failData.AdditionalMaterialsList.Count > 0 && !string.IsNullOrWhiteSpace(failData.AdditionalMaterialsList[0].Document))
            {
                for (int i = 0; i < failData.AdditionalMaterialsList.Count; i++)
                {
                    string materialLine = string.Format("{0}. {1}", failData.AdditionalMaterialsList[i].Num, failData.AdditionalMaterialsList[i].Document);
                    // Only the last material line gets the bottom border, so the underline closes
                    // the list once.
                    if (i == failData.AdditionalMaterialsList.Count - 1)
                    {
                        tr = builder.Create("tr", tab);
                        builder.Create("td", tr).Attribute("colspan", "2").InnerText(materialLine.ToHTML()).Class("BorderBottom");
                    }
                    else
                    {
                        tr = builder.Create("tr", tab);
                        builder.Create("td", tr).Attribute("colspan", "2").InnerText(materialLine.ToHTML());

                    }

                }
            }
            else
            {
                tr = builder.Create("tr", tab);
                builder.Create("td", tr).InnerText(string.Empty.ToHTML()).Class("BorderBottom");
            }



            tr = builder.Create("tr", tab);

            builder.Create("td", tr).Class("Hint").InnerText("(указываются дополнительные материалы)");
            m_PrintData.AdditionalMaterialsList = failData.AdditionalMaterialsList;
            return tab;
        }


        /// <summary>
        /// Line breaks in the measures text are replaced by spaces and null becomes empty, then the
        /// text is split for the page width minus the 330 px label. The first piece sits beside the
        /// label and the rest fills a second full-width row.
        /// </summary>
        HtmlTag ActionsWith(TagBuilder builder)
        {
            double trWidth = 330;
            string[] actionsList =
                Trimmer.Trim(failData.SpecifiedInformation != null ? 
                             failData.SpecifiedInformation.Replace("\n", " ").Replace("\r", " ")
                             :string.Empty, 
                             Settings.PageWidth - trWidth);

            HtmlTag tab = builder.Create("table", Settings.CurrentPageDiv).
                                    Attribute("width", "100%").
                                    Attribute("border", "0").
                                    Attribute("bordercolor", "#fffff").
                                    Attribute("cellpadding", "0px").
                                    Attribute("cellspacing", "0px");
            HtmlTag tr = builder.Create("tr", tab);

            HtmlTag newTd = builder.Create("td", tr).Style("padding", "0px");
            HtmlTag newTab = builder.Create("table", newTd).
                                  Attribute("width", "100%").
                                  Attribute("border", "0").
                                  Attribute("bordercolor", "#fffff").
                                  Attribute("cellpadding", "0px").
                                  Attribute("cellspacing", "0px"); ;
            HtmlTag newTr = builder.Create("tr", newTab);

            builder.Create("td", newTr).Attribute("width", string.Format("{0}px", trWidth)).
                                Style("padding", "0px").
                                Attribute("align", "left").
                                InnerText("Меры, принятые по представлению указанных сведений:");

            builder.Create("td", newTr).InnerText(actionsList[0].ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", tab);

            builder.Create("td", tr).
                    InnerText(string.Join(" ", actionsList.Skip(1)).ToHTML()).Class("BorderBottom");
            m_PrintData.SpecifiedInformation = failData.SpecifiedInformation;

            return tab;
        }

        /// <summary>
        /// The date cell uses the ru-RU culture with the pattern "dd MMMM yyyy г.", so the month is
        /// spelled out in Russian whatever the machine's culture. The bordered 400 by 60 px cell is
        /// left empty for a handwritten signature.
        /// </summary>
        HtmlTag Signature(TagBuilder builder)
        {
            HtmlTag tab = builder.Create("table", Settings.CurrentPageDiv).Style("margin-top", "25px");
            HtmlTag tr = builder.Create("tr", tab);


            builder.Create("td", tr).Class("Center").Class("BorderBottom")
                .Style("width", "175px").InnerText(DateTime.Now.ToString("dd MMMM yyyy г.", new System.Globalization.CultureInfo("ru-ru")));

            builder.Create("td", tr);

            builder.Create("td", tr).Style("width", "400px").Style("height", "60px").Class("BorderBottom").Class("BorderTop").Class("BorderLeft").Class("BorderRight");
            tr = builder.Create("tr", tab);

            builder.Create("td", tr).Class("Hint").InnerText("(Дата)");
            builder.Create("td", tr);
            builder.Create("td", tr).Class("Hint").InnerText("(подпись, фамилия и инициалы)");

            return tab;
        }


        /// <summary>
        /// Joins every person into one line: whose_data, surname, name and patronymic, with the
        /// separators passed to AppendWith.
        /// </summary>
        string GetMembersHTML()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PersonInfoData member in failData.Persons)
            {
                sb.AppendWith(member.whose_data, ", ").AppendWith(member.surname, " ").AppendWith(member.name, " ").AppendWith(member.patronymic, " ");
            }
            return sb.ToString();
        }


        #endregion
        #region IPrint Members



        public string GetHeader(Print print2)
        {
            string result = string.Empty;
            result += "<!--header onFail-->\n";
            return result;
        }

        public string GetFooter(Print print2)
        {
            string result = string.Empty;
            // The footer closes the page with the print context's div markup, then appends a
            // marker comment.
            result += print2.div();
            result += "<!--footer onFail-->\n";
            return result;
        }

        /// <summary>
        /// Steps back one block by replaying from the remembered start. For example, with
        /// blockIndex 3 and prev_blockIndex 0, the target is 2, blocks 0 and 1 are rendered again
        /// to rebuild the settings and the snapshot, and both blockIndex and prev_blockIndex end at
        /// 2. ResetCounters must set prev_blockIndex back to 0 for a new pass.
        /// </summary>
        public void Back(Print print2)
        {
            int newblockIndex = blockIndex - 1;
            First(print2);
            blockIndex = prev_blockIndex;
            while (blockIndex < newblockIndex)
            {
                GetBlock(print2);
                blockIndex++;
            }
            prev_blockIndex = blockIndex;

        }

        public bool IsTable()
        {
            return false;

        }

        public void ResetCounters()
        {
            prev_blockIndex = 0;
        }

        public SectionType Section
        {
            get { return SectionType.FormFail; }
        }

        /// <summary>
        /// Returns one Model carrying this form's code, the main version, the global SelfTitleData
        /// and the snapshot gathered by the blocks. It holds only what has actually been printed so
        /// far.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print2)
        {
            return new BaseData[] {
                new Model() { 
                  Form = FormCode.FormFail,
                  Version = Const.VersionMain,
                  SelfTitleData = PersonInfo,
                  FailData = m_PrintData
                }
            };
        }
        FailData m_PrintData;
        public void ResetPrintData()
        {
            m_PrintData = new FailData();
        }


        public Note[] GetNotes()
        {
            return new Note[] { };
        }





        #endregion



        public bool IsSignature
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// The form counts as changed when its own flag or any child view model (provider, relative
        /// rows, material rows or header) reports a change. Setting the flag pushes the same value
        /// to all of them, so saving can clear everything at once.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                if (base.IsModifed)
                    return true;
                if (providerPersonInfo != null && providerPersonInfo.IsModifed)
                    return true;

                if (relativePersonInfoCollection != null && relativePersonInfoCollection.Any(o => o.IsModifed))
                    return true;
                if (additionalMaterialsCollection != null && additionalMaterialsCollection.Any(o => o.IsModifed))
                    return true;

                if (commonHeaderSelectOnSelfViewModel != null && commonHeaderSelectOnSelfViewModel.IsModifed)
                    return true;
                return false;

            }
            set
            {
                base.IsModifed = value;
                if (providerPersonInfo != null)
                    providerPersonInfo.IsModifed = value;
                if (relativePersonInfoCollection != null)
                    this.relativePersonInfoCollection.ForEach(o => o.IsModifed = value);
                if (additionalMaterialsCollection != null)
                    this.additionalMaterialsCollection.ForEach(o => o.IsModifed = value);

                if (commonHeaderSelectOnSelfViewModel != null)
                    commonHeaderSelectOnSelfViewModel.IsModifed = value;
            }
        }

        public int BlockIndex
        {
            get
            {
                return blockIndex;
            }
        }
    }
}
