using System.Resources;

namespace RALVOTRO.ControlLibraryGreen.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("RALVOTRO.ControlLibraryGreen.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Text shown when a search finds nothing.
        /// </summary>
        internal static string NotFindResultSearch
        {
            get { return resourceManager.GetString("NotFindResultSearch"); }
        }
    }
}
