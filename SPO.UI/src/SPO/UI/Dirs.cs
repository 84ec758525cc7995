/*
 * Holds all the reference directories the UI uses in one process-wide instance that is created
 * lazily and filled once from a single file. The first read of Instance runs the Lazy factory.
 * That factory calls the private constructor, which passes Const.SprFile to Load. Load builds the
 * XML-backed loader and pulls each directory into its own field. After that, each public property
 * returns the stored sequence or throws if its field is null, and each setter replaces the
 * sequence for every caller at once. Nothing in the class reloads the file, so the setters are the
 * only way to change a directory after startup.
 */
using System;
using System.Collections.Generic;

namespace SPO.UI
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to get an object. Every screen that
    /// reads these directories therefore shares the same field values.
    /// </summary>
    public class Dirs
    {

        #region поля
        /// <summary>
        /// Lazy with a value factory and the default thread-safety mode runs the factory at most
        /// once, even when several threads read Instance at the same time. If the constructor
        /// throws, for example because a loader fails on the file, Lazy caches that exception and
        /// rethrows it on every later read of Instance instead of retrying the load.
        /// </summary>
        private static Lazy<Dirs> m_Instance = new Lazy<Dirs>(() => { return new Dirs(); });

        /// <summary>
        /// Each field below holds one directory as returned by the matching loader call in Load,
        /// and the property of the same name exposes it. A field is null only if its loader
        /// returned null or a setter stored null, and in that case the property getter throws.
        /// </summary>
        private IEnumerable<Item2Prop> typeTransaction;
        private IEnumerable<Item2Prop> typeVehicle;
        private IEnumerable<Item2Prop> viewIncome;
        private IEnumerable<Item2Prop> viewIncome2;
        private IEnumerable<Item2Prop> viewIncome3;
        private IEnumerable<Item2Prop> typeSecurities;
        private IEnumerable<Item2Prop> typeOfPositions;
        /// <summary>
        /// The six fio_ fields use Item3PropString instead of Item2Prop to match the return type of
        /// their loaders, so code that reads them must expect the three-part item type.
        /// </summary>
        private IEnumerable<Item3PropString> fio_names;
        private IEnumerable<Item3PropString> fio_patronymic;
        private IEnumerable<Item3PropString> fio_names2;
        private IEnumerable<Item3PropString> fio_patronymic2;
        private IEnumerable<Item3PropString> fio_names3;
        private IEnumerable<Item3PropString> fio_patronymic3;
        private IEnumerable<Item2Prop> calculationBy;
        private IEnumerable<Item2Prop> reasonForThe;
        private IEnumerable<Item2Prop> creditorDebtor;
        private IEnumerable<Item2Prop> contentsOf;
        private IEnumerable<Item2Prop> basisUse;
        private IEnumerable<Item2Prop> typeUsage;
        private IEnumerable<Item2Prop> owner_ship;
        private IEnumerable<Item2Prop> org_legal_form;
        private IEnumerable<Item2Prop> carBrands;
        /// <summary>
        /// Fields with a 31 suffix, like those ending in 2, 3, 5, 6 or 7, are separate directories.
        /// Each one is filled by its own loader call and none is a slice of another.
        /// </summary>
        private IEnumerable<Item2Prop> garages31;
        private IEnumerable<Item2Prop> apartments31;
        private IEnumerable<Item2Prop> homesSpr31;
        private IEnumerable<Item2Prop> plots31;
        private IEnumerable<Item2Prop> typeOfProperty;
        private IEnumerable<Item2Prop> tod3;
        private IEnumerable<Item2Prop> securities;
        private IEnumerable<Item2Prop> securities2;
        private IEnumerable<Item2Prop> securities3;
        private IEnumerable<Item2Prop> tov2;
        private IEnumerable<Item2Prop> ore;
        private IEnumerable<Item2Prop> ore2;
        private IEnumerable<Item2Prop> ore3;
        private IEnumerable<Item2Prop> plots2;
        private IEnumerable<Item2Prop> part2Other;
        private IEnumerable<Item2Prop> tod2;
        private IEnumerable<Item2Prop> tod4;
        private IEnumerable<Item2Prop> baseOfAcquisition;
        private IEnumerable<Item2Prop> tod5;
        private IEnumerable<Item2Prop> sofwwyptp;
        private IEnumerable<Item2Prop> banks;
        private IEnumerable<Item2Prop> currencies;
        private IEnumerable<Item2Prop> typeAccount;
        private IEnumerable<Item2Prop> whoseData;
        private IEnumerable<Item2Prop> whoseData1;
        private IEnumerable<Item2Prop> unallocatedMetalAccounts;
        private IEnumerable<Item2Prop> typeIncome;
        /// <summary>
        /// Unlike the other fields, years is filled through LoadYears, which the base loader class
        /// implements itself. Its content therefore comes from the clock rather than the file,
        /// unless the XML loader overrides that method.
        /// </summary>
        private IEnumerable<Item2Prop> years;
        private IEnumerable<Item2Prop> viewIncome5;
        private IEnumerable<Item2Prop> viewIncome6;
        private IEnumerable<Item2Prop> viewIncome7;
    #endregion

        #region свойства

        /// <summary>
        /// Reading Instance is what triggers the one-time file load, so the first read can be slow
        /// and can throw. Later reads just return the object that is already built.
        /// </summary>
        public static Dirs Instance
        {
            get
            {
                // Value forces the Lazy factory on first use and returns the same object on every
                // call after that.
                return m_Instance.Value;
            }
        }

        /// <summary>
        /// The load runs inside construction. If Load throws, no instance is produced, so a Dirs
        /// object never exists unless Load has run to the end.
        /// </summary>
        private Dirs() {
            // Const.SprFile is the only source path. Load is private and this is its only call, so
            // this argument is where the file is chosen.
            this.Load(Const.SprFile);
        }

        /// <summary>
        /// Loads every directory in one pass, assigning each loader result straight to its field
        /// with no checks. A null result is stored as is and only surfaces when the matching
        /// property is read. An exception from any loader stops the pass and leaves the later
        /// fields unassigned, which makes the constructor fail.
        /// </summary>
        private void Load(string path)
        {
            // The concrete XML implementation is chosen here but held only as the abstract
            // FactoryLoadDirs type, so the calls below depend only on the abstract methods. The
            // loader is a local and is no longer referenced once Load returns.
            FactoryLoadDirs fact = new FactoryLoadDirsXmlImpl(path);

            // Each result is kept by reference in its field and handed out unchanged by the
            // getter, so callers enumerate exactly what the loader returned.
            apartments31 = fact.LoadApartments31();
            banks = fact.LoadBanks();
            basisUse = fact.LoadBasisUse();
            calculationBy = fact.LoadCalculationBy();
            carBrands = fact.LoadCarBrands();
            contentsOf = fact.LoadContentsOf();
            creditorDebtor = fact.LoadCreditorDebtor();
            currencies = fact.LoadCurrencies();
            // The FIO loaders come as three pairs of name and patronymic lists, and each call
            // fills its own field.
            fio_names = fact.LoadFIO_names();
            fio_names2 = fact.LoadFIO_names2();
            fio_names3 = fact.LoadFIO_names3();
            fio_patronymic = fact.LoadFIO_patronymic();
            fio_patronymic2 = fact.LoadFIO_patronymic2();
            fio_patronymic3 = fact.LoadFIO_patronymic3();
            garages31 = fact.LoadGarages31();
            homesSpr31 = fact.LoadHomesSpr31();
            ore = fact.LoadORE();
            ore2 = fact.LoadORE2();
            ore3 = fact.LoadORE3();
            org_legal_form = fact.LoadOrg_Legal_Form();
            owner_ship = fact.LoadOwner_ship();
            part2Other = fact.LoadPart2Other();
            plots2 = fact.LoadPlots2();
            plots31 = fact.LoadPlots31();
            reasonForThe = fact.LoadReasonForThe();
            securities = fact.LoadSecurities();
            securities2 = fact.LoadSecurities2();
            securities3 = fact.LoadSecurities3();
            sofwwyptp = fact.LoadSOFWWYPTP();
            tod2 = fact.LoadTOD2();
            tod3 = fact.LoadTOD3();
            tod4 = fact.LoadTOD4();
            baseOfAcquisition = fact.LoadBaseOfAcquisition();
            tod5 = fact.LoadTOD5();
            tov2 = fact.LoadTOV2();
            typeAccount = fact.LoadTypeAccount();
            typeIncome = fact.LoadTypeIncome();
            typeOfPositions = fact.LoadTypeOfPositions();
            typeOfProperty = fact.LoadTypeOfProperty();
            typeSecurities = fact.LoadTypeSecurities();
            typeTransaction = fact.LoadTypeTransaction();
            typeUsage = fact.LoadTypeUsage();
            typeVehicle = fact.LoadTypeVehicle();
            unallocatedMetalAccounts = fact.LoadUnallocatedMetalAccounts();
            viewIncome = fact.LoadViewIncome();
            viewIncome2 = fact.LoadViewIncome2();
            viewIncome3 = fact.LoadViewIncome3();
            whoseData = fact.LoadWhoseData();
            whoseData1 = fact.LoadWhoseData1();
            // years comes from LoadYears. FactoryLoadDirs shows how that list is built and how
            // each id relates to its year.
            years = fact.LoadYears();
            // The order of assignments does not matter to Dirs, because each call writes a
            // different field and Load reads none of them.
            viewIncome5 = fact.LoadViewIncome5();
            viewIncome6 = fact.LoadViewIncome6();
            viewIncome7 = fact.LoadViewIncome7();
        }

        /// <summary>
        /// Every directory property below follows the same pattern. The getter guards against a
        /// null field, and the setter stores any value, including null, replacing the directory for
        /// the whole application.
        /// </summary>
        public IEnumerable<Item2Prop> TypeTransaction
        {
            get
            {
                // Only null is rejected. An empty sequence passes this check and is returned, so a
                // directory that loaded with zero items raises no error.
                if (typeTransaction == null)
                {
                    // The plain Exception carries a Russian message meaning "directory
                    // TypeTransaction not found". Callers cannot catch it by a more specific type,
                    // so telling it apart from other failures means inspecting the message.
                    throw new Exception("Справочник TypeTransaction не найден.");
                }
                return typeTransaction;
            }
            // The setter does no validation. Assigning null here makes the next read of
            // TypeTransaction throw.
            set
            {
                typeTransaction = value;
            }
        }

        /// <summary>
        /// The directory name in each message matches the property name, so the text of a caught
        /// exception tells which directory was missing.
        /// </summary>
        public IEnumerable<Item2Prop> TypeVehicle
        {
            get
            {
                if (typeVehicle == null)
                {
                    throw new Exception("Справочник TypeVehicle не найден.");
                }
                return typeVehicle;
            }
            set
            {
                typeVehicle = value;
            }
        }

        /// <summary>
        /// ViewIncome, ViewIncome2, ViewIncome3 and the later ViewIncome5 to ViewIncome7 each have
        /// their own field and loader call. Replacing one of them leaves the others untouched.
        /// </summary>
        public IEnumerable<Item2Prop> ViewIncome
        {
            get
            {
                if (viewIncome == null)
                {
                    throw new Exception("Справочник ViewIncome не найден.");
                }
                return viewIncome;
            }
            set
            {
                viewIncome = value;
            }
        }

        public IEnumerable<Item2Prop> ViewIncome2
        {
            get
            {
                if (viewIncome2 == null)
                {
                    throw new Exception("Справочник ViewIncome2 не найден.");
                }
                return viewIncome2;
            }
            set
            {
                viewIncome2 = value;
            }
        }

        public IEnumerable<Item2Prop> ViewIncome3
        {
            get
            {
                if (viewIncome3 == null)
                {
                    throw new Exception("Справочник ViewIncome3 не найден.");
                }
                return viewIncome3;
            }
            set
            {
                viewIncome3 = value;
            }
        }

        public IEnumerable<Item2Prop> TypeSecurities
        {
            get
            {
                if (typeSecurities == null)
                {
                    throw new Exception("Справочник TypeSecurities не найден.");
                }
                return typeSecurities;
            }
            set
            {
                typeSecurities = value;
            }
        }

        public IEnumerable<Item2Prop> TypeOfPositions
        {
            get
            {
                if (typeOfPositions == null)
                {
                    throw new Exception("Справочник TypeOfPositions не найден.");
                }
                return typeOfPositions;
            }
            set
            {
                typeOfPositions = value;
            }
        }

        /// <summary>
        /// Returns Item3PropString items, unlike the Item2Prop directories around it, but keeps the
        /// same null guard and open setter.
        /// </summary>
        public IEnumerable<Item3PropString> FIO_names
        {
            get
            {
                if (fio_names == null)
                {
                    throw new Exception("Справочник FIO_names не найден.");
                }
                return fio_names;
            }
            // There is only one instance, so this replaces the FIO_names list for every caller of
            // Dirs.Instance.
            set
            {
                fio_names = value;
            }
        }

        public IEnumerable<Item3PropString> FIO_patronymic
        {
            get
            {
                if (fio_patronymic == null)
                {
                    throw new Exception("Справочник FIO_patronymic не найден.");
                }
                return fio_patronymic;
            }
            set
            {
                fio_patronymic = value;
            }
        }

        /// <summary>
        /// FIO_names2 and FIO_names3 each read only their own field and never fall back to
        /// FIO_names when it is null. The getter throws instead.
        /// </summary>
        public IEnumerable<Item3PropString> FIO_names2
        {
            get
            {
                if (fio_names2 == null)
                {
                    throw new Exception("Справочник FIO_names2 не найден.");
                }
                return fio_names2;
            }
            set
            {
                fio_names2 = value;
            }
        }

        public IEnumerable<Item3PropString> FIO_patronymic2
        {
            get
            {
                if (fio_patronymic2 == null)
                {
                    throw new Exception("Справочник FIO_patronymic2 не найден.");
                }
                return fio_patronymic2;
            }
            set
            {
                fio_patronymic2 = value;
            }
        }

        public IEnumerable<Item3PropString> FIO_names3
        {
            get
            {
                if (fio_names3 == null)
                {
                    throw new Exception("Справочник FIO_names3 не найден.");
                }
                return fio_names3;
            }
            set
            {
                fio_names3 = value;
            }
        }

        public IEnumerable<Item3PropString> FIO_patronymic3
        {
            get
            {
                if (fio_patronymic3 == null)
                {
                    throw new Exception("Справочник FIO_patronymic3 не найден.");
                }
                return fio_patronymic3;
            }
            set
            {
                fio_patronymic3 = value;
            }
        }

        public IEnumerable<Item2Prop> CalculationBy
        {
            get
            {
                if (calculationBy == null)
                {
                    throw new Exception("Справочник CalculationBy не найден.");
                }
                return calculationBy;
            }
            set
            {
                calculationBy = value;
            }
        }

        public IEnumerable<Item2Prop> ReasonForThe
        {
            get
            {
                if (reasonForThe == null)
                {
                    throw new Exception("Справочник ReasonForThe не найден.");
                }
                return reasonForThe;
            }
            set
            {
                reasonForThe = value;
            }
        }

        /// <summary>
        /// The getter returns the stored reference each time, so two reads give the same sequence
        /// object unless a setter ran in between.
        /// </summary>
        public IEnumerable<Item2Prop> CreditorDebtor
        {
            get
            {
                if (creditorDebtor == null)
                {
                    throw new Exception("Справочник CreditorDebtor не найден.");
                }
                return creditorDebtor;
            }
            set
            {
                creditorDebtor = value;
            }
        }

        public IEnumerable<Item2Prop> ContentsOf
        {
            get
            {
                if (contentsOf == null)
                {
                    throw new Exception("Справочник ContentsOf не найден.");
                }
                return contentsOf;
            }
            set
            {
                contentsOf = value;
            }
        }

        public IEnumerable<Item2Prop> BasisUse
        {
            get
            {
                if (basisUse == null)
                {
                    throw new Exception("Справочник BasisUse не найден.");
                }
                return basisUse;
            }
            set
            {
                basisUse = value;
            }
        }

        public IEnumerable<Item2Prop> TypeUsage
        {
            get
            {
                if (typeUsage == null)
                {
                    throw new Exception("Справочник TypeUsage не найден.");
                }
                return typeUsage;
            }
            set
            {
                typeUsage = value;
            }
        }

        /// <summary>
        /// The message for Owner_ship uses the lower-case field name owner_ship rather than the
        /// property name, and Org_Legal_Form below does the same. Code that matches on the message
        /// text must use these spellings.
        /// </summary>
        public IEnumerable<Item2Prop> Owner_ship
        {
            get
            {
                if (owner_ship == null)
                {
                    throw new Exception("Справочник owner_ship не найден.");
                }
                return owner_ship;
            }
            set
            {
                owner_ship = value;
            }
        }

        public IEnumerable<Item2Prop> Org_Legal_Form
        {
            get
            {
                if (org_legal_form == null)
                {
                    throw new Exception("Справочник org_legal_form не найден.");
                }
                return org_legal_form;
            }
            set
            {
                org_legal_form = value;
            }
        }

        public IEnumerable<Item2Prop> CarBrands
        {
            get
            {
                if (carBrands == null)
                {
                    throw new Exception("Справочник CarBrands не найден.");
                }
                return carBrands;
            }
            set
            {
                carBrands = value;
            }
        }

        public IEnumerable<Item2Prop> Garages31
        {
            get
            {
                if (garages31 == null)
                {
                    throw new Exception("Справочник Garages31 не найден.");
                }
                return garages31;
            }
            set
            {
                garages31 = value;
            }
        }

        public IEnumerable<Item2Prop> Apartments31
        {
            get
            {
                if (apartments31 == null)
                {
                    throw new Exception("Справочник Apartments31 не найден.");
                }
                return apartments31;
            }
            set
            {
                apartments31 = value;
            }
        }

        public IEnumerable<Item2Prop> HomesSpr31
        {
            get
            {
                if (homesSpr31 == null)
                {
                    throw new Exception("Справочник HomesSpr31 не найден.");
                }
                return homesSpr31;
            }
            set
            {
                homesSpr31 = value;
            }
        }

        public IEnumerable<Item2Prop> Plots31
        {
            get
            {
                if (plots31 == null)
                {
                    throw new Exception("Справочник Plots31 не найден.");
                }
                return plots31;
            }
            set
            {
                plots31 = value;
            }
        }

        public IEnumerable<Item2Prop> TypeOfProperty
        {
            get
            {
                if (typeOfProperty == null)
                {
                    throw new Exception("Справочник TypeOfProperty не найден.");
                }
                return typeOfProperty;
            }
            set
            {
                typeOfProperty = value;
            }
        }

        public IEnumerable<Item2Prop> TOD3
        {
            get
            {
                if (tod3 == null)
                {
                    throw new Exception("Справочник TOD3 не найден.");
                }
                return tod3;
            }
            set
            {
                tod3 = value;
            }
        }

        /// <summary>
        /// Securities, Securities2 and Securities3 are separate from TypeSecurities, and each
        /// getter checks only its own field.
        /// </summary>
        public IEnumerable<Item2Prop> Securities
        {
            get
            {
                if (securities == null)
                {
                    throw new Exception("Справочник Securities не найден.");
                }
                return securities;
            }
            set
            {
                securities = value;
            }
        }

        public IEnumerable<Item2Prop> Securities2
        {
            get
            {
                if (securities2 == null)
                {
                    throw new Exception("Справочник Securities2 не найден.");
                }
                return securities2;
            }
            set
            {
                securities2 = value;
            }
        }

        public IEnumerable<Item2Prop> Securities3
        {
            get
            {
                if (securities3 == null)
                {
                    throw new Exception("Справочник Securities3 не найден.");
                }
                return securities3;
            }
            set
            {
                securities3 = value;
            }
        }

        public IEnumerable<Item2Prop> TOV2
        {
            get
            {
                if (tov2 == null)
                {
                    throw new Exception("Справочник TOV2 не найден.");
                }
                return tov2;
            }
            set
            {
                tov2 = value;
            }
        }

        /// <summary>
        /// ORE, ORE2 and ORE3 were all loaded together in the constructor, so reading one does not
        /// cause any further loading.
        /// </summary>
        public IEnumerable<Item2Prop> ORE
        {
            get
            {
                if (ore == null)
                {
                    throw new Exception("Справочник ORE не найден.");
                }
                return ore;
            }
            set
            {
                ore = value;
            }
        }

        public IEnumerable<Item2Prop> ORE2
        {
            get
            {
                if (ore2 == null)
                {
                    throw new Exception("Справочник ORE2 не найден.");
                }
                return ore2;
            }
            set
            {
                ore2 = value;
            }
        }

        public IEnumerable<Item2Prop> ORE3
        {
            get
            {
                if (ore3 == null)
                {
                    throw new Exception("Справочник ORE3 не найден.");
                }
                return ore3;
            }
            set
            {
                ore3 = value;
            }
        }

        public IEnumerable<Item2Prop> Plots2
        {
            get
            {
                if (plots2 == null)
                {
                    throw new Exception("Справочник Plots2 не найден.");
                }
                return plots2;
            }
            set
            {
                plots2 = value;
            }
        }

        public IEnumerable<Item2Prop> Part2Other
        {
            get
            {
                if (part2Other == null)
                {
                    throw new Exception("Справочник Part2Other не найден.");
                }
                return part2Other;
            }
            set
            {
                part2Other = value;
            }
        }

        public IEnumerable<Item2Prop> TOD2
        {
            get
            {
                if (tod2 == null)
                {
                    throw new Exception("Справочник TOD2 не найден.");
                }
                return tod2;
            }
            set
            {
                tod2 = value;
            }
        }

        public IEnumerable<Item2Prop> TOD4
        {
            get
            {
                if (tod4 == null)
                {
                    throw new Exception("Справочник TOD4 не найден.");
                }
                return tod4;
            }
            set
            {
                tod4 = value;
            }
        }

        public IEnumerable<Item2Prop> BaseOfAcquisition
        {
            get
            {
                if (baseOfAcquisition == null)
                {
                    throw new Exception("Справочник BaseOfAcquisition не найден.");
                }
                return baseOfAcquisition;
            }
            set
            {
                baseOfAcquisition = value;
            }
        }

        public IEnumerable<Item2Prop> TOD5
        {
            get
            {
                if (tod5 == null)
                {
                    throw new Exception("Справочник TOD5 не найден.");
                }
                return tod5;
            }
            set
            {
                tod5 = value;
            }
        }

        public IEnumerable<Item2Prop> SOFWWYPTP
        {
            get
            {
                if (sofwwyptp == null)
                {
                    throw new Exception("Справочник SOFWWYPTP не найден.");
                }
                return sofwwyptp;
            }
            set
            {
                sofwwyptp = value;
            }
        }

        /// <summary>
        /// After the first load, directories are read from memory. Changes to the source file after
        /// startup are not seen unless a caller assigns a new sequence through this setter.
        /// </summary>
        public IEnumerable<Item2Prop> Banks
        {
            get
            {
                if (banks == null)
                {
                    throw new Exception("Справочник Banks не найден.");
                }
                return banks;
            }
            set
            {
                banks = value;
            }
        }

        /// <summary>
        /// Assigning here changes what later reads return, but a reader that already took the old
        /// sequence keeps enumerating that one.
        /// </summary>
        public IEnumerable<Item2Prop> Currencies
        {
            get
            {
                if (currencies == null)
                {
                    throw new Exception("Справочник Currencies не найден.");
                }
                return currencies;
            }
            set
            {
                currencies = value;
            }
        }

        public IEnumerable<Item2Prop> TypeAccount
        {
            get
            {
                if (typeAccount == null)
                {
                    throw new Exception("Справочник TypeAccount не найден.");
                }
                return typeAccount;
            }
            set
            {
                typeAccount = value;
            }
        }

        public IEnumerable<Item2Prop> WhoseData
        {
            get
            {
                if (whoseData == null)
                {
                    throw new Exception("Справочник WhoseData не найден.");
                }
                return whoseData;
            }
            set
            {
                whoseData = value;
            }
        }

        public IEnumerable<Item2Prop> WhoseData1
        {
            get
            {
                if (whoseData1 == null)
                {
                    throw new Exception("Справочник WhoseData1 не найден.");
                }
                return whoseData1;
            }
            set
            {
                whoseData1 = value;
            }
        }

        public IEnumerable<Item2Prop> UnallocatedMetalAccounts
        {
            get
            {
                if (unallocatedMetalAccounts == null)
                {
                    throw new Exception("Справочник UnallocatedMetalAccounts не найден.");
                }
                return unallocatedMetalAccounts;
            }
            set
            {
                unallocatedMetalAccounts = value;
            }
        }

        public IEnumerable<Item2Prop> TypeIncome
        {
            get
            {
                if (typeIncome == null)
                {
                    throw new Exception("Справочник TypeIncome не найден.");
                }
                return typeIncome;
            }
            set
            {
                typeIncome = value;
            }
        }

        /// <summary>
        /// Years normally holds the list built by LoadYears: newest year first, with each id equal
        /// to the year minus 1900.
        /// </summary>
        public IEnumerable<Item2Prop> Years
        {
            get
            {
                // The year list is computed once, when Dirs is created, so its newest entry stays
                // the year at that moment for as long as the process runs.
                if (years == null)
                {
                    throw new Exception("Справочник Years не найден.");
                }
                return years;
            }
            set
            {
                years = value;
            }
        }

        public IEnumerable<Item2Prop> ViewIncome5
        {
            get
            {
                if (viewIncome5 == null)
                {
                    throw new Exception("Справочник ViewIncome5 не найден.");
                }
                return viewIncome5;
            }
            set
            {
                viewIncome5 = value;
            }
        }

        public IEnumerable<Item2Prop> ViewIncome6
        {
            get
            {
                if (viewIncome6 == null)
                {
                    throw new Exception("Справочник ViewIncome6 не найден.");
                }
                return viewIncome6;
            }
            set
            {
                viewIncome6 = value;
            }
        }

        /// <summary>
        /// Adding a directory takes a field, a line in Load, an abstract loader in FactoryLoadDirs
        /// with an implementation in the XML loader, and a property that follows this pattern.
        /// </summary>
        public IEnumerable<Item2Prop> ViewIncome7
        {
            get
            {
                if (viewIncome7 == null)
                {
                    throw new Exception("Справочник ViewIncome7 не найден.");
                }
                return viewIncome7;
            }
            set
            {
                viewIncome7 = value;
            }
        }

        #endregion

    }
}
