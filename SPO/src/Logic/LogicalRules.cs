/*
 * Address consistency checks for the declarant, plus a family-member variant. The variant reads
 * the same fields from FamilyMemberData by overriding the virtual getters. Evaluate loads three
 * addresses, two registration flags and an int code saying which address matches actual residence.
 * It then tests contradictory combinations, each adding a Russian warning, and returns the
 * collected messages.
 */
using System.Collections.Generic;
using System.Linq;

namespace SPO.Logic
{    
    public class AddressRule : LogicalRule
    {
        public AddressRule()
            : base("Address")
        {
        }

        /// <summary>
        /// message is always assigned, even when empty; the result is true exactly when at least
        /// one warning was collected.
        /// </summary>
        public override bool Evaluate(DataClass.Model m, out List<string> message)
        {
            List<string> list = new List<string>();
            var addressPermanentReg = GetAddressPermanentReg(m);
            var addressTemporaryReg = GetAddressTemporaryReg(m);
            var addressActualPersince = GetAddressActualPersince(m);
            var isPermanentReg = GetIsPermanentAddress(m);
            var isTemporaryReg = GetIsTemporaryAddress(m);
            // The match type is a plain int, tested against MatchesAddressActualResidence values
            // through GetHashCode, their numeric values.
            var matchesActualAddress = GetMatchesActualAddress(m);
            //если заполнены оба вида регистраций
            if (isPermanentReg && isTemporaryReg)
            {
                // Residence matches one of the registrations, so permanent and temporary must
                // differ. Only addresses passing Validate are compared, so incomplete ones raise
                // nothing.
                if (matchesActualAddress == GroupControls.MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode() ||
                    matchesActualAddress == GroupControls.MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode())
                {
                    //если адрес постоянной регистрации совпадает с временной регистрацией
                    if (addressPermanentReg.Validate() && addressTemporaryReg.Validate() &&
                        Comparers.CompareRegistrationAddresses(addressPermanentReg, addressTemporaryReg))
                    {
                        list.Add("Вы указали один и тот же адрес при заполнении сведений о постоянной и временной регистрации. Адрес постоянной регистрации не может совпадать с адресом временной регистрации.");
                    }
                }
            }

            // Residence differs from registration yet both registrations exist: a warning is
            // raised only when all three addresses are equal.
            if (isPermanentReg && isTemporaryReg &&
                matchesActualAddress == GroupControls.MatchesAddressActualResidence.NotMatchesReg.GetHashCode())
            {
                //если адрес постоянной регистрации совпадает с временной регистрацией
                if (addressPermanentReg.Validate() && addressTemporaryReg.Validate() && addressActualPersince.Validate() &&
                    Comparers.CompareRegistrationAddresses(addressPermanentReg, addressTemporaryReg) &&
                    Comparers.CompareRegistrationAddresses(addressTemporaryReg, addressActualPersince) &&
                    Comparers.CompareRegistrationAddresses(addressActualPersince, addressPermanentReg))
                {
                    list.Add("Вы указали, что адрес фактического проживания не соответствует адресу регистрации. Также, Вы указали один и тот же адрес при заполнении сведений о постоянной и временной регистрации. При данных параметрах, адрес постоянной регистрации не может совпадать с адресом временной регистрации и адресом фактического проживания.");
                }
            }
            //если присутствует только постоянная регистрация
            if (isPermanentReg && !isTemporaryReg &&
                matchesActualAddress == GroupControls.MatchesAddressActualResidence.NotMatchesReg.GetHashCode())
            {
                // Residence was declared different from registration, so a permanent address equal
                // to the actual one is a contradiction.
                if (addressPermanentReg.Validate() && addressActualPersince.Validate() &&
                    Comparers.CompareRegistrationAddresses(addressPermanentReg, addressActualPersince))
                {
                    list.Add("Вы указали, что адрес фактического проживания не соответствует адресу регистрации. При данных параметрах, адрес постоянной регистрации не может совпадать с адресом фактического проживания.");
                }
            }

            // Mirror of the previous case for when only temporary registration is present.
            if (!isPermanentReg &&
                isTemporaryReg &&
                matchesActualAddress == GroupControls.MatchesAddressActualResidence.NotMatchesReg.GetHashCode())
            {
                // если указали, что регистрация не соотвествует адресу проживания
                //и указали, что адрес временной регистрации совпадает с адресом проживания
                if (addressTemporaryReg.Validate() && addressActualPersince.Validate() &&
                    Comparers.CompareRegistrationAddresses(addressTemporaryReg, addressActualPersince))
                {
                    list.Add("Вы указали, что адрес фактического проживания не соответствует адресу регистрации. При данных параметрах, адрес временной регистрации не может совпадать с адресом фактического проживания.");
                }
            }
            // Independent of the registration flags: the None code means the residence question
            // was left unanswered.
            if (matchesActualAddress == GroupControls.MatchesAddressActualResidence.None.GetHashCode())
            {
                //если не указано фактическое проживание
                list.Add("Не указаны сведения об адресе фактического проживания.");
            }

            //формируем список уникальных предупреждений
            message = list.Distinct().ToList();
            return list.Count > 0;
        }

        /// <summary>
        /// Getters are virtual so AddressMemberRule can point the same checks at family-member
        /// data.
        /// </summary>
        protected virtual DataClass.AddressSystemData GetAddressPermanentReg(DataClass.Model model)
        {
            return model.SelfTitleData.AddressInfo;
        }

        protected virtual DataClass.AddressSystemData GetAddressTemporaryReg(DataClass.Model model)
        {
            return model.SelfTitleData.TemporaryAddress;
        }

        protected virtual DataClass.AddressSystemData GetAddressActualPersince(DataClass.Model model)
        {
            return model.SelfTitleData.ActualAddress;
        }

        protected virtual bool GetIsPermanentAddress(DataClass.Model model)
        {
            return model.SelfTitleData.IsPermanentAddress;
        }

        protected virtual bool GetIsTemporaryAddress(DataClass.Model model)
        {
            return model.SelfTitleData.IsTemporaryAddress;
        }

        public virtual int GetMatchesActualAddress(DataClass.Model model)
        {
            return model.SelfTitleData.MatchActualAddressType;
        }
    }

    /// <summary>
    /// Has no constructor, so it uses AddressRule's and keeps the Name "Address". All six getters
    /// read FamilyMemberData; FamilyMemberChecker and ChildChecker use it.
    /// </summary>
    public class AddressMemberRule : AddressRule
    {
        protected override DataClass.AddressSystemData GetAddressPermanentReg(DataClass.Model model)
        {
            return model.FamilyMemberData.AddressInfo;
        }

        protected override DataClass.AddressSystemData GetAddressTemporaryReg(DataClass.Model model)
        {
            return model.FamilyMemberData.TemporaryAddress;
        }

        protected override DataClass.AddressSystemData GetAddressActualPersince(DataClass.Model model)
        {
            return model.FamilyMemberData.ActualAddress;
        }

        protected override bool GetIsPermanentAddress(DataClass.Model model)
        {
            return model.FamilyMemberData.IsPermanentAddress;
        }

        protected override bool GetIsTemporaryAddress(DataClass.Model model)
        {
            return model.FamilyMemberData.IsTemporaryAddress;
        }

        public override int GetMatchesActualAddress(DataClass.Model model)
        {
            return model.FamilyMemberData.MatchActualAddressType;
        }
    }
}
