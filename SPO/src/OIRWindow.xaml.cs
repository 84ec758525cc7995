/*
 * Dialog for entering or editing one other-income row. The constructor prepares the child section
 * controls and lookup lists, hides every section, and copies in an existing row's values if one is
 * given. Choosing an income type in TypeIncome decides which sections are shown and how the kind
 * of income is picked: either a sale/rent radio pair (Variant1/Variant2) or the ViewIncome list.
 * The chosen kind is kept in viewIncome and viewIncomeIndex, and Data builds the result from those
 * fields and the child controls. Save and Cancel only set DialogResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using SPO.Main;
using SPO.DataClass;

namespace SPO
{
   /// <summary>
   /// Interaction logic for OIRWindow.xaml
   /// </summary>
   public partial class OIRWindow : Window
   {
      private GlobalData gData;
      /// <summary>
      /// Kind of income as returned by Data. The radio handlers, GetChangedViewIncome and
      /// ShowSelectViewIncome write it, so Data does not read ViewIncome directly; null with index
      /// -1 means no kind is chosen.
      /// </summary>
      private string viewIncome = null;
      private int viewIncomeIndex = -1;

      /// <summary>
      /// Created on the first ExpandAll click and reused afterwards.
      /// </summary>
      ExpandCollapse EC = null;
      public OIRWindow( GlobalData AGlobalData, List<string> ListSprs, OtherIncomeRow Item )
      {
         InitializeComponent();
         gData = AGlobalData;
         // Each section control receives the shared data before any Data is assigned to it further
         // down.
         informationVehicle.Init( gData );
         personReleasedSecurity.Init( gData );
         informationSecurities.Init( gData );
         propertyInformation.Init( gData );
         currency.Init( gData );

         propertyInformation.addrSys.IsDopInfoRequild = false;
         personReleasedSecurity.addrSys.IsDopInfoRequild = false;
         // Every section starts hidden; only a type selection makes one visible again.
         ShowHidePropertyInformation( false );
         ShowHideInformationVehicle( false );
         ShowHideInformationSecurities( false );
         ShowHidePersonReleasedSecurity( false );

         Variant2.Visibility = Visibility.Visible;
         // Starts in sale/rent mode, which also sets viewIncome to the sale text with index 0
         // through Variant1_Checked.
         ShowSelectViewIncome( true );

         // Without DataSetSprs both combo boxes stay empty.
         if ( gData.DataSetSprs != null )
         {
            Const.FillComboBox( TypeIncome, gData.DataSetSprs.TypeIncome );
            Const.FillComboBox( ViewIncome, gData.DataSetSprs.ViewIncome2 );
         }

         if ( Item != null )
         {
            TypeIncome.Text = Item.Data.TypeIncome;
            // The index is set after the text, so a stored index wins over the text when they
            // disagree.
            TypeIncome.SelectedIndex = Item.Data.TypeIncomeIndex;
            // The mode is read from the row height, so it reflects whatever layout is current at
            // this point rather than the stored type.
            if ( IsShowSelectViewIncome )
            {
               // Any stored index of 0 or below, including -1, selects the sale button; 1 or more
               // selects rent.
               if ( Item.Data.ViewIncomeIndex <= 0 )
                  Variant1.IsChecked = true;
               else
                  Variant2.IsChecked = true;
            }
            else
            {
               ViewIncome.Text = Item.Data.ViewIncome;
               ViewIncome.SelectedIndex = Item.Data.ViewIncomeIndex;
            }
            propertyInformation.Data = Item.Data.Property;
            informationVehicle.Data = Item.Data.Vehicle;
            // The vehicle type is editable only when an existing row is loaded.
            informationVehicle.EnableTypeVehicle = true;
            informationSecurities.Data = Item.Data.Securities;
            personReleasedSecurity.Data = Item.Data.ReleasedSecurity;
            currency.Data = Item.Data.Currency;
            dopinfo.Text = Item.Data.AdditionalInfo;
         }
      }

      /// <summary>
      /// Hiding a section collapses it, disables it and sets its grid row to 0 pixels, so it takes
      /// no space; showing it restores an Auto row. The other three ShowHide methods follow the
      /// same pattern for their own control and row.
      /// </summary>
      private void ShowHidePropertyInformation( bool flag )
      {
         if ( flag == true )
         {
            propertyInformation.Visibility = Visibility.Visible;
            propertyInformation.IsEnabled = true;
            RowPropertyInformation.Height = GridLength.Auto;
         }
         else
         {
            propertyInformation.Visibility = Visibility.Collapsed;
            propertyInformation.IsEnabled = false;
            RowPropertyInformation.Height = new GridLength( 0, GridUnitType.Pixel );
         }
      }

      private void ShowHideInformationVehicle( bool flag )
      {
         if ( flag == true )
         {
            informationVehicle.Visibility = Visibility.Visible;
            informationVehicle.IsEnabled = true;
            RowInformationVehicle.Height = GridLength.Auto;
         }
         else
         {
            informationVehicle.Visibility = Visibility.Collapsed;
            informationVehicle.IsEnabled = false;
            RowInformationVehicle.Height = new GridLength( 0, GridUnitType.Pixel );
         }
      }

      private void ShowHideInformationSecurities( bool flag )
      {
         if ( flag == true )
         {
            informationSecurities.Visibility = Visibility.Visible;
            informationSecurities.IsEnabled = true;
            RowInformationSecurities.Height = GridLength.Auto;
         }
         else
         {
            informationSecurities.Visibility = Visibility.Collapsed;
            informationSecurities.IsEnabled = false;
            RowInformationSecurities.Height = new GridLength( 0, GridUnitType.Pixel );
         }
      }

      private void ShowHidePersonReleasedSecurity( bool flag )
      {
         if ( flag == true )
         {
            personReleasedSecurity.Visibility = Visibility.Visible;
            personReleasedSecurity.IsEnabled = true;
            RowPersonReleasedSecurity.Height = GridLength.Auto;
         }
         else
         {
            personReleasedSecurity.Visibility = Visibility.Collapsed;
            personReleasedSecurity.IsEnabled = false;
            RowPersonReleasedSecurity.Height = new GridLength( 0, GridUnitType.Pixel );
         }
      }

      /// <summary>
      /// Setting DialogResult closes a window opened with ShowDialog; the caller then reads Data.
      /// </summary>
      private void BtSave_Click( object sender, RoutedEventArgs e )
      {
         DialogResult = true;
      }
      private void BtCancel_Click( object sender, RoutedEventArgs e )
      {
         DialogResult = false;
      }

      /// <summary>
      /// Write-only: there is no getter, so the size applied to the children cannot be read back
      /// here.
      /// </summary>
      public int SetChildFontSize
      {
         set
         {
            labelTypeIncome.FontSize = value;
            TypeIncome.FontSize      = value;
            Variant1.FontSize        = value;
            Variant2.FontSize        = value;
            ViewIncome.FontSize      = value;
            labelViewIncome.FontSize = value;

            personReleasedSecurity.FontSize = value;
            propertyInformation.FontSize    = value;
            informationVehicle.FontSize     = value;
            informationSecurities.FontSize  = value;
            currency.FontSize               = value;
            labeldopinfo.FontSize           = value;
            dopinfo.FontSize                = value;

            mark1.FontSize = value;
            mark2.FontSize = value;
            mark3.FontSize = value;
         }
      }

      /// <summary>
      /// Each read builds a new object from the current control state and the two view-income
      /// fields.
      /// </summary>
      public OtherIncomeRowData Data
      {
         get
         {
            return new OtherIncomeRowData
            {
               TypeIncome = TypeIncome.Text,
               TypeIncomeIndex = TypeIncome.SelectedIndex,
               ViewIncome = viewIncome,
               ViewIncomeIndex = viewIncomeIndex,
               Property = propertyInformation.Data,
               Vehicle = informationVehicle.Data,
               Securities = informationSecurities.Data,
               ReleasedSecurity = personReleasedSecurity.Data,
               Currency = currency.Data,
               AdditionalInfo = dopinfo.Text
            };
         }
      }

      private void Window_Loaded( object sender, RoutedEventArgs e )
      {
         // Expander states are applied after load, copying each control's IsExpand flag into its
         // expander.
         WinPos.Calc( this );

         propertyInformation.expander.IsExpanded  = propertyInformation.IsExpand;
         informationVehicle.expander.IsExpanded   = informationVehicle.IsExpand;
         informationSecurities.expander.IsExpanded  = informationSecurities.IsExpand;
         personReleasedSecurity.expander.IsExpanded = personReleasedSecurity.IsExpand;
         currency.expander.IsExpanded = currency.IsExpand;

      }

      private void ExpandAll_Click( object sender, RoutedEventArgs e )
      {
         // The list of five expanders is fixed when EC is built, so the same instance handles
         // every later click.
         if ( EC == null )
         {
            EC = new ExpandCollapse( new List<Expander>(
                                          new[]
                                     {
                                        propertyInformation.expander,
                                        informationVehicle.expander,
                                        informationSecurities.expander,
                                        personReleasedSecurity.expander,
                                        currency.expander
                                     }
                                   ) );
         }
         if ( EC == null )
            return;
         EC.DoIt();
      }

      private void TypeIncome_onSelectionChanged( object sender, SelectionChangedEventArgs e )
      {
         // All sections are hidden first so that only the ones for the new type end up visible.
         ShowHidePropertyInformation( false );
         ShowHideInformationVehicle( false );
         ShowHideInformationSecurities( false );
         ShowHidePersonReleasedSecurity( false );

         propertyInformation.addrSys.IsDopInfoRequild = false;
         personReleasedSecurity.addrSys.IsDopInfoRequild = false;
         // Index 0 shows property and 1 shows vehicle, both with the sale/rent choice. Index 2
         // shows securities and issuer with the ViewIncome2 list. Index 3 shows only the
         // ViewIncome3 list. Indexes 4 and 5 show the payer, kept in ReleasedSecurity, with no
         // list of kinds; 4 has no kind at all. Anything else, including -1, shows the sale/rent
         // choice and no section.
         switch ( TypeIncome.SelectedIndex )
         {
            case 0:
               {
                  ShowSelectViewIncome( true );
                  ShowHidePropertyInformation( true );
                  break;
               }
            case 1:
               {
                  ShowSelectViewIncome( true );
                  ShowHideInformationVehicle( true );
                  break;
               }
            case 2:
               {
                  // The list is refilled before the mode switch, so the reset of viewIncome to
                  // null and -1 in ShowSelectViewIncome comes last and Data starts with no kind
                  // until one is picked.
                  ShowHideInformationSecurities( true );
                  ShowHidePersonReleasedSecurity( true );
                  Const.FillComboBox( ViewIncome, gData.DataSetSprs.ViewIncome2 );
                  ShowSelectViewIncome( false );
                  break;
               }
            case 3:
               {
                  ShowSelectViewIncome( false );
                  Const.FillComboBox( ViewIncome, gData.DataSetSprs.ViewIncome3 );
                  break;
               }
            case 4:
            case 5:
               {
                  // Clearing the list leaves no choice from an earlier type behind.
                  ViewIncome.Clear();
                  ShowSelectViewIncome( false );
                  ShowHidePersonReleasedSecurity( true );
                  if ( TypeIncome.SelectedIndex == 4 )
                  {
                     // ShowSelectViewIncome(false) has just set this row to Auto; index 4 puts it
                     // back to 0 pixels and hides the list.
                     ViewIncomeRowGrid.Height = new GridLength( 0, GridUnitType.Pixel );
                     ViewIncome.Visibility    = Visibility.Collapsed;
                  }
                  break;
               }
            default:
               ShowSelectViewIncome( true );
               break;
         }
      }

      private void ShowSelectViewIncome( bool value )
      {
         if ( value )
         {
            // True selects sale/rent mode: the list row goes to 0 pixels and the radio row becomes
            // Auto. IsShowSelectViewIncome depends on these heights.
            ViewIncomeRowGrid.Height       = new GridLength( 0, GridUnitType.Pixel );
            SelectViewIncomeRowGrid.Height = GridLength.Auto;
            ViewIncome.Visibility          = Visibility.Collapsed;
            Variant1.Visibility            = Visibility.Visible;
            Variant2.Visibility            = Visibility.Visible;
            Variant1.IsChecked             = true;
            // Called directly because Checked is raised only when IsChecked changes; if Variant1
            // was already checked the fields would otherwise keep their old values.
            Variant1_Checked( this, new RoutedEventArgs() );

         }
         else
         {
            ViewIncomeRowGrid.Height       = GridLength.Auto;
            SelectViewIncomeRowGrid.Height = new GridLength( 0, GridUnitType.Pixel );
            // Leaving sale/rent mode drops the radio choice, so Data reports no kind until the
            // list changes.
            viewIncome                     = null;
            viewIncomeIndex                = -1;
            ViewIncome.Visibility          = Visibility.Visible;
            Variant1.Visibility            = Visibility.Collapsed;
            Variant2.Visibility            = Visibility.Collapsed;
         }
      }
      private bool IsShowSelectViewIncome
      {
         // The row height serves as the mode flag; any other code that changes it also changes
         // this answer.
         get { return SelectViewIncomeRowGrid.Height == GridLength.Auto; }
      }

      private void Variant1_Checked( object sender, RoutedEventArgs e )
      {
         // Index 0 pairs with this sale text, which is how the constructor maps a stored index of
         // 0 or below to Variant1.
         viewIncome = "Доход, полученный от продажи";
         viewIncomeIndex = 0;
      }
      private void Variant2_Checked( object sender, RoutedEventArgs e )
      {
         // Index 1 pairs with the rent text; a stored index of 1 or more maps back to Variant2.
         viewIncome = "Доход, полученный от сдачи в аренду";
         viewIncomeIndex = 1;
      }
      private void ViewIncome_onSelectionChanged( object sender, SelectionChangedEventArgs e )
      {
         GetChangedViewIncome();
      }

      private void ViewIncome_onTextChanged( object sender, TextChangedEventArgs e )
      {
         // Typing also updates the fields, so a typed kind reaches Data even when no list item is
         // selected.
         GetChangedViewIncome();
      }

      private void GetChangedViewIncome()
      {
         // Text and index are copied together; typed text that matches no item keeps whatever
         // SelectedIndex the combo reports, for example -1.
         viewIncome      = ViewIncome.Text;
         viewIncomeIndex = ViewIncome.SelectedIndex;
      }
   }
}
