/*
 * Checks the validation rules of SPO.Logic one at a time and through ModelValidator. Each test
 * sets one field on a model or a part of it, runs a rule's Evaluate with the object and the
 * property name, and reads back the errorType and errorMessage pair the rule writes for that
 * property. Date and year rules are fetched by name through reflection, so a single theory can
 * cover many rule classes. The ModelValidator tests call Initialize on a model before validating
 * it. The MergerErrors test shows how several marks on one field reduce to one.
 */
using System;
using System.Globalization;
using System.Linq;
using SPO.DataClass;
using SPO.Logic;
using SPO.Validation;
using Xunit;

namespace SPO.Tests
{
    public class LogicRulesTests : RuCultureTests
    {
        /// <summary>
        /// Message the INN and SNILS rules give for a bad value; a null expected message means the
        /// value passes.
        /// </summary>
        const string Incorrect = "Проверьте корректность введенного значения";

        static DateTime Day(string iso)
        {
            // Parsing with the invariant culture makes the ISO strings read the same whatever
            // culture is current.
            return DateTime.ParseExact(iso, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        static IModelValidateRule Rule(string name)
        {
            // Looks up the rule class by its name in the assembly holding INNRule and reads its
            // static Instance field. A misspelled name makes GetType return null, and the test
            // then fails with a NullReferenceException.
            return (IModelValidateRule)typeof(INNRule).Assembly.GetType("SPO.Logic." + name).GetField("Instance").GetValue(null);
        }

        /// <summary>
        /// Rules reach the self sheet for every form but 0 and 4, the family member's sheet only for
        /// forms 2 and 3.
        /// </summary>
        [Theory]
        [InlineData(FormCode.Form1, false, ErrorType.Error)]
        [InlineData(FormCode.Form2, true, ErrorType.Error)]
        [InlineData(FormCode.Form1, true, ErrorType.None)]
        [InlineData(FormCode.Form4, false, ErrorType.None)]
        public void InitializeRegistersRulesOnSectionsOfForm(FormCode form, bool familyMember, ErrorType type)
        {
            var model = new Model { Form = form };
            var info = (familyMember ? model.FamilyMemberData : model.SelfTitleData).AdditionalInfo;
            // This INN fails its control digit, as the INN theory below shows, so it is flagged
            // wherever the rule is registered.
            info.INN = "500100732250";
            AttrValidator.Instance.Validate(info);
            // Before Initialize no rule is attached to the section, so even the bad INN stays
            // unmarked.
            Assert.Equal(ErrorType.None, info.INN_errorType);

            // Initialize attaches rules to the sections of the model's form; the second Validate
            // shows whether this section got the INN rule.
            ModelValidator.Instance.Initialize(model);
            AttrValidator.Instance.Validate(info);

            Assert.Equal(type, info.INN_errorType);
        }

        /// <summary>
        /// The series rule is registered on the passport and reached from the previous passport's
        /// series too; its mark belongs to the previous passport.
        /// </summary>
        [Fact]
        public void ValidateByAttrsMarksBadFields()
        {
            // Initialize must run on this same model before ValidateByAttrs, or the passport's
            // attributes would have no rules to run.
            var model = Declarations.Sample();
            ModelValidator.Instance.Initialize(model);
            var passport = model.SelfTitleData.PassportInfo;
            // A day before 1900 gives a Validation mark with the date message, a null required
            // field gives Error, and a three-digit series gives Warning.
            passport.Date = Day("1899-12-31");
            passport.IssuingAuthority = null;
            passport.HasPrevious = true;
            var previous = passport.PreviousPassport;
            previous.SN = new PassportSerie { Serie = "450", Number = "123456" };

            ModelValidator.Instance.ValidateByAttrs(passport);

            Assert.Equal(ErrorType.Validation, passport.Date_errorType);
            Assert.Equal("Проверьте корректность введенной даты", passport.Date_errorMessage);
            Assert.Equal(ErrorType.Error, passport.IssuingAuthority_errorType);
            Assert.Equal(ErrorType.Warning, previous.SN.Serie_errorType);
            // The series mark sits on the previous passport's SN, while the current passport's SN
            // stays unmarked.
            Assert.Equal("Неверно заполнена серия", previous.SN_errorMessage);
            Assert.Equal(ErrorType.None, passport.SN_errorType);
        }

        [Fact]
        public void ValidateToPrintGroupsMessagesByKind()
        {
            // Both the empty model and the sample give back these same five keys.
            var kinds = new[] { ErrorType.None, ErrorType.Great, ErrorType.PreviousPassport, ErrorType.ErrorYearOnly, ErrorType.Error };
            var empty = ModelValidator.Instance.ValidateToPrint(new Model { Form = FormCode.Form1 });
            Assert.Equal(kinds, empty.Keys.OrderBy(k => k).ToArray());
            Assert.StartsWith("В разделе \"Титульный лист\" остались незаполненные поля: ", empty[ErrorType.Error].First());

            // An account with no bank income gives a logic message of kind Неточно.
            var model = Declarations.Sample();
            // The current passport's early issue date comes back under the PreviousPassport key,
            // and its message ends with the date message.
            model.SelfTitleData.PassportInfo.Date = Day("1899-12-31");
            ModelValidator.Instance.Initialize(model);
            var groups = ModelValidator.Instance.ValidateToPrint(model);

            Assert.Equal(kinds, groups.Keys.OrderBy(k => k).ToArray());
            Assert.StartsWith("Вы указали данные о счетах в банках", Assert.Single(groups[ErrorType.Great]));
            Assert.EndsWith("Проверьте корректность введенной даты", Assert.Single(groups[ErrorType.PreviousPassport]));
        }

        /// <summary>
        /// The control digits follow the usual INN weights. For 500100732259 the first ten digits
        /// weighted 7,2,4,10,3,5,9,4,6,8 sum to 148, and 148 mod 11 = 5 is the eleventh digit. The
        /// first eleven digits weighted 3,7,2,4,10,3,5,9,4,6,8 sum to 141, and 141 mod 11 = 9 is
        /// the twelfth digit. Ending in 0 or with 6 in eleventh place therefore fails. Ten-digit
        /// numbers are accepted, and so a non-digit is not.
        /// </summary>
        [Theory]
        [InlineData("500100732259", null)]
        [InlineData("773370857141", null)]
        [InlineData("7707083893", null)]
        [InlineData("500100732250", Incorrect)]
        [InlineData("500100732269", Incorrect)]
        [InlineData("000000000000", Incorrect)]
        [InlineData("500100-73225", Incorrect)]
        public void INNRuleChecksTwelveDigitControlNumbers(string inn, string message)
        {
            var info = new AdditionalInformation { INN = inn };

            // Evaluate receives the object and the property name, and writes the INN_errorType and
            // INN_errorMessage of that same object.
            INNRule.Instance.Evaluate(info, "INN");

            Assert.Equal(message == null ? ErrorType.None : ErrorType.Error, info.INN_errorType);
            Assert.Equal(message, info.INN_errorMessage);
        }

        /// <summary>
        /// The program has no SNILS field of its own; the one SNILS form in the program's code is the
        /// TextBoxWatermark pattern ddd-ddd-ddd-dd (RALVOTRO.ControlLibraryGreen), and a masked field left with "_" is
        /// unfinished. Files may hold the bare 11 digits. The form "112-233-445 95" comes from no
        /// input of the program, so it is not a case here.
        /// </summary>
        [Theory]
        [InlineData("112-233-445-95", null)]
        [InlineData("11223344595", null)]
        [InlineData("987-654-321-83", null)]
        [InlineData("000-011-998-62", null)]
        [InlineData("112-233-445-96", Incorrect)]
        [InlineData("000-011-997-61", Incorrect)]
        [InlineData("112-233-44_-__", Incorrect)]
        public void SNILSRuleChecksControlNumber(string snils, string message)
        {
            var info = new AdditionalInformation { SNILS = snils };

            SNILSRule.Instance.Evaluate(info, "SNILS");

            Assert.Equal(message == null ? ErrorType.None : ErrorType.Error, info.SNILS_errorType);
            Assert.Equal(message, info.SNILS_errorMessage);
        }

        /// <summary>
        /// The passport fields take digits only, so short or all-zero values are what can be wrong.
        /// </summary>
        [Theory]
        [InlineData("4506", "123456", false, false, false, null)]
        [InlineData("450", "123456", false, true, false, "Неверно заполнена серия")]
        [InlineData("4506", "000000", false, false, true, "Неверно заполнен номер")]
        [InlineData("0000", "12345", false, true, true, "Неверно заполнены серия и номер")]
        [InlineData("450", "12345", true, false, false, null)]
        public void PassportSNRuleChecksSeriesAndNumber(string serie, string number, bool certificateOfBirth, bool badSerie, bool badNumber, string message)
        {
            var passport = new PassportData { SN = new PassportSerie { Serie = serie, Number = number }, IsCertificateOfBirth = certificateOfBirth };

            PassportSNRule.Instance.Evaluate(passport, "SN");

            Assert.Equal(badSerie ? ErrorType.Warning : ErrorType.None, passport.SN.Serie_errorType);
            Assert.Equal(badNumber ? ErrorType.Warning : ErrorType.None, passport.SN.Number_errorType);
            Assert.Equal(message, passport.SN_errorMessage);
        }

        /// <summary>
        /// Reporting period 2023, state on 01.01.2024.
        /// </summary>
        [Theory]
        [InlineData("DateLessThan1900YearToRule", "1899-12-31", true)]
        [InlineData("DateLessThan1900YearToRule", "1900-01-01", false)]
        [InlineData("DateInRepPeriodRule", "2022-12-31", true)]
        [InlineData("DateInRepPeriodRule", "2023-01-01", false)]
        [InlineData("DateInRepPeriodRule", "2023-12-31", false)]
        [InlineData("DateInRepPeriodRule", "2024-01-01", true)]
        [InlineData("DateLessThanDateToRule", "2023-12-31", false)]
        [InlineData("DateLessThanDateToRule", "2024-01-01", true)]
        [InlineData("DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount", "2023-12-31", true)]
        [InlineData("DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount", "2024-01-01", false)]
        [InlineData("DateLessThanStateOnDateRule", "2024-01-01", false)]
        [InlineData("DateLessThanStateOnDateRule", "2024-01-02", true)]
        [InlineData("DateLessThanStateOnDateRuleOtherMessage", "2024-01-02", true)]
        [InlineData("DateEqualThanStateOnDateRule", "2023-12-31", true)]
        [InlineData("DateEqualThanStateOnDateRule", "2024-01-01", false)]
        [InlineData("DateMoreThanStateOnDateRuleForRealEstate", "2023-12-31", true)]
        [InlineData("DateMoreThanStateOnDateRuleForRealEstate", "2024-01-01", false)]
        public void DateRulesKeepTheirBoundaries(string rule, string date, bool flagged)
        {
            // The account is taken from inside the sample declaration, whose reporting period the
            // comment above gives.
            var account = Declarations.Sample().BankAccountsData.Accounts[0];
            account.Date = Day(date);

            Rule(rule).Evaluate(account, "Date");

            // Date rules mark Validation, while the year rules below mark Error.
            Assert.Equal(flagged ? ErrorType.Validation : ErrorType.None, account.Date_errorType);
        }

        /// <summary>
        /// Years below 1900 are flagged. The year of the state-on date passes
        /// YearMoreThanYearReportRule, and the year after it is flagged.
        /// </summary>
        [Theory]
        [InlineData("YearLessThan1900YearRule", "1899", true)]
        [InlineData("YearLessThan1900YearRule", "1900", false)]
        [InlineData("YearMoreThanYearReportRule", "2024", false)]
        [InlineData("YearMoreThanYearReportRule", "2025", true)]
        public void YearRulesKeepTheirBoundaries(string rule, string year, bool flagged)
        {
            var car = new CarItemData();
            // The car is added to a declaration before it is evaluated, so the vehicle is part of
            // a model as in the theory above.
            Declarations.Sample().VehiclesData.Cars.Add(car);
            car.Vehicle.Year = year;

            Rule(rule).Evaluate(car.Vehicle, "Year");

            Assert.Equal(flagged ? ErrorType.Error : ErrorType.None, car.Vehicle.Year_errorType);
        }

        [Fact]
        public void YearLessThan1900YearRuleFlagsYearAfterNow()
        {
            // The year is computed from the clock, so this case stays one year ahead of now
            // whenever it runs; this car is in no declaration.
            var car = new CarItemData { Vehicle = { Year = (DateTime.Now.Year + 1).ToString() } };

            YearLessThan1900YearRule.Instance.Evaluate(car.Vehicle, "Year");

            Assert.Equal(ErrorType.Error, car.Vehicle.Year_errorType);
        }

        /// <summary>
        /// The declarant must be 18 today; a child on form SZ65 must be under 18 on the state-on
        /// date. Days are counted from those limits.
        /// </summary>
        [Theory]
        [InlineData(false, 0, false)]
        [InlineData(false, 1, true)]
        [InlineData(true, 0, false)]
        [InlineData(true, -1, true)]
        public void DateBirthDayRuleChecksAge(bool child, int daysAfterLimit, bool flagged)
        {
            // The limit is 18 years before today for the declarant, or 18 years before the
            // state-on date for a child. Being born one day after the declarant's limit means
            // being under 18 today, and is flagged. A child born exactly on the limit passes, and
            // one born a day earlier is over 18 and is flagged.
            var model = Declarations.Sample();
            model.Form = child ? FormCode.Child : FormCode.Form1;
            // The child's limit is counted from this state-on date, so it is set to the
            // declarations constant.
            model.FamilyMemberData.HelpAvailable.StateOn = Declarations.StateOn;
            var person = child ? model.FamilyMemberData.PersonalInfo : model.SelfTitleData.PersonalInfo;
            person.DateOfBirth = (child ? Declarations.StateOn : DateTime.Today).AddYears(-18).AddDays(daysAfterLimit);

            DateBirthDayRule.Instance.Evaluate(person, "DateOfBirth");

            Assert.Equal(flagged ? ErrorType.Validation : ErrorType.None, person.DateOfBirth_errorType);
        }

        /// <summary>
        /// An applicant reports on the first day of the month before the current one.
        /// </summary>
        [Theory]
        [InlineData(true, 1, false)]
        [InlineData(true, 2, true)]
        [InlineData(false, 2, false)]
        public void ApplicantDateRuleWantsFirstOfPreviousMonth(bool claim, int day, bool flagged)
        {
            var model = Declarations.Sample();
            var now = DateTime.Now;
            var help = model.SelfTitleData.HelpAvailable;
            // Both day 1 and day 2 exist in every month, so the state-on date is the first or the
            // second day of the previous month.
            help.StateOn = new DateTime(now.Year, now.Month, day).AddMonths(-1);
            model.SelfTitleData.PlaceWork.IsClaim = claim;

            // The rule is evaluated on IsClaim but marks StateOn on another object; with IsClaim
            // false nothing is checked.
            ApplicantDateRule.Instance.Evaluate(model.SelfTitleData.PlaceWork, "IsClaim");

            Assert.Equal(flagged ? ErrorType.Validation : ErrorType.None, help.StateOn_errorType);
        }

        /// <summary>
        /// Born 10.05.2000; a passport is issued from the 14th birthday on, and a previous one
        /// before the current one.
        /// </summary>
        [Theory]
        [InlineData("2014-05-10", null, null)]
        [InlineData("2014-05-09", null, "Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет")]
        [InlineData("2015-01-01", "2016-01-01", "Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта")]
        public void PassportInfoRuleComparesPassportDates(string issued, string previousIssued, string message)
        {
            // An issue date on the 14th birthday passes, and one day earlier is flagged. A
            // previous passport issued later than the current one is also flagged, with its own
            // message.
            var model = Declarations.Sample();
            var person = model.SelfTitleData.PersonalInfo;
            person.DateOfBirth = Day("2000-05-10");
            var passport = model.SelfTitleData.PassportInfo;
            passport.Date = Day(issued);
            passport.HasPrevious = previousIssued != null;
            // Without a previous passport its date is cleared, so only the age check applies.
            passport.PreviousPassport.Date = previousIssued == null ? (DateTime?)null : Day(previousIssued);

            PassportInfoRule.Instance.Evaluate(passport, "Date");

            Assert.Equal(message, passport.Date_errorMessage);
            Assert.Equal(message == null ? ErrorType.None : ErrorType.Validation, passport.Date_errorType);
        }

        [Fact]
        public void PassportInfoRuleReachesThePersonFromThePreviousPassportsBirthCertificate()
        {
            var model = Declarations.Sample();
            model.SelfTitleData.PersonalInfo.DateOfBirth = Day("2000-05-10");
            var previous = (PassportData)model.SelfTitleData.PassportInfo.PreviousPassport;
            previous.Date = Day("2014-05-09");

            // The rule starts from the certificate object inside the previous passport, yet still
            // reaches the person's birth date. It marks the previous passport's Date, which is one
            // day short of the 14th birthday.
            PassportInfoRule.Instance.Evaluate(previous.CertificateOfBirth, "Date");

            Assert.Equal(ErrorType.Validation, previous.Date_errorType);
        }

        /// <summary>
        /// Section 1 bank income and section 4 accounts must come together; accounts of type index 6
        /// do not count.
        /// </summary>
        [Theory]
        [InlineData("100", -1, "Вы указали данные о вкладах в банках при заполнении")]
        [InlineData("100", 6, "Вы указали данные о вкладах в банках при заполнении")]
        [InlineData("", 0, "Вы указали данные о счетах в банках при заполнении")]
        [InlineData("100", 0, null)]
        public void IncomesRuleMatchesBankIncomeWithAccounts(string income, int accountTypeIndex, string message)
        {
            // A declaration with bank income but no accounts, or only an account of type index 6,
            // gets the deposits message. An account with no income gets the accounts message, and
            // having both gives no message.
            var model = Declarations.Sample();
            var accounts = model.BankAccountsData.Accounts;
            if (accountTypeIndex < 0)
                accounts.Clear();
            else
                accounts[0].AccountTypeIndex = accountTypeIndex;
            // An empty income string means no bank income item is added.
            if (income != "")
                model.IncomeData.BankAccount.Items.Add(new CurrencyMonthDataItem { Sum = income, Currency = "Рубль", CurrencyIndex = 0 });

            // This rule writes to model.ValidateMessages instead of a field's errorType.
            Part1_IncomesRule.Instance.Evaluate(model.BankAccountsData, "Accounts");

            if (message == null)
                Assert.Empty(model.ValidateMessages);
            else
                Assert.StartsWith(message, Assert.Single(model.ValidateMessages, m => m.Type == ErrorType.Неточно).Message);
        }

        [Fact]
        public void MergerErrorsKeepsWorstErrorAndItsFirstMessage()
        {
            // Feeds each pair to a fresh MergerErrors and returns the merged type and message.
            Func<(ErrorType, string)[], (ErrorType, string)> merge = errors =>
            {
                var merger = new MergerErrors();
                foreach (var e in errors)
                    merger.SetError(e.Item1, e.Item2);
                var result = merger.Merge();
                return (result.ErrorType, result.ErrorMessage);
            };

            // With no errors the result is None with an empty message. The worst type wins, a tie
            // keeps the first message, and a milder later error never replaces the worse one.
            Assert.Equal((ErrorType.None, ""), merge(new (ErrorType, string)[0]));
            Assert.Equal((ErrorType.Warning, "a"), merge(new[] { (ErrorType.Warning, "a"), (ErrorType.Warning, "b") }));
            Assert.Equal((ErrorType.Error, "b"), merge(new[] { (ErrorType.Warning, "a"), (ErrorType.Error, "b") }));
            Assert.Equal((ErrorType.Error, "b"), merge(new[] { (ErrorType.Error, "b"), (ErrorType.None, "c") }));
            Assert.Equal((ErrorType.Error, "b"), merge(new[] { (ErrorType.Error, "b"), (ErrorType.Warning, "c") }));
        }
    }
}
