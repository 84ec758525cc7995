/*
 * A WPF control that edits where a person works. It covers whether they work, an occupation when
 * they don't, a public-service organization, subdivision, position type and position, a sought
 * position, and a free-text job. Grid sections are shown or collapsed from IsHaveWork, IsOnMember,
 * IsRelative and the seek-office checkbox. Directory entries that are picked, typed or loaded are
 * cached in m_foiv, m_post1/2 and m_typePost1/2. The Data getter writes a code when an entry is
 * cached and the free text otherwise, and the setter reverses this with IsLoading raised. Call
 * Init first: every picker handler returns early while ParentPage is null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPO.DataClass;
using SPO.DataSets;
using SPO.Main;

namespace SPO.TitleList
{
    public partial class PlaceWork : UserControl
    {
        /// <summary>
        /// FIsLoading starts true, so the ShowHideSeekOffice(false) call here only collapses
        /// GridSeekOffice; it neither sets IsChanged nor raises OnChangedSeekOffice.
        /// </summary>
        public PlaceWork()
        {
            InitializeComponent();
            IsHaveWork.OnChanged += OnChangedHaveWork;
            ShowHideSeekOffice(false);
        }

        /// <summary>
        /// Raised from OnChangedHaveWork with the new IsHaveWork value, before the sections are
        /// laid out again.
        /// </summary>
        public EventHandler<IsHaveWorkEventArgs> OnSelectedPlaceWorkIsHaveWork;

        private bool m_IsOnMember;

        /// <summary>
        /// The setter re-runs ShowHideAvailable with the current IsHaveWork, so the public-service
        /// row follows the new membership at once; outside loading this also sets IsChanged.
        /// </summary>
        public bool IsOnMember
        {
            get
            {
                return m_IsOnMember;
            }
            set
            {
                m_IsOnMember = value;
                ShowHideAvailable(IsHaveWork.Value);
            }
        }

        private Sprs FDataSetSprs;
        private IParentPage ParentPage;
        /// <summary>
        /// When one of these cached entries is non-null, the Data getter writes its ID as the code
        /// and leaves the matching free-text field null.
        /// </summary>
        private Position m_post1;
        private Position m_post2;
        private Foiv m_foiv; 

        /// <summary>
        /// ParentPage stays null until this runs, and every picker handler returns early while it
        /// is null.
        /// </summary>
        public void Init(Sprs ADataSetSprs, IParentPage AParentPage)
        {
            FDataSetSprs = ADataSetSprs;
            ParentPage = AParentPage;
            InitSprs();
        }

        public void InitSprs()
        {
            // Both position-type combos are bound to the same directory list.
            TypeOfPositions1.ItemsSource = Dirs.Instance.TypeOfPositions;
            TypeOfPositions2.ItemsSource = Dirs.Instance.TypeOfPositions;
        }

        private void OnChangedHaveWork(object sender, RoutedEventArgs e)
        {
            // Public service implies working, so turning IsHaveWork off also unchecks
            // IsPublicService.
            if (IsPublicService.IsChecked.Value == true && IsHaveWork.Value == false)
            {
                IsPublicService.IsChecked = false;
            }

            if (OnSelectedPlaceWorkIsHaveWork != null)
            {
                OnSelectedPlaceWorkIsHaveWork(sender, new IsHaveWorkEventArgs { IsHaveWork = IsHaveWork.Value });
            }
            ShowHideAvailable(IsHaveWork.Value);
            // The two ShowHidePublicService calls here use different conditions, IsOnMember (in
            // ShowHideAvailable) and then IsRelative; the later call decides the final row state.
            ShowHidePublicService(IsHaveWork.Value && IsRelative);
        }

        /// <summary>
        /// Starts true, so the layout helpers don't count as user changes until a Data assignment
        /// or an explicit IsLoading = false ends loading.
        /// </summary>
        private bool FIsLoading = true;
        public bool IsLoading
        {
            set
            {
                FIsLoading = value;
                // IsGoodFill's result is discarded here; the call only refreshes the cached
                // FIsGoodFill, and only when IsChanged is already true.
                if (!FIsLoading)
                {
                    IsGoodFill();
                }
            }
            get
            {
                return FIsLoading;
            }
        }

        /// <summary>
        /// The default of 35 is only stored; column1 is not resized until this setter runs.
        /// </summary>
        private double FoffsetLeft = 35;
        public double offsetLeft
        {
            set
            {
                FoffsetLeft = value;
                column1.Width = new GridLength(FoffsetLeft, GridUnitType.Pixel);
            }
            get
            {
                return FoffsetLeft;
            }
        }

        private double FFirstColumnWidth = 260;
        public double FirstColumnWidth
        {
            // One width is applied to columns 2 through 6; for example, 300 gives five 300-pixel
            // columns.
            set
            {
                FFirstColumnWidth = value;
                this.column2.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
                this.column3.Width = this.column2.Width;
                this.column4.Width = this.column2.Width;
                this.column5.Width = this.column2.Width;
                this.column6.Width = this.column2.Width;
            }
            get
            {
                return FFirstColumnWidth;
            }
        }

        private bool FIsChanged;

        public EventHandler<RoutedEventArgs> OnChanged;                

        public bool IsChanged
        {
            // Setting true re-validates and raises OnChanged every time, even if the flag was
            // already true; setting false only clears the flag and raises nothing.
            set
            {
                FIsChanged = value;
                if (FIsChanged)
                {
                    IsGoodFill();
                    if (OnChanged != null)
                    {
                        OnChanged(this, new RoutedEventArgs());
                    }
                }
            }
            get
            {
                return FIsChanged;
            }
        }

        private void CB_SeekOffice_Checked(object sender, RoutedEventArgs e)
        {
            ShowHideSeekOffice(true);
        }

        private void CB_SeekOffice_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowHideSeekOffice(false);
        }

        public EventHandler<SeekOfficeEventArgs> OnChangedSeekOffice;

        /// <summary>
        /// Outside loading, both checkbox directions mark the control changed and report the new
        /// state. The grid is shown only when the flag is true and IsOnMember is false. Height NaN
        /// lets it size automatically; Collapsed plus 0 removes it.
        /// </summary>
        private void ShowHideSeekOffice(bool flag)
        {
            if (!IsLoading)
            {
                IsChanged = true;
            }
            if (!IsLoading && (OnChangedSeekOffice != null))
            {
                OnChangedSeekOffice(this, new SeekOfficeEventArgs { IsSeekOffice = flag });
            }
            if (flag == true && IsOnMember == false)
            {
                this.GridSeekOffice.Visibility = Visibility.Visible;
                this.GridSeekOffice.Height = double.NaN;
            }
            else
            {
                this.GridSeekOffice.Visibility = Visibility.Collapsed;
                this.GridSeekOffice.Height = 0;
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Returns -1 when the selection is not an Item2Prop, for example when nothing is selected;
        /// -1 matches no Position.Part unless a Part is -1.
        /// </summary>
        private int GetTypePositionID(object selectedItem)
        {
            var result = -1;
            Item2Prop item = selectedItem as Item2Prop;
            if (item != null)
            {
                result = item.Key;
            }
            return result;
        }

        /// <summary>
        /// Shared by both type combos. The position picker is enabled only if some Position in
        /// PositionCollection has Part equal to the chosen key. The old position is cleared because
        /// it may belong to the previous type. m_typePost is stored even when it is -1, and Data
        /// then writes "-1" as the code in place of the combo text.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SPO.Controls.comboBox cb = sender as SPO.Controls.comboBox;
            if (cb != null)
            {
                int part = GetTypePositionID(cb.SelectedItem);
                bool flag = PositionCollection.Instance.Items.Any(p => p.Part == part);

                if (sender == TypeOfPositions1)
                {
                    IS_Position1.CanSelect = flag;
                    IS_Position1.ClearSelected();
                    m_typePost1 = part;
                }
                else if (sender == TypeOfPositions2)
                {
                    IS_Position2.CanSelect = flag;
                    IS_Position2.ClearSelected();
                    m_typePost2 = part;
                }
                IsChanged = true;
            }
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Relatives see GridPublicService, driven by the flag, with Grid_PlaceOfWork hidden;
        /// non-relatives get the reverse. Occupation shows only when not working. Example: working,
        /// not relative, member gives place of work shown, GridPublicService hidden,
        /// RowPublicService auto and Grid_Occupation collapsed.
        /// </summary>
        private void ShowHideAvailable(bool flag)
        {
            if (!IsLoading)
            {
                IsChanged = true;
            }
            if (IsRelative)
            {
                ShowHideNoPublicService(flag);
                ShowHidePlaceOfWork(false);
            }
            else
            {
                ShowHideNoPublicService(false);
                ShowHidePlaceOfWork(flag);
            }
            ShowHidePublicService(IsHaveWork.Value == true && IsOnMember == true);
            ShowHideOccupation(!flag);
        }

        /// <summary>
        /// Null means no type key has been selected or loaded; a combo selection that is not an
        /// Item2Prop stores -1 here, not null.
        /// </summary>
        private int? m_typePost1 = null;
        private int? m_typePost2 = null;

        private void ShowHidePlaceOfWork(bool flag)
        {
            if (flag == true)
            {
                Grid_PlaceOfWork.Visibility = Visibility.Visible;
                Grid_PlaceOfWork.Height = double.NaN;
            }
            else
            {
                Grid_PlaceOfWork.Visibility = Visibility.Collapsed;
                Grid_PlaceOfWork.Height = 0;
            }
        }

        private void ShowHideOccupation(bool flag)
        {
            if (flag == true)
            {
                Grid_Occupation.Visibility = Visibility.Visible;
                Grid_Occupation.Height = double.NaN;
            }
            else
            {
                Grid_Occupation.Visibility = Visibility.Collapsed;
                Grid_Occupation.Height = 0;
            }
        }

        /// <summary>
        /// An indeterminate (null) checkbox counts as not seeking.
        /// </summary>
        private bool IsSeekOffice
        {
            get
            {
                if (CB_SeekOffice.IsChecked != null)
                {
                    return CB_SeekOffice.IsChecked == true ? true : false;
                }
                return false;
            }
        }

        private bool FIsGoodFill = true;

        /// <summary>
        /// While loading, returns the cached result without validating. Otherwise Data.Validate
        /// always runs, but its result is kept only when IsChanged is true. A control never marked
        /// changed therefore keeps reporting the initial true.
        /// </summary>
        public bool IsGoodFill()
        {

            if (IsLoading == true)
            {
                return FIsGoodFill;
            }
            bool flag = Data.Validate();
            if (IsChanged == false)
            {
                return FIsGoodFill;
            }
            else
            {
                FIsGoodFill = flag;
                return flag;
            }
        }

        #region getter

        /// <summary>
        /// Shown by PlaceOfWork_Info_Click: Info_1 when IsHaveWork is on, Info_2 otherwise.
        /// </summary>
        private string Info_1 = "Необходимо указать место работы (службы) на дату заполнения справки.";
        private string Info_2 = "Пример: Безработный";

        #endregion

        /// <summary>
        /// The stored type key takes precedence. The combo's SelectedIndex, a list position that is
        /// -1 when nothing is selected, is used only when no key is stored. A null pick keeps the
        /// previous m_post1 and its text.
        /// </summary>
        private void IS_Position1_OnSelect(object sender, RoutedEventArgs e)
        {
            if (ParentPage == null)
            {
                return;
            }

            int typePost = TypeOfPositions1.SelectedIndex;
            if (m_typePost1 != null)
            {
                typePost = (int)m_typePost1;
            }
            Position p = FuncPosition.SelectPosition(typePost);
            if (p != null)
            {
                m_post1 = p;
                Set_Position(IS_Position1, m_post1);
            }
        }

        /// <summary>
        /// Emptying the input drops the cached position, so Data writes the typed text in place of
        /// a stale code.
        /// </summary>
        private void IS_Position1_OnChange(object sender, RoutedEventArgs e)
        {
            if (IS_Position1.IsNull)
            {
                m_post1 = null;
            }
            IsChanged = true;
        }

        private void IS_Position2_OnSelect(object sender, RoutedEventArgs e)
        {
            if (ParentPage == null)
            {
                return;
            }

            int typePost = TypeOfPositions2.SelectedIndex;
            if (m_typePost2 != null)
            {
                typePost = (int)m_typePost2;
            }
            Position p = FuncPosition.SelectPosition(typePost);
            if (p != null)
            {
                m_post2 = p;
                Set_Position(IS_Position2, m_post2);
            }
        }

        private void IS_Position2_OnChange(object sender, RoutedEventArgs e)
        {
            if (IS_Position2.IsNull)
            {
                m_post2 = null;
            }
            IsChanged = true;
        }

        /// <summary>
        /// A null position leaves the current text untouched.
        /// </summary>
        private void Set_Position(InputSelect IS, Position p)
        {
            if (p != null)
            {
                IS.text = p.Name;
            }
        }

        /// <summary>
        /// A null job yields default(T), which is null for the string getters used here.
        /// </summary>
        private T Get<T>(Job job, Func<Job, T> getter)
        {
            if (job != null)
            {
                return getter(job);
            }
            return default(T);
        }

        /// <summary>
        /// A non-empty code is resolved through FuncFoiv and its name wins. Example:
        /// OrganizationCode "12" calls SelectFoiv(12). The Organization text is used only when foiv
        /// is still null. A non-numeric code makes Int32.Parse throw.
        /// </summary>
        private string GetNameJob(Job job, ref Foiv foiv)
        {
            string result = null;
            if (job != null)
            {
                string s = Get(job, j => j.OrganizationCode);
                if (!string.IsNullOrEmpty(s))
                {
                    foiv = FuncFoiv.SelectFoiv(Int32.Parse(s));
                }
                result = foiv != null ? foiv.Name : Get(job, j => j.Organization);
            }
            return result;
        }

        /// <summary>
        /// Same pattern as GetNameJob, with a Guid code; a code that is not a valid Guid makes
        /// Guid.Parse throw.
        /// </summary>
        private string GetNamePost(Job job, ref Position position)
        {
            string result = null;
            if (job != null)
            {
                string s = Get(job, j => j.PostCode);
                if (!string.IsNullOrEmpty(s))
                {
                    position = FuncPosition.SelectPosition(Guid.Parse(s));
                }
                result = position != null ? position.Name : Get(job, j => j.Post);
            }
            return result;
        }

        /// <summary>
        /// Once a type code is present, the stored PostType text is ignored, so a key missing from
        /// Dirs.Instance.TypeOfPositions yields null.
        /// </summary>
        private string GetNameTypePost(Job job, ref int? typePostCode)
        {
            string result = null;
            if (job != null)
            {
                string s = Get(job, j => j.PostTypeCode);
                if (!string.IsNullOrEmpty(s))
                {
                    typePostCode = Int32.Parse(s);
                }
                result = typePostCode != null ? GetNameTypePost((int)typePostCode) : Get(job, j => j.PostType);
            }
            return result;
        }

        private string GetNameTypePost(int id)
        {
            string result = null;
            Item2Prop i = FuncDirs.SelectItem(Dirs.Instance.TypeOfPositions, id);
            if (i != null)
            {
                result = i.Value;
            }
            return result;
        }

        /// <summary>
        /// Builds a new object on each read. IsPublicService is true whenever IsOnMember is false,
        /// and an indeterminate checkbox also counts as true. In each text/code pair exactly one
        /// side is filled; for example, m_typePost1 = 3 gives PostType null and PostTypeCode "3".
        /// Job is plain text only.
        /// </summary>
        public PlaceWorkData Data
        {
            get
            {
                return new PlaceWorkData
                {
                    IsWorking = IsHaveWork.Value,
                    IsClaim = IsSeekOffice,
                    Occupation = occupation.Text,
                    IsPublicService = !IsOnMember || (IsPublicService.IsChecked.HasValue ? IsPublicService.IsChecked.Value : true),

                    PublicService = new Job
                    {
                        Organization = m_foiv != null ? null : IS_orgname.text,
                        OrganizationCode = m_foiv != null ? m_foiv.ID.ToString() : null,
                        Subdivision = placework.Text,
                        PostType = m_typePost1 != null ? null : TypeOfPositions1.Text,
                        PostTypeCode = m_typePost1 != null ? m_typePost1.ToString() : null,
                        Post = m_post1 != null ? null : IS_Position1.text,
                        PostCode = m_post1 != null ? m_post1.ID.ToString() : null,
                    },

                    ClaimJob = new Job
                    {
                        PostType = m_typePost2 != null ? null : TypeOfPositions2.Text,
                        PostTypeCode = m_typePost2 != null ? m_typePost2.ToString() : null,
                        Post = m_post2 != null ? null : IS_Position2.text,
                        PostCode = m_post2 != null ? m_post2.ID.ToString() : null,
                    },

                    Job = new Job
                    {
                        Organization = orgname2.Text,
                        Subdivision = departmen2.Text,
                        Post = busyjob2.Text
                    },
                };
            }
            set
            {
                // A null value is ignored, leaving the fields and IsLoading as they are.
                if (value != null)
                {
                    // Raised first so the layout helpers run by the assignments below don't set
                    // IsChanged; the IsLoading = false at the end then runs a validation pass.
                    IsLoading = true;
                    IsHaveWork.Value = value.IsWorking;
                    CB_SeekOffice.IsChecked = value.IsClaim;
                    occupation.Text = value.Occupation;
                    // Non-members keep their checkbox state, since the getter reports them as
                    // public service anyway.
                    if (IsOnMember)
                    {
                        IsPublicService.IsChecked = value.IsPublicService;
                    }

                    // Each lookup gets the field by ref and keeps its current value when the
                    // stored code is empty, so the entries of an earlier pick are cleared first.
                    m_foiv = null;
                    m_typePost1 = m_typePost2 = null;
                    m_post1 = m_post2 = null;
                    IS_orgname.text = GetNameJob(value.PublicService, ref m_foiv);
                    placework.Text = Get(value.PublicService, j => j.Subdivision);
                    TypeOfPositions1.Text = GetNameTypePost(value.PublicService, ref m_typePost1);
                    IS_Position1.text = GetNamePost(value.PublicService, ref m_post1);
                    TypeOfPositions2.Text = GetNameTypePost(value.ClaimJob, ref m_typePost2);
                    IS_Position2.text = GetNamePost(value.ClaimJob, ref m_post2);

                    orgname2.Text = Get(value.Job, j => j.Organization);
                    departmen2.Text = Get(value.Job, j => j.Subdivision);
                    busyjob2.Text = Get(value.Job, j => j.Post);
                    IsLoading = false;
                }
            }
        }

        private void PlaceOfWork_Info_Click(object sender, RoutedEventArgs e)
        {
            if (IsHaveWork.Value)
            {
                ParentPage.ShowInfoWin(string.Empty, Info_1);
                return;
            }
            ParentPage.ShowInfoWin(string.Empty, Info_2);
        }

        /// <summary>
        /// Only the row height changes here; GridSeekOffice itself is driven by ShowHideSeekOffice.
        /// The row opens only when the flag is true and IsOnMember is false.
        /// </summary>
        private void EnableDisableSeekOffice(bool flag)
        {
            if (flag == true)
            {
                if (IsOnMember == false)
                {
                    RowSeekOffice.Height = GridLength.Auto;
                }
                else
                {
                    RowSeekOffice.Height = new GridLength(0, GridUnitType.Pixel);
                }
            }
            else
            {
                RowSeekOffice.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        private bool FEnableSeekOffice;

        /// <summary>
        /// Applied immediately; a later change of IsOnMember does not re-run it.
        /// </summary>
        public bool EnableSeekOffice
        {
            set
            {
                FEnableSeekOffice = value;
                EnableDisableSeekOffice(FEnableSeekOffice);
            }
            get
            {
                return FEnableSeekOffice;
            }
        }

        private void Set_Foiv(InputSelect IS, Foiv f)
        {
            if (f != null)
            {
                IS.text = f.Name;
            }
        }

        /// <summary>
        /// Unlike the position pickers, a null result is stored too, clearing the cached
        /// organization while the typed text remains.
        /// </summary>
        private void IS_orgname_OnSelect(object sender, RoutedEventArgs e)
        {
            if (ParentPage == null)
            {
                return;
            }

            m_foiv = FuncFoiv.SelectFoiv();
            Set_Foiv(IS_orgname, m_foiv);
        }

        private void IS_orgname_OnChange(object sender, RoutedEventArgs e)
        {
            if (IS_orgname.IsNull)
            {
                m_foiv = null;
            }
            IsChanged = true;
        }

        private bool FIsRelative;

        /// <summary>
        /// Setting it lays out the sections again at once through ShowHideRelative.
        /// </summary>
        public bool IsRelative
        {
            set
            {
                FIsRelative = value;
                ShowHideRelative(FIsRelative);
            }
            get
            {
                return FIsRelative;
            }
        }

        /// <summary>
        /// Not relative shows Grid_PlaceOfWork and hides GridPublicService, whatever IsHaveWork is.
        /// Relative reverses both and also collapses the seek-office grid and row, which outside
        /// loading raises OnChangedSeekOffice with false.
        /// </summary>
        private void ShowHideRelative(bool flag)
        {
            if (flag == false)
            {
                ShowHideNoPublicService(flag);
                ShowHidePlaceOfWork(!flag);
            }
            else
            {
                ShowHideNoPublicService(flag);
                ShowHidePlaceOfWork(!flag);
                ShowHideSeekOffice(!flag);
                EnableDisableSeekOffice(!flag);
            }
            ShowHidePublicService(IsHaveWork.Value == true && IsOnMember == true);
        }

        /// <summary>
        /// Row height and checkbox visibility change together; Hidden keeps the checkbox's layout
        /// slot, but the row is zero height anyway.
        /// </summary>
        private void ShowHidePublicService(bool flag)
        {
            if (flag)
            {
                RowPublicService.Height = GridLength.Auto;
            }
            else
            {
                RowPublicService.Height = new GridLength(0, GridUnitType.Pixel);
            }
            IsPublicService.Visibility = flag == true ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Drives GridPublicService; NaN height lets the grid size automatically.
        /// </summary>
        private void ShowHideNoPublicService(bool flag)
        {
            if (flag == true)
            {
                this.GridPublicService.Visibility = Visibility.Visible;
                this.GridPublicService.Height = double.NaN;
            }
            else
            {
                this.GridPublicService.Visibility = Visibility.Collapsed;
                this.GridPublicService.Height = 0;
            }
        }

        /// <summary>
        /// For a working member, ShowHideRelative(true) collapses GridSeekOffice and zeroes
        /// RowSeekOffice. EnableDisableSeekOffice(true) reopens the row only for non-members, and
        /// GridSeekOffice stays collapsed until the seek checkbox toggles. IsHaveWork is forced on,
        /// and the final ShowHideAvailable decides the other sections.
        /// </summary>
        private void IsPublicService_Checked(object sender, RoutedEventArgs e)
        {
            IsRelative = false;
            ShowHideRelative(IsHaveWork.Value == true && IsOnMember == true);
            ShowHidePublicService(IsHaveWork.Value == true && IsOnMember == true);
            EnableDisableSeekOffice(true);
            IsHaveWork.Value = true;
            ShowHideAvailable(IsHaveWork.Value);
        }

        /// <summary>
        /// Setting IsRelative collapses the seek-office parts through ShowHideRelative;
        /// ShowHideAvailable then shows GridPublicService according to IsHaveWork.
        /// </summary>
        private void IsPublicService_Unchecked(object sender, RoutedEventArgs e)
        {
            IsRelative = true;
            ShowHideAvailable(IsHaveWork.Value);
        }

        private void IsPublicService_Checked_1(object sender, RoutedEventArgs e)
        {
            
        }

        // Подбор организации
        private void IS_orgname_OnTextBoxChanged(object sender, TextChangedEventArgs e)
        {
            // Each edit re-resolves the organization by name, and the result replaces the cache; a
            // null result makes Data write the typed text.
            m_foiv = FuncFoiv.SelectFoiv(IS_orgname.text);
            IsChanged = true;
        }

        // Подбор должности
        private void IS_Position1_OnTextBoxChanged(object sender, TextChangedEventArgs e)
        {
            // Like the organization box, each edit replaces the cached position with the lookup
            // result, so Data writes the code only while the text resolves.
            m_post1 = FuncPosition.SelectPosition(IS_Position1.text);
            IsChanged = true;
        }

        private void IS_Position2_OnTextBoxChanged(object sender, TextChangedEventArgs e)
        {
            // Same re-resolution for the sought position, feeding ClaimJob's Post/PostCode pair in
            // Data.
            m_post2 = FuncPosition.SelectPosition(IS_Position2.text);
            IsChanged = true;
        }
    }
}
