using System;
using System.Globalization;
using SPO.DataClass;

namespace SPO.Tests
{
    /// <summary>
    /// Runs each test under the culture the program sets: dates dd.MM.yyyy, decimal comma.
    /// </summary>
    public abstract class RuCultureTests
    {
        protected RuCultureTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        }
    }

    /// <summary>
    /// Declarations built as the program fills them in.
    /// </summary>
    static class Declarations
    {
        public static readonly DateTime StateOn = new DateTime(2024, 1, 1);

        /// <summary>
        /// A declaration about oneself for 2023, state on 01.01.2024: a passport, one flat and one
        /// filled-in bank account.
        /// </summary>
        public static Model Sample()
        {
            var model = new Model { Guid = Guid.NewGuid(), Form = FormCode.Form1 };
            var help = model.SelfTitleData.HelpAvailable;
            help.StateOn = StateOn;
            help.Period.DateFrom = new DateTime(2023, 1, 1);
            help.Period.DateTo = new DateTime(2023, 12, 31);
            var passport = model.SelfTitleData.PassportInfo;
            passport.SN = new PassportSerie { Serie = "4506", Number = "123456" };
            passport.Date = new DateTime(2010, 1, 2);
            passport.IssuingAuthority = "ОВД Тверского района";
            var flat = new RealEstateItemData { Class = REIItemCls.Apartment, ProcessionType = "Квартира", Area = "50,5" };
            flat.Address = new AddressSystemData { Country = "Россия", HouseNumber = "5", Apartment = "12" };
            model.RealEstate.Apartments.Add(flat);
            model.BankAccountsData.Accounts.Add(Account("Сбербанк"));
            return model;
        }

        /// <summary>
        /// A ruble account opened 05.03.2020 with every required field filled.
        /// </summary>
        public static BankAccountItemData Account(string bank)
        {
            return new BankAccountItemData
            {
                Name = bank, AccountType = "Текущий", AccountTypeIndex = 0, AccountCurrency = "Рубль",
                Date = new DateTime(2020, 3, 5), IsAmountFundsReceived = true,
                Balance = new CurrencyData { Sum = "1000", Currency = "Рубль", CurrencyIndex = 0 },
            };
        }
    }
}
