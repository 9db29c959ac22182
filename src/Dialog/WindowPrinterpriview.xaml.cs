/*
 * Previews a user control in a dialog and prints it as a page sized to the control. The printer
 * list comes from the local print server, and the system default queue is preselected. In
 * autoprint mode the window prints once to the default queue when it loads and then closes.
 * Otherwise the button prints the requested number of copies to the chosen printer and closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowPrinterpriview.xaml
    /// </summary>
    public partial class WindowPrinterpriview : Window
    {
        /// <summary>
        /// Shows the given control for preview. With autoprint it prints one copy on the default
        /// queue once the shown window is laid out, then closes.
        /// </summary>
        public WindowPrinterpriview(UserControl userControl, bool autoprint = false)
        {
            InitializeComponent();
            // The preview grid takes the control's explicit Height and Width, which the print page
            // size below also relies on.
            gridconten.Height = userControl.Height;
            gridconten.Width = userControl.Width;
           
            conten.Content = userControl;

            // Read once here and reused by both the autoprint handler and the combo preselection
            // below.
            var defaultprinter = System.Printing.LocalPrintServer.GetDefaultPrintQueue();
            if (autoprint)
            {
                Loaded += (s, e) =>
                {
                    var printDialog = new System.Windows.Controls.PrintDialog();
                    printDialog.PrintQueue = defaultprinter;
                    // PageMediaSize takes width and height in 1/96-inch units, so the page equals
                    // the content's WPF size.
                    printDialog.PrintTicket.PageMediaSize = new System.Printing.PageMediaSize(conten.Width, conten.Height);
                    printDialog.PrintVisual(conten, "invoice");

                    this.Close();
                };
            }

            var printServer = new System.Printing.LocalPrintServer();
            // The print server stays alive while the window shows its queues and is disposed when
            // the window closes.
            Closed += (s, e) => printServer.Dispose();
            var printerCollection = printServer.GetPrintQueues();
            cbbPrinter.ItemsSource = printerCollection;

            // Queues are matched by FullName because the default queue and the listed queues are
            // separate objects. If nothing matches, no printer is selected.
            for (int i = 0; i < cbbPrinter.Items.Count; i++)
            {
                var queue = cbbPrinter.Items.GetItemAt(i) as System.Printing.PrintQueue;
                if (queue.FullName == defaultprinter.FullName)
                {
                    cbbPrinter.SelectedIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// Number of copies, 1 by default. It keeps its previous value when the copies box does not
        /// hold an integer, so "3" prints three jobs and "abc" prints one. A value of 0 or less
        /// prints nothing.
        /// </summary>
        int sl = 1;
        private void Button_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                this.IsEnabled = false;
                int ok;
                if (int.TryParse(soluong.Text, out ok))
                {
                    sl = ok;
                }
                for (int i = 0; i < sl; i++)
                {
                    var printDialog = new System.Windows.Controls.PrintDialog();
                    printDialog.PrintQueue = cbbPrinter.SelectedValue as System.Printing.PrintQueue;
                    printDialog.PrintTicket.PageMediaSize = new System.Printing.PageMediaSize(conten.Width, conten.Height);
                    printDialog.PrintVisual(conten, "invoice");
                }
            }
            finally
            {
                // The window closes even if parsing or printing throws.
                this.Close();
            }
        }
    }
}
