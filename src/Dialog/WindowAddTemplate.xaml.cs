/*
 * Code-behind for a WPF dialog window; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.ComponentModel.Design;
using System.Windows;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowAddTemplate.xaml
    /// </summary>
    public partial class WindowAddTemplate : Window
    {
        public WindowAddTemplate()
        {
            InitializeComponent();
        }
    }
}
