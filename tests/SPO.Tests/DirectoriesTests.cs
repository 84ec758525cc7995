/*
 * Loads the reference data the program reads at start, from the copy of the Files folder placed
 * beside the entry assembly, and checks that the lookup helpers find entries known to be in it.
 * The first test fills the Sprs data set, the Dirs, PositionCollection and FoivCollection
 * singletons and a CountriesCollection read with XmlSerializer, then queries the FuncDirs,
 * FuncFoiv and FuncPosition lookups. The second test loads the FIAS folder into FIASCollection,
 * checks a parent and child lookup, and checks how a missing file is reported.
 */
extern alias app;

using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using app::SPO.DataSets;
using app::SPO;
using app::SPO.Main;
using SPO.DataClass;
using Xunit;

namespace SPO.Tests
{
    /// <summary>
    /// The directories the program loads at start, from the files it ships beside the exe.
    /// </summary>
    public class DirectoriesTests : RuCultureTests
    {
        /// <summary>
        /// Ensure copies the test output's Files folder next to the test host when the two differ,
        /// so the returned path is where the program itself would look.
        /// </summary>
        readonly string files = EntryAssemblyFiles.Ensure("Files");

        [Fact]
        public void DirectoriesLoadFromShippedFilesAndPickersFindEntries()
        {
            // As MainWindow.Window_Loaded loads them.
            var sprs = new Sprs();
            sprs.ReadXml(Path.Combine(files, "Sprs.xml"));
            // Dirs is loaded from the same Sprs.xml as the data set above, and the lookups below
            // read Dirs.Instance, not sprs.
            Dirs.Instance.Load(Path.Combine(files, "Sprs.xml"));
            // The lists are kept so that later lines can compare lookup results with entries read
            // straight from the file; posts[1] needs at least two positions.
            var posts = PositionCollection.Instance.GetItems(Path.Combine(files, "Post.xml")).ToList();
            var foivs = FoivCollection.Instance.GetItems(Path.Combine(files, "okogu.xml")).ToList();
            CountriesCollection countries;
            using (var stream = File.OpenRead(Path.Combine(files, "Countries.xml")))
                countries = (CountriesCollection)new XmlSerializer(typeof(CountriesCollection)).Deserialize(stream);

            Assert.Equal("Рубль", sprs.Currencies.Rows[0]["value"]);
            Assert.Equal(3, sprs.TypeOfProperty.Rows.OfType<Sprs.TypeOfPropertyRow>().Count());
            Assert.Contains("Договор участия в долевом строительстве", sprs.TOD2.Select(r => r["Value"].ToString()));
            Assert.Equal("Россия", countries.DefaultCountry);
            Assert.True(countries.Count() > 1);

            var typeOfPosition = Dirs.Instance.TypeOfPositions.First();
            // The lookup by the first entry's own key must give back that entry's value, so the
            // check holds whatever entry comes first in the file.
            Assert.Equal(typeOfPosition.Value, FuncDirs.SelectItem(Dirs.Instance.TypeOfPositions, typeOfPosition.Key).Value);
            Assert.All(FuncDirs.SelectItems(Dirs.Instance.FIO_names, "female"), n => Assert.Equal("female", n.Gender));
            Assert.Equal(1321500, FuncFoiv.SelectFoiv("Федеральная налоговая служба").ID);
            Assert.Equal(foivs.Single(f => f.ID == 1311000).Name, FuncFoiv.SelectFoiv(1311000).Name);
            Assert.Equal("Директор департамента", FuncPosition.GetPostFromList("11-1-1-001").Name);
            Assert.Equal(posts[1].Name, FuncPosition.SelectPosition(posts[1].ID).Name);
        }

        [Fact]
        public void FiasLoaderFillsAddressesAndReportsMissingFile()
        {
            var city = new Guid("3b8d1e6f-7c2a-4f95-a0d4-6e1b9c8f2a37");
            // Result blocks on the task, so any failure would arrive wrapped in an
            // AggregateException.
            var loaded = new FiasLoader().LoadAsync(Directory.GetFiles(Path.Combine(files, "FIAS"))).Result;

            // LoadAsync gives back the shared singleton, not a separate collection.
            Assert.Same(FIASCollection.Instance, loaded);
            Assert.Contains("Ленина", loaded.GetChildren(city).Select(s => s.NAME));
            Assert.Equal("Подольск", loaded.Get(city).NAME);

            // The synchronous Load also wraps a missing file in AggregateException; Flatten
            // removes nested layers, so Single finds the one FileNotFoundException.
            var missing = Assert.Throws<AggregateException>(() => new FiasLoader().Load(new[] { Path.Combine(files, "FIAS", "absent.xml") }));
            Assert.IsType<FileNotFoundException>(missing.Flatten().InnerExceptions.Single());
        }
    }
}
