extern alias app;

using System.Linq;
using app::SPO.Main;
using SPO.DataClass;
using Xunit;

namespace SPO.Tests
{
    /// <summary>
    /// What the title sheets take from outside: a person from another file, a country for the
    /// address.
    /// </summary>
    public class TitleSheetTests
    {
        [Fact]
        public void PersonIsLoadedOnlyFromDeclarationsHoldingTheFilersSheet()
        {
            Assert.True(PersonSelectData.IsPersonForm(FormCode.onSelf));
            Assert.True(PersonSelectData.IsPersonForm(FormCode.onFamilyMember));
            Assert.True(PersonSelectData.IsPersonForm(FormCode.onImperfectChild));
            Assert.False(PersonSelectData.IsPersonForm(FormCode.onFail));
            Assert.False(PersonSelectData.IsPersonForm(FormCode.onAll));
        }

        [Fact]
        public void CountryListStartsWithTheDefaultCountryOnce()
        {
            // The address grid selects index 0 as the default country.
            var countries = new CountriesCollection();
            countries.Add("Беларусь");
            countries.Add("Россия");
            countries.Add("Казахстан");

            Assert.Equal(new[] { "Россия", "Беларусь", "Казахстан" }, countries.ToArray());
        }
    }
}
