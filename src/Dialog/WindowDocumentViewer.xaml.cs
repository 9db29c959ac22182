/*
 * Shows a PDF in the pdfv viewer and prints it with Spire. Both constructors leave a loaded
 * PdfDocument in doc for printing. Once the window loads, pdfv opens the given bytes, or bytes
 * saved out of doc.
 */
using MoonPdfLib.MuPdf;
using Spire.Pdf;
using System.IO;
using System.Windows;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowDocumentViewer.xaml
    /// </summary>
    public partial class WindowDocumentViewer : Window
    {
        PdfDocument doc;
        byte[] docbyte;
        public WindowDocumentViewer(PdfDocument _doc)
        {
            doc = _doc;
            InitializeComponent();
            // Subscribing to Loaded defers opening until the XAML controls, including pdfv, exist
            // and are shown.
            this.Loaded += WindowDocumentViewer_Loaded;
        }
        public WindowDocumentViewer(byte[] db)
        {
            docbyte = db;
            doc = new PdfDocument();

            doc.LoadFromBytes(docbyte);
            InitializeComponent();
            this.Loaded += WindowDocumentViewer_Loaded;
        }

        private void WindowDocumentViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // docbyte is null only after the PdfDocument constructor.
            if (docbyte is null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    doc.SaveToStream(stream);
                    this.pdfv.Open(new MemorySource(stream.ToArray()));
                }
            }
            else this.pdfv.Open(new MemorySource(docbyte));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            doc.Print(); this.Close();
        }
    }
}
