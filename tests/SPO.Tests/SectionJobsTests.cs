extern alias app;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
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
                if (Directory.Exists(Path.Combine(d.FullName, "SPO", "src")))
                    return Path.Combine(d.FullName, "SPO", "src");
            throw new DirectoryNotFoundException("SPO/src");
        }

        /// <summary>
        /// WPF resolves App.xaml's StartupUri against App.xaml's own place only when App.xaml is
        /// compiled to BAML, else against the application root, and loads that window's BAML
        /// from SPO.g.resources.
        /// </summary>
        [Fact]
        public void StartupUriNamesTheCompiledMainWindow()
        {
            var keys = new List<string>();
            using (var r = new ResourceReader(typeof(app::SPO.Const).Assembly.GetManifestResourceStream("SPO.g.resources")))
                foreach (DictionaryEntry e in r)
                    keys.Add((string)e.Key);
            var start = XDocument.Load(Path.Combine(Src(), "App.xaml")).Root.Attribute("StartupUri").Value;
            var root = new Uri(keys.Contains("src/app.baml") ? "http://app/src/App.xaml" : "http://app/");

            Assert.Contains(Path.ChangeExtension(new Uri(root, start).AbsolutePath.TrimStart('/').ToLowerInvariant(), ".baml"), keys);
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
