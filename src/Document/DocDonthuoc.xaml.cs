/*
 * Code-behind for a UserControl whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System.Windows;
using System.Windows.Controls;

namespace patientcount.Document
{
    /// <summary>
    /// Interaction logic for DocDonthuoc.xaml
    /// </summary>
    public partial class DocDonthuoc : UserControl
    {
        public DocDonthuoc()
        {
            InitializeComponent();
        }
    }
}
