/*
 * Builds the editor for one CarItemData, together with the parameter object that carries its title
 * and class. The constructor copies the class onto the item, wraps Item.Vehicle and Item.Property
 * in two child view models, and clears and locks the vehicle type field. It then starts error
 * checking in both children. The modified state combines this editor's own flag with the
 * children's: reading it is true if any of the three is set, and writing it pushes the same value
 * to all three.
 */
using RALVOTRO.DataClass;
using RALVOTRO.Framework.DevelopmentToolKIT.Core.Mvvm.ViewModel;
using RALVOTRO.Framework.DevelopmentToolKIT.Windows.Controls.View.InfoMessage;
using System;

namespace RALVOTRO.UI
{
    /// <summary>
    /// Both vehicle view models cast their object parameter to this type. Header becomes the editor
    /// Title, and CarItemCls is the class assigned to the item.
    /// </summary>
    public class VehiclesItemDataViewModelParameter
    {
        public VehiclesItemDataViewModelParameter(string header, CarItemCls carItemCls)
        {
            Header = header;
            CarItemCls = carItemCls;
        }

        public string Header { get; private set; }
        public CarItemCls CarItemCls { get; private set; }
    }

    public class VehiclesItemDataViewModel : ViewModelBaseChildEditor<CarItemData>
    {
        private InformationVehicleDataViewModel informationVehicleDataViewModel;
        private TypePropertyDataViewModel typePropertyDataViewModel;

        public VehiclesItemDataViewModel(CarItemData carItemData, object parameter)
            : base(carItemData, parameter)
        {
            if(carItemData == null)
            {
                throw new ArgumentNullException("VehiclesItemDataViewModel.CarItemData not to be null");
            }

            // This cast has the same behaviour as the one in the header view model: a wrong type
            // throws InvalidCastException, and a null parameter fails on the next line.
            VehiclesItemDataViewModelParameter vehiclesItemDataViewModelParameter = (VehiclesItemDataViewModelParameter)parameter;

            Title = vehiclesItemDataViewModelParameter.Header;
            // The item's Class is overwritten here before the child view models are built.
            Item.Class = vehiclesItemDataViewModelParameter.CarItemCls;
            // The children wrap the Vehicle and Property objects as they are at this point. A
            // later replacement through VehicleData does not rebuild
            // informationVehicleDataViewModel.
            informationVehicleDataViewModel = new InformationVehicleDataViewModel(Item.Vehicle);
            typePropertyDataViewModel = new TypePropertyDataViewModel(Item.Property);
            informationVehicleDataViewModel.Type = null;
            informationVehicleDataViewModel.TypeEnabled = false;

            // This runs after both children are assigned. The null checks inside
            // InitializeCheckErrors keep it from failing if it is reached before that.
            InitializeCheckErrors();
        }

        public object ContentInformationVehicleData
        {
            get{
                return informationVehicleDataViewModel;
            }
        }

        public object ContentPropertyType
        {
            get{
                return typePropertyDataViewModel;
            }
        }

        public InformationVehicleData VehicleData
        {
            get
            {
                return Item.Vehicle;
            }

            private set
            {
                // This is a reference comparison. Assigning the same instance does nothing; a new
                // instance raises the notification, then runs Validate, then marks only this
                // editor's own flag as modified.
                if (Item.Vehicle != value)
                {
                    Item.Vehicle = value;
                    NotifyPropertyChanged("VehicleData");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledVehicleData
        {
            get
            {
                // This reads the vehicle-specific error fields, which are separate from the
                // errorType and errorMessage used by the header view model.
                return Item.Vehicle_errorType.Equals(ErrorType.UNFILLED);
            }
        }
        public string ErrorMessageVehicleData
        {
            get
            {
                return Item.Vehicle_errorMessage;
            }
        }
        public string HeaderDisplayName
        {
            get
            {
                return Item.DisplayName;
            }
        }
        
        public override void InitializeCheckErrors()
        {
            if (informationVehicleDataViewModel != null)
            {
                informationVehicleDataViewModel.InitializeCheckErrors();
            }
            if (typePropertyDataViewModel != null)
            {
                typePropertyDataViewModel.InitializeCheckErrors();
            }
        }

        public override bool IsModifed
        {
            get
            {
                // If only the property child has been edited, this returns true even though the
                // base flag is still false.
                return base.IsModifed || 
                        (informationVehicleDataViewModel != null && informationVehicleDataViewModel.IsModifed) ||
                        (typePropertyDataViewModel != null && typePropertyDataViewModel.IsModifed);
            }
            set
            {
                // Setting false clears all three flags, so the getter returns false afterwards.
                // Setting true marks all three.
                base.IsModifed = value;
                if(informationVehicleDataViewModel != null)
                {
                    informationVehicleDataViewModel.IsModifed = value;
                }
                if (typePropertyDataViewModel != null)
                {
                    typePropertyDataViewModel.IsModifed = value;
                }
            }
        }
    }
}    
