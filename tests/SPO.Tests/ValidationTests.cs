/*
 * Tests the attribute-driven validator on address, currency and passport data. Each test builds an
 * object, calls AttrValidator.Instance.Validate or the object's own Validate, and then reads the
 * paired _errorType and _errorMessage properties that the validator fills in. The expected
 * messages are Russian strings.
 */
using SPO.DataClass;
using SPO.Validation;
using Xunit;

namespace SPO.Tests
{
    public class ValidationTests : RuCultureTests
    {
        /// <summary>
        /// The house number is required only for a Russian address whose house field is on.
        /// </summary>
        [Theory]
        [InlineData("Россия", true, ErrorType.Error, "Поле не заполнено")]
        [InlineData("Россия", false, ErrorType.None, "")]
        [InlineData("Германия", true, ErrorType.None, "")]
        public void RequiredFieldIsMarkedOnlyWhenItsConditionsHold(string country, bool houseEnabled, ErrorType type, string message)
        {
            // HouseNumber is a single space, so these cases only pass if whitespace counts as
            // unfilled. Only the country and the house flag differ between cases.
            var address = new AddressSystemData { Country = country, IsHouseNumberEnabled = houseEnabled, HouseNumber = " " };

            // Validate returns true even in the case that marks the house number as an error, so
            // the outcome is read from the per-field properties.
            Assert.True(AttrValidator.Instance.Validate(address));

            Assert.Equal(type, address.HouseNumber_errorType);
            Assert.Equal(message, address.HouseNumber_errorMessage);
        }

        [Fact]
        public void AddressWithoutCountryNeedsTheOtherFormatText()
        {
            // The country is null and the other-format flag is on; the test checks only the
            // additional-info mark, not the return value.
            var address = new AddressSystemData { Country = null, IsDopInfoRequired = true };

            AttrValidator.Instance.Validate(address);

            Assert.Equal(ErrorType.Error, address.AdditionalInfo_errorType);
        }

        /// <summary>
        /// Rate and date are required only for a currency other than the ruble (index 0).
        /// </summary>
        [Theory]
        [InlineData(0, ErrorType.None)]
        [InlineData(2, ErrorType.Error)]
        public void RequiredIfPropertyFollowsCurrency(int currencyIndex, ErrorType type)
        {
            // The currency text is the same in both cases, so CurrencyIndex alone decides: 0
            // leaves Rate and Date unmarked, and 2 marks both.
            var amount = new CurrencyData { Sum = "100", Currency = "Валюта", CurrencyIndex = currencyIndex };

            AttrValidator.Instance.Validate(amount);

            Assert.Equal(type, amount.Rate_errorType);
            Assert.Equal(type, amount.Date_errorType);
        }

        [Fact]
        public void NestedMarksRiseToOwnerAndClearWhenFilled()
        {
            // SN.Number is left unset, so the first pass marks it, and the passport itself carries
            // the same error type and message.
            var passport = new PassportData { SN = new PassportSerie { Serie = "4506" }, Date = Declarations.StateOn, IssuingAuthority = "ОВД" };

            AttrValidator.Instance.Validate(passport);
            Assert.Equal(ErrorType.Error, passport.SN.Number_errorType);
            Assert.Equal(ErrorType.Error, passport.errorType);
            Assert.Equal("Поле не заполнено", passport.errorMessage);

            // After the number is filled, a second pass must clear both the nested mark and the
            // owner's mark.
            passport.SN.Number = "123456";
            AttrValidator.Instance.Validate(passport);
            Assert.Equal(ErrorType.None, passport.SN.Number_errorType);
            Assert.Equal(ErrorType.None, passport.errorType);
        }

        [Fact]
        public void ValidateAnswersFalseOnlyForFailingRule()
        {
            // Unlike the validator call in the first test, the object's own Validate returns false
            // when a rule fails.
            Assert.False(new PassportSerie { Serie = "4506" }.Validate());
            Assert.True(new PassportSerie { Serie = "4506", Number = "123456" }.Validate());
            Assert.False(new CurrencyData { Sum = "100", Currency = "Доллар США", CurrencyIndex = 2 }.Validate());
            // A rule-class check whose condition is false (no rate date for rubles) is skipped.
            Assert.True(new CurrencyData { Sum = "100", Currency = "Рубль", CurrencyIndex = 0 }.Validate());
        }
    }
}
