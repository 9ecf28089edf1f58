using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SynoDor.DataMatrix;
using SynoDor.QrCode;
using Fluent;
using Control = System.Windows.Controls.Control;

namespace SynoDor
{
    /// <summary>
    ///   Interaction logic for RibbonBarcodeTab.xaml.
    /// </summary>
    internal partial class RibbonBarcodeTab : Fluent.RibbonTabItem
    {
        /// <summary>
        ///   Symbology Property
        /// </summary>
        public Symbology Symbology { get; set; }

        /// <summary>
        ///   Counts the tabs, to give each tab's text position buttons a group name of their own
        /// </summary>
        private static int _tabCount;

        public RibbonBarcodeTab()
        {
            InitializeComponent();
            // A group name is shared by the whole ribbon and all 16 tabs come from this XAML, so
            // each tab numbers its own group; only one position button per tab is checked.
            string groupName = "BarcodeTextAlign" + (++_tabCount);
            BarcodeTextAlignTopLeft.GroupName = groupName;
            BarcodeTextAlignTopCenter.GroupName = groupName;
            BarcodeTextAlignTopRight.GroupName = groupName;
            BarcodeTextAlignBottomLeft.GroupName = groupName;
            BarcodeTextAlignBottomCenter.GroupName = groupName;
            BarcodeTextAlignBottomRight.GroupName = groupName;
            Loaded += OnLoaded;
        }
        /// <summary>
        ///   Event fires when the tab appears in the ribbon
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "routedEventArgs"></param>

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            SetSymbologySpecificSettings();
        }

        /// <summary>
        ///   Update the display to match the object state.
        /// </summary>

