using System.Resources;

namespace SPO.ContolLibrary.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("SPO.ContolLibrary.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Text of the grey item shown when a search finds nothing.
        /// </summary>
        internal static string TextComboBoxNoFindItem
        {
            get { return resourceManager.GetString("TextComboBoxNoFindItem"); }
        }
    }
}
