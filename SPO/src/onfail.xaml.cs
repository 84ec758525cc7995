/*
 * A page that hosts a single-sheet statement form inside the user's file workspace, with a
 * navigation menu holding a back item and the statement's title sheet. Opening a file goes through
 * SetSourceFile, which stores the progress window before the SourceFile setter loads the model
 * into the sheet and advances that window once per page. Saving, printing and XML export all build
 * a Model from the sheet's current data. The modified flag is not kept here; SetModifed writes it
 * to the parent list page, and the menu handler reads it from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.DataClass;


namespace SPO
{
	public partial class onFail : Page, Main.IInfoWin, Main.ISave, Main.IParentPage
	{
		private Page LastPage;
		private NavMenu MainMenu;
		private ListFile ParentPage;
		onFailTitleList oST;
		private Main.GlobalData gData;
		private Controls.Progrss PWin;
		

		/// <summary>
		/// Holds every form page; the load loop, printing and CountPage all iterate over it.
		/// </summary>
		List<Page> FormList = new List<Page>();
		private string FSourceFile;
		public string SourceFile
		{
			get { return FSourceFile; }
			// PWin must already be set, as it is in SetSourceFile, because the loop calls DoStep
			// for each page.
			set
			{
				FSourceFile = value;
				Model M = Main.PersonSelectData.LoadModel(FSourceFile);
				SetModel(M);
				foreach (Page p in FormList)
				{
					Main.ILoad il = (Main.ILoad)p;
					PWin.DoStep();
				}

				// Filling the sheet from a file is not a user edit, so the flag is cleared
				// afterwards.
				SetModifed(false);
			}
		}
		private SettingsInfo SI = new SettingsInfo();

		public onFail(ListFile AParentPage)
		{
			InitializeComponent();
			ParentPage = AParentPage;
			gData = ((App)Application.Current).Global;
			gData.Page = this;
			ParentPage.ParentWin.SetHelpTitle2(Const.HelpTitleOnFail);


			oST = new onFailTitleList(gData, 0);


			MainMenu = new NavMenu();
			Const.AddToGrid(MainGrid, MainMenu.MainListView, 0, 1);
			MainMenu.Add(new NavMenuItem { title = "Личный кабинет", IsBackMenu = true });
			MainMenu.Add(new NavMenuItem { title = "Заявление о невозможности представить сведения", page = oST });
			MainMenu.OnMouseUp += new EventHandler<NavMenuItemMouseUp>(handlerMouseUp);
			MainMenu.MainListView.PreviewMouseWheel += new MouseWheelEventHandler(ListView_PreviewMouseWheel);

			FormList.Add(oST);


			LastPage = MainMenu.First();
			FrameTemplate.Navigate(LastPage);
		}

		#region ISave Members
		public RecentFileInfo SaveToFile(string APath, bool SaveAs)
		{
			RecentFileInfo o = Const.SaveToFile(new saveToFile
			{
				Path = APath,
				SourceFile = SaveAs ? null : FSourceFile,
				SourcePage = oST,
				Code = FormCode.failform,
				Page = this,
				SI = SI
			});
			// On a successful save the returned name becomes the source, so a later plain save
			// overwrites that file instead of asking again.
			if (o != null)
				FSourceFile = o.FileName;
			return o;
		}
		#endregion
		#region IHelp Members
		/// <summary>
		/// Always returns true; any exception from the print dialog is only reported in a message
		/// box.
		/// </summary>
		public bool PrintHelp()
		{
			bool Result = true;

			try
			{
				new Print.Print2(
					null,
					Guid.NewGuid(),
					FormCode.failform,
					FormList,
					null,
					GetModel()
					)
				{ Owner = ParentPage.ParentWin }.ShowDialog();
			}
			catch (Exception E)
			{
				MessageBox.Show("PrintHelp(): " + E.Message);
			}

			return Result;
		}
		#endregion
		#region IInfoWin Members
		public void CloseMethodWindows()
		{
		}
		public void SetSourceFile(string AFileName, Controls.Progrss ProgrssWin)
		{
			PWin = ProgrssWin;
			SourceFile = AFileName;
		}
		public void SetSettings(SettingsInfo ASI)
		{
			SI = ASI;
		}
		public void ShowMethodWin(int PartId)
		{
			// The statement has only its title sheet. Owned by the main window, it closes with it.
			new TitleListMethodWindow { Owner = ParentPage.ParentWin }.Show();
		}
		public void ShowInfoWin(Block e)
		{
			ParentPage.ShowInfoWin(e);
		}
		public void ShowInfoWin(string ATitle, string AText)
		{
			ParentPage.ShowInfoWin(ATitle, AText);
		}
		public void SetInfoWinCaption(string ACaption)
		{
			ParentPage.SetInfoWinCaption(ACaption);
		}
		#endregion
		#region ISave Members
		public void SetModifed(bool AValue)
		{
			ParentPage.IsModifed = AValue;
		}
		/// <summary>
		/// Always false; the real flag lives in ParentPage.IsModifed.
		/// </summary>
		public bool GetModifed()
		{
			return false;
		}
		#endregion
		#region IParentPage Members
		public void GoBack(int AIndex)
		{
		}
		public void GoNext(int AIndex)
		{
		}
		public void CalcPart5Sum()
		{
		}
		#endregion
		#region IHelp Members
		public void AppendToInfoWin(Block e)
		{
			ParentPage.AppendToInfoWin(e);
		}

		#endregion
		#region XMLFunction
		private Model GetModel()
		{
			Model M = new Model
			{
				Form = FormCode.failform,
				Version = Const.VersionMain,
				SelfTitleData = oST.PersonInfo,
				FailData = oST.Data
			};
			// The hash is computed after every field is assigned, so it covers the complete model.
			M.CalcHashModel();
			
			return M;
		}
		private void SetModel(Model m)
		{
			// Files without a version are treated as having a default VersionNumber, so
			// gData.LoadVersion is never set to null from here.
			if (m.Version == null) m.Version = new VersionNumber();
			gData.LoadVersion = m.Version;

			oST.PersonInfo = m.SelfTitleData;
			oST.Data = m.FailData;
		}

		/// <summary>
		/// ACode is ignored, and the method returns true unless the write throws.
		/// </summary>
		public bool GetXml(string AFileName, int ACode)
		{
			Model M = GetModel();
			File.WriteAllText(AFileName, M.Save());
			return true;
		}
		#endregion

		private void Presidential_Decree_Click(object sender, RoutedEventArgs e)
		{
			ParentPage.ShowUkaz();
		}

		public void handlerMouseUp(object sender, NavMenuItemMouseUp e)
		{
			bool CanSelectedMenu = true;
			NavMenuItem t = e.Item;
			// A menu item without a page is the back item; leaving with unsaved changes asks for
			// confirmation, and a refusal restores the highlight to the current page.
			if (t.page == null)
			{
				if (ParentPage.IsModifed)
				{
					MessageBoxResult mr = MessageBox.Show(
						"Если продолжить данные будут утеряны, продолжить?",
						"Справка была изменена",
						MessageBoxButton.YesNo,
						MessageBoxImage.Question
						);
					CanSelectedMenu = mr == MessageBoxResult.Yes;
				}
				if (CanSelectedMenu)
					ParentPage.ParentWin.ToBegin();
				else
					MainMenu.SelByItem(LastPage);
			}
			else
			{
				MainMenu.UnSelAll();
				CanSelectedMenu = IsGoodFill(LastPage);
				if (CanSelectedMenu)
				{
					FrameTemplate.Navigate(t.page);
					LastPage = t.page;
				}
				// This runs whether or not navigation happened, so a rejected move keeps the
				// highlight on the page still shown.
				MainMenu.SelByItem(LastPage);
			}

		}
		private void ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
		}
		private bool IsGoodFill(Page APage)
		{
			bool CanSelectedMenu = false;
			// A page that does not implement IChecks gives false, which blocks navigation away
			// from it.
			Main.IChecks ic = APage as Main.IChecks;
			if (ic != null)
			{
				CanSelectedMenu = ic.IsGoodFill();
				if (!CanSelectedMenu)
				{
					MessageBoxResult mr = MessageBox.Show(
						"В данном разделе остались незаполненные поля. Перейти в другой раздел?",
						"Вопрос",
						MessageBoxButton.YesNo,
						MessageBoxImage.Question
						);
					CanSelectedMenu = mr == MessageBoxResult.Yes;
				}
			}
			return CanSelectedMenu;
		}


		#region Indexing
		public void SetHelpFor(HelpAvailableData HAD) { }
		#endregion

		#region IParentPage Members
		public Object PageInfo()
		{
			return oST;
		}
		public int CountPage()
		{
			return FormList.Count();
		}
		#endregion
		#region IParentPage Members
		public Main.printTitleData GetPrintTitleData() { return null; }
		#endregion
		public List<Page> GetListPage()
		{
			return FormList;
		}
	}
}
