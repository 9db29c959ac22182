using System.Windows;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowMedicineTemplate.xaml
    /// </summary>
    public partial class WindowMedicineTemplate : Window
    {
        /// <summary>
        /// The caller sets DataContext, supplying CommandSelectTemp.
        /// </summary>
        public WindowMedicineTemplate()
        {
            InitializeComponent();
        }
    }
}
