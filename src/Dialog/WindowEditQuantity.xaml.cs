/*
 * Backs a dialog for entering an item quantity: the view model turns the typed text into a number,
 * offers a cancel command that closes the window passed as its parameter, and has a save check
 * that requires a positive quantity.
 */
using patientcount.Resources;
using System;
using System.Windows;
using System.Windows.Input;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowEditQuantity.xaml
    /// </summary>
    public partial class WindowEditQuantity : Window
    {
        public WindowEditQuantity()
        {
            InitializeComponent();
        }
    }
    public class WindowEditQuantityVM : ModelBase
    {
        private bool _IsItemQuantityForcus;
        private string _ItemQuantityString;
        private double _ItemQuantity;
        public bool IsItemQuantityForcus { get => _IsItemQuantityForcus; set => SetProperty(ref _IsItemQuantityForcus, value, "IsItemQuantityForcus"); }
        public string ItemQuantityString
        {
            get => _ItemQuantityString; set
            {
                SetProperty(ref _ItemQuantityString, value, "ItemQuantityString");
                // Parsing uses the current culture; text that does not parse, such as "abc" or an
                // empty box, sets the quantity to 0, which CanSaveItemQuantity then rejects.
                if (double.TryParse(value, out double result)) ItemQuantity = result;
                else ItemQuantity = 0;
            }
        }
        public double ItemQuantity { get => _ItemQuantity; set => SetProperty(ref _ItemQuantity, value, "ItemQuantity"); }

        public ICommand CancelItemQuantity => new RelayCommand((obj) =>
        {
            (obj as Window)?.Close();
        }, c => true);
        public ICommand SaveItemQuantity { get; set; }
        public bool CanSaveItemQuantity(Object arg)
        {
            return ItemQuantity > 0;
        }



        public WindowEditQuantityVM()
        {
        }
    }

}
