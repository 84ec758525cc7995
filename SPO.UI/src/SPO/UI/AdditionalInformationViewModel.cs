/*
 * Wraps an AdditionalInformation record for an editing view and exposes INN and SNILS as bindable
 * properties, each with error flags, an error message and a header; SNILS also has an input
 * watermark. Each setter writes to the wrapped item, raises change notification, re-runs Validate
 * and marks the model modified. InitializeCheckErrors registers this view model as the item's
 * notified view and maps item field names to view property names, so validation results on the
 * item can be routed to the matching properties here.
 */
using System;
using System.Linq;
using System.Windows;
using SPO.ControlLibraryGreen;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI
{
  public class AdditionalInformationViewModel : ViewModelBaseGeneric<AdditionalInformation>
  {
    public AdditionalInformationViewModel(string header, AdditionalInformation additionalInformation)
      : base(additionalInformation, null)
    {

      // The check runs after the base constructor has already received the argument, so a null
      // item reaches the base before this exception is thrown.
      if (additionalInformation == null)
        throw new ArgumentNullException("AdditionalInformation in AdditionalInformationViewModel not to be null");

      Title = header;
    }
    
    #region INN


    public string INN
    {
      get
      {
        return Item.INN;
      }
      set
      {
        if (Item.INN != value)
        {
          Item.INN = value;
          NotifyPropertyChanged("INN");
          Validate();
          SetIsModifedTrue();
        }
      }
    }

    public bool IsShowErrorUnfilledINN
    {
      get
      {
        return Item.INN_errorType == ErrorType.Unfilled;
      }
    }

    public bool IsShowErrorIncorrectINN
    {
      get
      {
        return Item.INN_errorType == ErrorType.NotCorrect;
      }
    }

    public string ErrorMessageINN
    {
      get
      {
        return Item.INN_errorMessage;
      }
    }

    public string HeaderINN
    {
      get { return "ИНН"; }
    }

    private string tempSNILS = string.Empty;

    public string SNILS
    {
      get
      {
        // A non-empty stored SNILS wins; otherwise the last text typed, kept in tempSNILS, is
        // shown.
        return !string.IsNullOrEmpty(Item.SNILS) ? Item.SNILS : tempSNILS;
      }
      set
      {
        // A value containing "_" is held only in tempSNILS and the item's SNILS is cleared, so
        // validation sees an empty SNILS while the getter still returns the typed text.
        if ((tempSNILS != value) && value.Contains("_"))
        {
          tempSNILS = value;
          Item.SNILS = string.Empty;
          NotifyPropertyChanged("SNILS");
          Validate();
          IsModifed = true;
        }
        else
          if (tempSNILS != value)
          {
            Item.SNILS = value;
            tempSNILS = value;
            NotifyPropertyChanged("SNILS");
            Validate();
            SetIsModifedTrue();
          }
      }
    }

    public bool IsShowErrorUnfilledSNILS
    {
      get
      {
        return Item.SNILS_errorType == ErrorType.Unfilled;
      }
    }

    public bool IsShowErrorIncorrectSNILS
    {
      get
      {
        return Item.SNILS_errorType == ErrorType.NotCorrect;
      }
    }

    public string ErrorMessageSNILS
    {
      get
      {
        return Item.SNILS_errorMessage;
      }
    }

    public string HeaderSNILS
    {
      get { return "СНИЛС"; }
    }

    public string WatermarkSNILS
    {
      get { return "123-456-789-01"; }
    }
    #endregion

    /// <summary>
    /// Assigning isExpanded directly changes the value without raising a change notification;
    /// IsExpanded raises one.
    /// </summary>
    public bool isExpanded { get; set; }

    public bool IsExpanded 
    {
      get
      {
        return isExpanded;
      }
      set
      {
        isExpanded = value;
        NotifyPropertyChanged("IsExpanded");
      }
    }


    public string Descriptions
    {
      get { return "Укажите ИНН и/или СНИЛС"; }
    }
    
    public override void InitializeCheckErrors()
    {
      // Each entry pairs a data field with a view property, separated by "@". Clearing first keeps
      // repeated calls from adding duplicate pairs.
      Item.NotifiedView = this;
      Item.DataVSViewProps.Clear();
      Item.DataVSViewProps.Add("INN@INN");
      Item.DataVSViewProps.Add("SNILS@SNILS");
    }
  }
}
