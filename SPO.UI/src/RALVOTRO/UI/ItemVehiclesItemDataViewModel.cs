/*
 * Exposes a read-only header view of one CarItemData: vehicle description, property type and
 * registration, plus flags that select which error banner to show from the item's errorType and
 * the message to go with it. The constructor needs the item and a
 * VehiclesItemDataViewModelParameter, from which it keeps the CarItemCls.
 */
using RALVOTRO.DataClass;
using RALVOTRO.Framework.DevelopmentToolKIT.Core.Mvvm.ViewModel;
using RALVOTRO.Framework.DevelopmentToolKIT.Core.Validation;
using RALVOTRO.Framework.DevelopmentToolKIT.Data.Contract.Core;
using RALVOTRO.Framework.DevelopmentToolKIT.Windows.Controls.View.InfoMessage;
using System;
using System.Linq.Expressions;

namespace RALVOTRO.UI
{
    public class ItemVehiclesItemDataViewModel : ViewModelBaseChildVisualizer<CarItemData>
    {
        private CarItemCls carItemCls;
        public ItemVehiclesItemDataViewModel(CarItemData carItemData, object parameter)
            : base(carItemData, parameter)
        {
            // The base constructor has already received the item by this point; the string passed
            // here becomes the exception's parameter name.
            if (carItemData == null)
            {
                throw new ArgumentNullException("ItemVehicleItemDataViewModel.CarItemData not to be null");
            }

            // This is a direct cast, so a parameter of another type throws InvalidCastException,
            // while a null parameter gets through the cast and fails on the next line with
            // NullReferenceException.
            VehiclesItemDataViewModelParameter vehiclesItemDataViewModelParameter = (VehiclesItemDataViewModelParameter)parameter;
            carItemCls = vehiclesItemDataViewModelParameter.CarItemCls;
        }

        public string HeaderVehicleInfo
        {
            get{
                return Item.GetCarDesc();
            }
        }

        public string HeaderPropertyType
        {
            get{
                return Item.GetTOP();
            }
        }

        public string HeaderRegistration
        {
            get
            {
                return Item.Vehicle.Registration;
            }
        }

        public bool IsShowErrorUnfilledCarItemData
        {
            get
            {
                // Each of the three flags compares the same errorType field against a different
                // ErrorType value.
                return Item.errorType.Equals(ErrorType.UNFILLED);
            }
        }
        public bool IsShowErrorDateValidCarItemData
        {
            get
            {
                return Item.errorType.Equals(ErrorType.UNVALID);
            }
        }
        public bool IsShowErrorIncorrectFormatValidCarItemData
        {
            get
            {
                return Item.errorType.Equals(ErrorType.INCORRECT);
            }
        }
        public string ErrorMessageHeaderCarItemData
        {
           get
           {
              // This is shown together with whichever error flag is set.
              return Item.errorMessage;
           }
        }
        
        public override void InitializeCheckErrors()
        {
        }
    }
}    