        private void SetSymbologySpecificSettings()
        {
            //Universal in scope

            BarcodeTextGroupBox.Visibility = Visibility.Visible;

            //Others may not apply depending on readbility and symbol attributes

            Code11GroupBox.Visibility = Visibility.Collapsed;
            // Every option group is collapsed first, so that only the groups for the current
            // symbology are left visible when this runs again.
            Code39CheckDigitGroupBox.Visibility = Visibility.Collapsed;
            Code39ExtendedCheckDigitGroupBox.Visibility = Visibility.Collapsed;
            Code128GroupBox.Visibility = Visibility.Collapsed;
            Gs1128GroupBox.Visibility = Visibility.Collapsed;
            Interleaved2Of5CheckDigitGroupBox.Visibility = Visibility.Collapsed;
            Standard2Of5CheckDigitGroupBox.Visibility = Visibility.Collapsed;
            MsiPlesseyCheckDigitGroupBox.Visibility = Visibility.Collapsed;
            UpcEanAddOnGroupBox.Visibility = Visibility.Collapsed;
            QrCodeSizeGroupBox.Visibility = Visibility.Collapsed;
            DataMatrixSizeGroupBox.Visibility = Visibility.Collapsed;

            // Symbology must be set before the tab loads. Any value without a case here throws, so
            // a new symbology needs its own case or the tab fails on load.
            switch (this.Symbology)
            {
                case Symbology.Codabar:
                    {
                        Header = "Codabar";
                        break;
                    }
                case Symbology.Code11:
                    {
                        Header = "Code 11";
                        Code11GroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Code39:
                    {
                        Header = "Code 39";
                        Code39CheckDigitGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Code39Extended:
                    {
                        Header = "Code 39 Extended";
                        Code39ExtendedCheckDigitGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Code93:
                    {
                        Header = "Code 93";
                        break;
                    }
                case Symbology.Code128:
                    {
                        Header = "Code 128";
                        Code128GroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Gs1128:
                    {
                        Header = "GS1-128";
                        Gs1128GroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Interleaved2Of5:
                    {
                        Header = "Interleaved 2 of 5";
                        Interleaved2Of5CheckDigitGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.MsiPlessey:
                    {
                        Header = "MSI Plessey";
                        MsiPlesseyCheckDigitGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Standard2Of5:
                    {
                        Header = "Standard 2 of 5";
                        Standard2Of5CheckDigitGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.UpcA:
                    {
                        Header = "UPC-A";
                        // The text options are hidden for this symbology, but its add-on group is
                        // shown.
                        BarcodeTextGroupBox.Visibility = Visibility.Collapsed; // it will be there by default
                        UpcEanAddOnGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.UpcE:
                    {
                        Header = "UPC-E";
                        BarcodeTextGroupBox.Visibility = Visibility.Collapsed; // it will be there by default
                        UpcEanAddOnGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Ean13:
                    {
                        Header = "EAN-13";
                        BarcodeTextGroupBox.Visibility = Visibility.Collapsed; // it will be there by default
                        UpcEanAddOnGroupBox.Visibility = Visibility.Visible;
                        break;
                    }
                case Symbology.Ean8:
                    {
                        Header = "EAN-8";
                        BarcodeTextGroupBox.Visibility = Visibility.Collapsed; // it will be there by default
                        break;
                    }
                case Symbology.QrCode:
                    {
                        Header = "QR Code";
                        // Two-dimensional symbols have no bar height, so the height spinner is
                        // hidden. The X dimension stays visible as the module size.
                        BarHeightSpinner.Visibility = Visibility.Collapsed;
                        QrCodeSizeGroupBox.Visibility = Visibility.Visible;
                        // The version list is built only when the symbology is QR Code, so the
                        // other symbologies do not pay for it.
                        LoadQrCodeCombos();
                        break;
                    }
                case Symbology.DataMatrix:
                    {
                        Header = "Data Matrix";
                        BarHeightSpinner.Visibility = Visibility.Collapsed;
                        DataMatrixSizeGroupBox.Visibility = Visibility.Visible;
                        LoadDataMatrixCombos();
                        break;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        ///   Handle given type of barcodes with dropdowns - just a little more than adding the items to the collection, add casting, etc to prepare the objects for the single method
        /// </summary>

        private void LoadQrCodeCombos()
        {
            // The list is cleared first because Loaded can fire again when the tab is shown again;
            // without this the 40 versions would be appended twice.
            QrCodeSize.Items.Clear();

            // Versions run from 1 to 40, and the item at index i-1 is version i.
            // QrCodeSize_SelectionChanged relies on this order.
            for (int i = 1; i <= 40; i++)
            {
               int size = QrSymbolInfo.ModuleSizeForVersion(i);

                //I'll spare us from jokes about pad characters. ALIGNMENT is about the only thing that I care about here, team! Alignmenet!

                if (i < 10)
                {
                    // A leading space pads one-digit versions so their sizes line up with
                    // two-digit ones, for example " 5 (...)" above "12 (...)".
                    QrCodeSize.Items.Add(" " + i.ToString() + " " + "("  + size.ToString() + " x " + size.ToString() + ")");
                }
                else
                {
                    QrCodeSize.Items.Add(i.ToString() + " " + "(" + size.ToString() + " x " + size.ToString() + ")");
                }
            }
        }

        /// <summary>
        /// Set up the items collection for a Data Matrix specific attribute, square sizes
        /// </summary>
        private void LoadDataMatrixCombos()
        {
            // Loaded can fire again; the list is bound only once, because Items.Clear() throws
            // once ItemsSource is set.
            if (DataMatrixSizeCombo.ItemsSource != null) return;

            //Note that we are going to bind the combo box to the items that it needs to ensure that the object that gets selected, to our knowledge, is the one stated

            DataMatrixSizeCombo.ItemsSource = DataMatrix.DataMatrix.TheSymbolDesc.Values;
        }

        /// <summary>
        /// React to the control where the symbology has a check digit that is one or two chars and optionally shown as text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void Code11TabCheckDigitCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Code11CheckDigitOptions option = Code11CheckDigitOptions.Automatic;
            // Skips events where the selection was only cleared, so no command runs without a real
            // choice.
            if (e.AddedItems.Count > 0)
            {
                // The index follows the item order in the XAML (None, Automatic, One, Two).
                // Reordering the items there changes which option is sent.
                switch (Code11Tab_CheckDigitCombo.SelectedIndex)
                {
                    case 0:
                    {
                        option = Code11CheckDigitOptions.None;
                        break;
                    }
                    case 1:
                    {
                        option = Code11CheckDigitOptions.Automatic;
                        break;
                    }
                    case 2:
                    {
                        option = Code11CheckDigitOptions.One;
                        break;
                    }
                    case 3:
                    {
                        option = Code11CheckDigitOptions.Two;
                        break;
                    }
                }

                // The chosen option is passed as the command parameter, with no explicit target.
                TheMainWindow.AddCode11CheckDigit.Execute(option, null);
            }
        }

        /// <summary>
        ///   Event fires when user selects a different subset from combo
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "e"></param>

        private void Code128SubsetCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips events where the selection was only cleared.
            if (e.AddedItems.Count > 0)
            {
                Code128Subset option = Code128Subset.Auto;
                // The index follows the XAML order Auto, A, B, C. Keep the two in step.
                switch (Code128Tab_SubsetCombo.SelectedIndex)
                {
                    case 0:
                    {
                        option = Code128Subset.Auto;
                        break;
                    }
                    case 1:
                    {
                        option = Code128Subset.SubsetA;
                        break;
                    }
                    case 2:
                    {
                        option = Code128Subset.SubsetB;
                        break;
                    }
                    case 3:
                    {
                        option = Code128Subset.SubsetC;
                        break;
                    }
                }
                TheMainWindow.SetCode128Subset.Execute(option, null);
            }
        }

        /// <summary>
        ///   User has selected a different format
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "e"></param>

        private void Gs1128TabTextFormat_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Gs1AiTextFormat option = Gs1AiTextFormat.None;
            if (e.AddedItems.Count > 0)
            {
                // The index follows the XAML order None, Parentheses, Parentheses and Spaces.
                switch (Gs1128Tab_TextFormat.SelectedIndex)
                {
                    case 0:
                    {
                        option = Gs1AiTextFormat.None;
                        break;
                    }
                    case 1:
                    {
                        option = Gs1AiTextFormat.Parentheses;
                        break;
                    }
                    case 2:
                    {
                        option = Gs1AiTextFormat.ParenthesesAndSpaces;
                        break;
                    }
                }
                TheMainWindow.SetGs1128TextFormat.Execute(option, null);
            }
        }

        /// <summary>
        ///   User has selected a different check digit subset
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "e"></param>
        private void MsiPlesseyTabCheckDigitCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                MsiPlesseyCheckDigitOptions option = MsiPlesseyCheckDigitOptions.None;
                // The index follows the XAML order None, Mod 10, Mod 10/10.
                switch (MsiPlesseyTab_CheckDigitCombo.SelectedIndex)
                {
                    case 0:
                    {
                        option = MsiPlesseyCheckDigitOptions.None;
                        break;
                    }
                    case 1:
                    {
                        option = MsiPlesseyCheckDigitOptions.Mod10;
                        break;
                    }
                    case 2:
                    {
                        option = MsiPlesseyCheckDigitOptions.Mod1010;
                        break;
                    }
                }
                TheMainWindow.AddMsiPlesseyCheckDigit.Execute(option, null);
            }
        }

        /// <summary>
        ///   When user changes the add-on, change barcode accordingly
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "e"></param>
        private void UpcEanAddOnCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AddOnOptions option = AddOnOptions.None; //default

            // SelectionChanged is a routed event, so the combo is taken from e.Source. Events
            // raised by anything other than a Fluent ComboBox are ignored.
            if (e.AddedItems.Count > 0 && e.Source is Fluent.ComboBox)
            {
                var theCombo = e.Source as Fluent.ComboBox;

                // The index follows the XAML order None, 2 Digits, 5 Digits.
                switch (theCombo.SelectedIndex)
                {
                    case 0:
                        {
                            option = AddOnOptions.None;
                            break;
                        }
                    case 1:
                        {
                            option = AddOnOptions.Add2;
                            break;
                        }
                    case 2:
                        {
                            option = AddOnOptions.Add5;
                            break;
                        }
                }
                TheMainWindow.SetUpcEanAddOn.Execute(option, null);
            }
        }

        private void ShowTextCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // The alignment buttons are only usable while the text is shown.
            EnableTextButtons(true);
        }

        private void ShowTextCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            EnableTextButtons(false);
        }

        /// <summary>
        /// Turn the buttons in the text group of the barcode tab on or off
        /// </summary>
        /// <param name="value"></param>
        private void EnableTextButtons(bool value)
        {
            BarcodeTextAlignTopLeft.IsEnabled = value;
            BarcodeTextAlignTopCenter.IsEnabled = value;
            BarcodeTextAlignTopRight.IsEnabled = value;
            BarcodeTextAlignBottomLeft.IsEnabled = value;
            BarcodeTextAlignBottomCenter.IsEnabled = value;
            BarcodeTextAlignBottomRight.IsEnabled = value;
        }

        private void BarcodeHeightSpinner_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The spinner works in inches and the command expects document units, so the value is
            // converted before it is sent.
            double height = MyMath.InchesToDiu(e.NewValue);

            TheMainWindow.SetBarcodeHeight.Execute(height, null);
        }

        private void XDimensionSpinner_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The X dimension is entered in mils and converted to document units.
            double size = MyMath.MilsToDiu(e.NewValue);

            TheMainWindow.SetXDimension.Execute(size, null);
        }


        /// <summary>
        /// Respond to changes in the error levels for Qr Codes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QrCodeErrorCorrectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.Source is Fluent.ComboBox)
            {
                var theCombo = e.Source as Fluent.ComboBox;

                //Minimum is L, so add one to align with (non Java, .NET) zero-based indexing
                
                int value = theCombo.SelectedIndex + 1;

                TheMainWindow.SetQrCodeErrorCorrection.Execute(value, null);
            }
}

        private void QrCodeSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.Source is Fluent.ComboBox)
            {
                var theCombo = e.Source as Fluent.ComboBox;

                //Note also that the value is not the selection index, it's the version(zero based as morphed into non zero based so the user 
                //happens to pick 5 to (presumably) change it from 4

                int value = theCombo.SelectedIndex + 1;

                TheMainWindow.SetQrCodeVersion.Execute(value, null);
            }
        }

        private void DataMatrixSizeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.Source is Fluent.ComboBox)
            {
                var theCombo = (Fluent.ComboBox)e.Source;

                // SelectedValue is the SymbolDesc because the combo is bound to those objects and
                // no value path is set. Only its Size is sent.
                DataMatrixSize creationSize = ((SynoDor.DataMatrix.SymbolDesc)theCombo.SelectedValue).Size;

                TheMainWindow.SetDataMatrixVersion.Execute(creationSize, null);
            }
        }
    }
}
