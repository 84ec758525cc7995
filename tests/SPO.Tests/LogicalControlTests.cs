extern alias app;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using SPO.DataClass;
using app::SPO.Logic;
using Xunit;

namespace SPO.Tests
{
    public class LogicalControlTests
    {
        const string Title = "В разделе \"Титульный лист\" остались незаполненные поля";
        const string Relative = "В разделе \"Данные о родственнике\" остались незаполненные поля";

        /// <summary>
        /// An otherwise empty declaration of the given form, with the given birth dates (filer,
        /// relative) and the relative's reporting date, checked as the page of that form checks it.
        /// </summary>
        static IDictionary<RuleBlock, List<string>> Check(ControlType type, FormCode form, DateTime self, DateTime relative)
        {
            var m = new Model { Form = form };
            m.SelfTitleData.PersonalInfo.DateOfBirth = self;
            m.FamilyMemberData.PersonalInfo.DateOfBirth = relative;
            m.FamilyMemberData.HelpAvailable.StateOn = new DateTime(2023, 12, 31);
            return new LogicalControl(type).Check(m);
        }

        [Fact]
        public void CheckReportsTheBirthDateFaultOfEachPersonAndTheUnfilledSheets()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                var adult = new DateTime(1980, 5, 10);

                // The filer's own declaration: a birth date after today; the relative's sheet is
                // not part of it.
                var self = Check(ControlType.OnSelf, FormCode.fReferOnFL, DateTime.Today.AddYears(1), adult);
                Assert.Equal(new[] { RuleBlock.None, RuleBlock.DifferencesSections, RuleBlock.DifferencesDateReports, RuleBlock.UnfilledFields }, self.Keys);
                Assert.Equal(new[] { "Дата рождения не может быть больше текущей даты" }, self[RuleBlock.DifferencesDateReports]);
                Assert.Equal(new[] { Title }, self[RuleBlock.UnfilledFields]);

                // A spouse who is 17 today.
                var spouse = Check(ControlType.OnFamilyMember, FormCode.onFamilyMember, adult, DateTime.Today.AddYears(-17));
                Assert.Equal(new[] { "В данном типе справки возраст не должен составлять менее 18 лет. Убедитесь, что дата рождения указана верно (Сведения о супруге)" },
                    spouse[RuleBlock.DifferencesDateReports]);
                Assert.Equal(new[] { Title, Relative }, spouse[RuleBlock.UnfilledFields]);

                // A child who turned 18 before the reporting date 31.12.2023.
                var child = Check(ControlType.OnChild, FormCode.OnChild, adult, new DateTime(2005, 6, 1));
                Assert.Equal(new[] { "Сведения о доходах, расходах, об имуществе и обязательствах имущественного характера представляются на ребенка, не достигшего совершеннолетия на отчетную дату. Убедитесь, что дата рождения указана верно (Сведения о несовершеннолетнем ребенке)" },
                    child[RuleBlock.DifferencesDateReports]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Section 2's expenses on other real estate are each looked for in section 3.1, not the
        /// other way round: a property bought in an earlier year has no expense.
        /// </summary>
        [Fact]
        public void OtherRealEstateExpenseIsReportedOnlyWhenItsPropertyIsMissing()
        {
            const string Missing = "Вы указали собственное значение при заполнении данных в поле «Иное недвижимое имущество» в разделе 2. Сведения о расходах. Возможно, вы не указали сведения о данном имуществе в разделе 3.1 Недвижимое имущество";
            var m = Declarations.Sample();
            m.RealEstate.Other.Add(Shed("7"));
            m.RealEstate.Other.Add(Shed("9"));
            m.ExpencesData.OtherEstates.Add(Expense("7"));
            Assert.DoesNotContain(Missing, new LogicalControl(ControlType.OnSelf).Check(m)[RuleBlock.DifferencesSections]);

            m.ExpencesData.OtherEstates.Add(Expense("11"));
            Assert.Contains(Missing, new LogicalControl(ControlType.OnSelf).Check(m)[RuleBlock.DifferencesSections]);
        }

        static RealEstateItemData Shed(string house)
        {
            var shed = new RealEstateItemData { Class = REIItemCls.Other, ProcessionType = "Сарай", Area = "10" };
            shed.Address = new AddressSystemData { Country = "Россия", HouseNumber = house };
            shed.PropertyType.TypeName = "Индивидуальная";
            return shed;
        }

        /// <summary>
        /// An expense of 100 000 on an "other" property at the given house.
        /// </summary>
        static IOEItemData Expense(string house)
        {
            var expense = new IOEItemData { Class = IOEItemCls.Property, TypeProperty = "Иное недвижимое имущество", TypePropertyIndex = (int)IOEItemData.TypeProperties.Other, AmountTransaction = "100000" };
            expense.AreaDataInfo.Type = "Сарай";
            expense.AreaDataInfo.Address = new AddressSystemData { Country = "Россия", HouseNumber = house };
            expense.SourceFunds.Items.Add(new SourceOfFundItemData { Text = "Доход по основному месту работы" });
            return expense;
        }
    }
}
