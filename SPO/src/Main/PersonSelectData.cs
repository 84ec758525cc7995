using Microsoft.Win32;
using SPO.DataClass;
using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;
namespace SPO.Main
{
	/// <summary>
	///  Класс предоставляет инструментарий для выбора файла из которого необходимо считать данные для возобновления формирования данных на данную персону
	/// </summary>
	public class PersonSelectData
	{
		public event EventHandler<PersonSelectDataEventArgs> OnSelect;

		/// <summary>
		/// Reads a declaration file. A file of an older version (its V below Const.VersionMain, the
		/// test the sections make with Const.VersionFile; no V is the model's default version) goes
		/// through the upgrade steps of RALVOTRO.Transform before Model.Load.
		/// </summary>
		public static Model LoadModel(string path)
		{
			string xml = File.ReadAllText(path);
			XElement v = XElement.Parse(xml).Element("V");
			VersionNumber version = v == null ? new VersionNumber() : new VersionNumber((int)v.Attribute("N"), (int)v.Attribute("I"), (int)v.Attribute("B"), (int)v.Attribute("R"));
			if (version < Const.VersionMain)
				xml = RALVOTRO.Transform.ModelVersionTransformer.Transform(xml);
			return (Model)new Model().Load(xml);
		}

		// Диалог для выбора файла из которго нужно загрузить данные для дальнейшего формирования хранилища
		public void Select()
		{
			// Only .xml files are offered; a file that is not a recognised model, or that fails to
			// read, raises the error message below instead of the event.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.DefaultExt = ".xml";
			ofd.Filter = "Xml Files (.xml)|*.xml";

			if (ofd.ShowDialog() == true)
			{
				string path = ofd.FileName;
				try
				{
					Model model = LoadModel(path);
					// The flag is raised only by the supported form codes, so OnSelect never fires
					// for an unsupported form; any other form just informs the user.
					bool event_has_invoked = false; // Если не будет вызвано событие, значит выбранный файл не является подходящим для данного хранилища
					if (IsPersonForm(model.Form)) event_has_invoked = true;
					else MessageBox.Show("Unknow form code!", "Информация", MessageBoxButton.OK, MessageBoxImage.Information);

					if (event_has_invoked && OnSelect != null)
						OnSelect(this, new PersonSelectDataEventArgs() { Model = model });
				}
				catch 
				{
					MessageBox.Show("Не удалось считать данные из файла: " + path, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// The forms whose title sheet (SelfTitleData) is the filer's full sheet, which a title sheet
		/// takes: own, spouse and child declarations. A statement of inability
		/// keeps there only the name and passport.
		/// </summary>
		public static bool IsPersonForm(FormCode form)
		{
			return form == FormCode.onSelf || form == FormCode.onFamilyMember || form == FormCode.onImperfectChild;
		}
	}
}
