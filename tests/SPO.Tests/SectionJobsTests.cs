using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SPO.Tests
{
    /// <summary>
    /// The program's XAML was once cut down to its named elements, which dropped its event
    /// attributes. The pages and windows cannot be built under Mono, so their sources are read.
    /// </summary>
    public class SectionJobsTests
    {
        static readonly Regex Handler = new Regex(
            @"^\s*(?:private\s+)?void\s+(\w+)\s*\(\s*object\s+\w+\s*,\s*[\w.]*EventArgs\s+\w+\s*\)", RegexOptions.Multiline);

        static string Src()
        {
            for (var d = new DirectoryInfo(Path.GetDirectoryName(typeof(SectionJobsTests).Assembly.Location)); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "007_SPO", "src")))
                    return Path.Combine(d.FullName, "007_SPO", "src");
            throw new DirectoryNotFoundException("007_SPO/src");
        }

        /// <summary>
        /// Back/Next, the recommendations and Add of the section pages; Edit/Delete of their items;
        /// Save/Cancel and the field checks of the item windows. A private handler can be hooked
        /// only by its own XAML or code. The pages also hook their item windows' hint buttons to
        /// their own hint handlers, so each hint button of a page needs its own Click.
        /// </summary>
        [Theory]
        [InlineData("Vehicles RealEstate InformationOnTheCosts IS52 InformationSecurities_5_1 IBAOCI IATPO61 IATPO62 onSelfIncome")]
        [InlineData("CarItem IOEItem IBAOCIItem OtherIncomeRow OIRStatic RealEstateItem IS51Item is52item IATPO61Item IATPO62Item SourceOfFundItem AdditionalMaterials PersonInfo")]
        [InlineData("CarWindow IS51Window RealEstateWindow IOEWindow IBAOCIWindow is52window IATPO61Window iatpo62window OIRWindow OIRWindowStatic SourceOfFunds Terms")]
        public void EachPrivateHandlerIsHookedInItsXamlOrCode(string names)
        {
            var src = Src();
            foreach (var name in names.Split(' '))
            {
                var xaml = File.ReadAllText(Path.Combine(src, name + ".xaml"));
                var cs = Path.Combine(src, name + ".xaml.cs");
                var code = File.ReadAllText(File.Exists(cs) ? cs : Path.Combine(src, name + ".cs"));
                foreach (Match m in Handler.Matches(code))
                {
                    var h = m.Groups[1].Value;
                    Assert.True(xaml.Contains("\"" + h + "\"") || Regex.IsMatch(code, @"\b" + h + @"\b(?!\s*\()"),
                        name + "." + h + " is hooked nowhere");
                }
                if (xaml.StartsWith("<Page"))
                    foreach (Match b in Regex.Matches(xaml, @"<\w+:Button(?:Info|Question)\b[^>]*>"))
                        Assert.True(b.Value.Contains(" Click="), name + ": " + b.Value + " has no Click");
            }
        }
    }
}
