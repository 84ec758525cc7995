using System.Resources;

namespace SPO.Properties
{
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("SPO.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Hint of the state-on date field when the date is not the first day of the last month.
        /// </summary>
        internal static string ToolTipErrorMessageStateOnDate
        {
            get { return resourceManager.GetString("ToolTipErrorMessageStateOnDate"); }
        }

        /// <summary>
        /// Message when a currency rate is zero or less.
        /// </summary>
        internal static string MessageErrorRateMoreZero
        {
            get { return resourceManager.GetString("MessageErrorRateMoreZero"); }
        }
    }
}
