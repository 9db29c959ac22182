/*
 * Code-behind for the prescription history window; it creates its own WindowPrescriptionVM and
 * sets it as DataContext.
 */
using System.Windows;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowPrescription.xaml
    /// </summary>
    public partial class WindowPrescription : Window
    {
        WindowPrescriptionVM vm;
        public WindowPrescription()
        {
            InitializeComponent();
            vm = new WindowPrescriptionVM();
            this.DataContext = vm;
        }
    }
}
