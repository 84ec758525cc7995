/*
 * Tests the declaration model under the ru-RU culture: save and load, merging several
 * declarations, per-section hashes, the QR payload, sums and summary text, error roll-up in lists,
 * the address directory and version comparison. Most tests start from Declarations.Sample and
 * check the result with plain equality, so the exact text, order and instances asserted are part
 * of each test. The address test adds items to one shared directory instance, so it uses fresh ids
 * to keep its data apart.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using SPO.DataClass;
using SPO.DataClass.Mergers;
using SPO.Main;
using Xunit;

namespace SPO.Tests
{
    /// <summary>
    /// Inherits RuCultureTests, so each test runs with a decimal comma; values such as "50,5" and
    /// "45,678" only read as numbers because of it.
    /// </summary>
    public class ModelTests : RuCultureTests
    {
        [Fact]
        public void SavedDeclarationOpensEqual()
        {
            var model = Declarations.Sample();
            // Hashes are computed before saving; the last assertion expects the loaded model to
            // carry the same bank account hash.
            model.CalcHashModel();
            var xml = model.Save();

            // Save keeps the UTF-8 preamble as a leading U+FEFF.
            Assert.StartsWith("<Model G=\"" + model.Guid + "\" F=\"onSelf\"", xml.TrimStart('\uFEFF'));
            // The saved XML uses short element and attribute names; these checks pin the passport,
            // the apartment item and the first account in that form.
            Assert.Contains("<SN S=\"4506\" N=\"123456\" />", xml);
            Assert.Contains("<AP><I CL=\"Apartments\"", xml);
            Assert.Contains("<BAD><AC><I N=\"Сбербанк\"", xml);

            var loaded = (Model)new Model().Load(xml);
            // Saving the loaded model must give identical text, so any field lost or written
            // differently after a load fails here.
            Assert.Equal(xml, loaded.Save());
            // Form1 is written as "onSelf" and still reads back equal to Form1.
            Assert.Equal(FormCode.Form1, loaded.Form);
            Assert.Equal(REIItemCls.Apartment, loaded.RealEstate.Apartments.Single().Class);
            Assert.Equal("12", loaded.RealEstate.Apartments[0].Address.Apartment);
            Assert.Equal(new DateTime(2020, 3, 5), loaded.BankAccountsData.Accounts.Single().Date);
            Assert.Equal(model.HashSections.BankAccountsDataString, loaded.HashSections.BankAccountsDataString);
        }

        [Fact]
        public void MergeJoinsAccountsInOrder()
        {
            var first = Declarations.Sample();
            var second = new Model();
            second.BankAccountsData.Accounts.Add(Declarations.Account("ВТБ"));
            second.BankAccountsData.Accounts.Add(Declarations.Account("Альфа-Банк"));
            var merger = DataMergerFactory.Create<Model>();

            // Accounts are joined in the order of the input models: the one from the first model,
            // then the two from the second.
            var merged = merger.Merge(new[] { first, second });

            Assert.Equal(new[] { "Сбербанк", "ВТБ", "Альфа-Банк" }, merged.BankAccountsData.Accounts.Select(a => a.Name));
            // A merged item points at the merged model, not at the model it came from.
            Assert.Same(merged, merged.BankAccountsData.Accounts[1].Model);
            // One input comes back as the same instance, not a copy; an empty input gives null.
            Assert.Same(first, merger.Merge(new[] { first }));
            Assert.Null(merger.Merge(new Model[0]));
        }

        [Fact]
        public void SectionHashChangesWithItsSection()
        {
            var model = Declarations.Sample();
            model.CalcHashModel();
            var accounts = model.HashSections.BankAccountsDataString;
            var title = model.HashSections.SelfTitleDataHashString;

            model.BankAccountsData.Accounts[0].Name = "ВТБ";
            model.CalcHashModel();

            // The hash is 40 uppercase hex digits, 160 bits.
            Assert.Matches("^[0-9A-F]{40}$", accounts);
            Assert.NotEqual(accounts, model.HashSections.BankAccountsDataString);
            // Only the accounts changed, so the title sheet hash stays the same.
            Assert.Equal(title, model.HashSections.SelfTitleDataHashString);
            // The static calculation must agree with the hash stored by CalcHashModel.
            Assert.Equal(model.HashSections.BankAccountsDataString, HashSectionData.GetCalcHashSection(model).BankAccountsDataString);
        }

        [Fact]
        public void QRPayloadUnpacksToDeclarationAndSplitsInOrder()
        {
            var model = Declarations.Sample();
            var qr = new QRData { Value = model, Page = 3, Section = SectionType.BankAccountsData };

            // The encoding has no preamble and byte order mark detection is off, so a leading
            // U+FEFF in the payload is kept and compared with Save's text as is.
            using (var zip = new GZipStream(new MemoryStream(Convert.FromBase64String(qr.ValueString)), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, new UTF8Encoding(false), false))
                Assert.Equal(model.Save(), reader.ReadToEnd());

            // Three parts numbered 0 to 2 that join back into the whole string; only the first
            // keeps page 3, the others have 0, and every part keeps the section.
            var parts = qr.Split(3);
            Assert.Equal(new[] { 0, 1, 2 }, parts.Select(p => p.Order));
            Assert.Equal(qr.ValueString, string.Concat(parts.Select(p => p.ValueString)));
            Assert.Equal(new[] { 3, 0, 0 }, parts.Select(p => p.Page));
            Assert.All(parts, p => Assert.Equal(SectionType.BankAccountsData, p.Section));
        }

        /// <summary>
        /// Without a share sum typed in, a share's sum is its money value, as for the other kinds
        /// of participation, so that it can be added to the part 5 total.
        /// </summary>
        [Fact]
        public void ShareSumIsMoneyWhenNotTypedIn()
        {
            var capital = new CurrencyData { Sum = "10000", Currency = "Рубль", CurrencyIndex = 0 };
            var shares = new IS51ItemData { PropertyTypeIndex = 0, Count = "10", NominalCost = "100", SharePercentage = "10", AuthorizedCapital = capital };
            var stake = new IS51ItemData { PropertyTypeIndex = 1, SharePercentage = "10", AuthorizedCapital = capital };

            // Shares: count 10 times nominal cost 100 gives 1000; a stake: 10% of capital 10000
            // also gives 1000.
            Assert.Equal(1000m, shares.GetSum());
            Assert.Equal(1000m, stake.GetSum());
        }

        /// <summary>
        /// A number written with a point, as a file from a point culture holds it, is shown as
        /// entered.
        /// </summary>
        [Fact]
        public void SummariesShowNumbersTheyCannotReadAsEntered()
        {
            // "45,678" is read as a number and shown to two places as 45,68; "45.5" and "7.5" are
            // not read under the comma culture and are shown as typed.
            Assert.Equal("Площадь: 45,68 м2", new InformationAreaData { Area = "45,678" }.ToString());
            Assert.Equal("Площадь: 45.5 м2", new InformationAreaData { Area = "45.5" }.ToString());
            Assert.Equal("Годовая ставка: 7.5%", new ObligationConditions { AnnualRate = "7.5" }.ToString());
        }

        /// <summary>
        /// A list reports its worst entry, as a section does, so an unfilled field is still seen
        /// under an entry that only has a warning.
        /// </summary>
        [Fact]
        public void ListReportsItsWorstEntry()
        {
            var accounts = new BaseDataObservableCollection<BankAccountItemData>
            {
                new BankAccountItemData { Name_errorType = ErrorType.Warning, Name_errorMessage = "неточно" },
                new BankAccountItemData { Address_errorType = ErrorType.Error, Address_errorMessage = "не заполнено" }
            };

            // The first entry only has a warning, the second an error, so the list reports the
            // error and its message.
            Assert.Equal(ErrorType.Error, accounts.errorType);
            Assert.Equal("не заполнено", accounts.errorMessage);
        }

        [Fact]
        public void FixedIncomesTakeANewList()
        {
            var part1 = new Part1_Data { Work = new IncomeRowData(), Art = new IncomeRowData() };
            Assert.Equal(2, part1.Incomes.Count);

            // Assigning a new list replaces the two rows that came from Work and Art.
            part1.Incomes = new BaseDataObservableCollection<IncomeRowData> { new IncomeRowData(StaticIncomeType.Science) };

            Assert.Equal(StaticIncomeType.Science, part1.Incomes.Single().Type);
        }

        [Fact]
        public void ContractOfAnItemWithoutCountryIsShown()
        {
            // A new item with no country gives an empty string rather than failing.
            Assert.Equal(string.Empty, new RealEstateItemData().GetContract());
        }

        [Fact]
        public void AddressDirectoryGivesChildrenParentsAndFilter()
        {
            // The directory is one shared instance: fresh ids keep tests apart. The street comes
            // before its city, as items may in the directory file.
            var region = Guid.NewGuid();
            var city = new FIASItem { ID = Guid.NewGuid(), PARENT = region, NAME = "Москва", PREFIX = "г" };
            var street = new FIASItem { ID = Guid.NewGuid(), PARENT = city.ID, NAME = "Ленина", PREFIX = "ул" };
            var avenue = new FIASItem { ID = Guid.NewGuid(), PARENT = city.ID, NAME = "Вернадского", PREFIX = "пр-кт" };
            var fias = FIASCollection.Instance;
            fias.AddRange(new[] { street, city, avenue });

            Assert.Equal(new[] { city }, fias.GetChildren(region));
            var streets = fias.GetChildren(city.ID).ToList();
            // The streets come back with the avenue first, not in the order added.
            Assert.Equal(new[] { avenue, street }, streets);
            // Parents are listed from the top down and end with the item itself; each shows its
            // name followed by its prefix written out in full.
            Assert.Equal(new[] { "Москва город", "Ленина улица" }, fias.GetAllParents(street.ID).Select(i => i.ToString()));
            Assert.Equal(new[] { street }, FIASCollection.GetGiltredText(streets, "лен ул"));
            // A filter that matches nothing gives null rather than an empty list; a blank filter
            // gives the list back unchanged.
            Assert.Null(FIASCollection.GetGiltredText(streets, "пушкина"));
            Assert.Equal(streets, FIASCollection.GetGiltredText(streets, " "));

            var address = new AddressSystemData { ReferenceId = street.ID, Country = "Россия", HouseNumber = "5", Apartment = "12", Index = "123456" };
            // The address text takes the place names from the directory chain, then adds the
            // house, the apartment and the index.
            Assert.Equal("Москва город, Ленина улица, д.(вл.) 5, кв. 12. Индекс: 123456", address.ToString());
        }

        [Fact]
        public void VersionNumbersCompare()
        {
            var older = new VersionNumber(2, 7, 9, 9);
            var newer = new VersionNumber(2, 8, 0, 0);
            var same = new VersionNumber(2, 8, 0, 0);

            Assert.True(newer > older && older < newer && newer >= older && older <= newer);
            Assert.False(older > newer || newer < older || older >= newer || newer <= older);
            Assert.True(newer == same && newer >= same && newer <= same);
            Assert.False(newer != same || newer > same || newer < same);
            // Any comparison with null is false, including ==.
            Assert.False(newer > null || null < newer || newer >= null || newer == null);
        }
    }
}
