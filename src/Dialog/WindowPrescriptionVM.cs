/*
 * View model for browsing, previewing, deleting and reprinting the logged-in doctor's saved
 * prescriptions. The full list is loaded once at construction, and SearchString narrows a second
 * list, PrescriptionsShow, that the view displays. Selecting a prescription loads its detail lines
 * and builds a preview document bound to a DocDonthuocViewModel with a QR code. Printing fills the
 * stored Word templates for the selected id and shows them as one PDF, and deleting removes the
 * prescription from the database and from both lists.
 */
using patientcount.DataContext;
using patientcount.Document;
using patientcount.Resources;
using Spire.Doc;
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace patientcount.Dialog
{
    public class WindowPrescriptionVM : ModelBase
    {
        #region PrescriptionProperty

        private string _SearchString;
        public string SearchString
        {
            get => _SearchString;
            set
            {
                SetProperty(ref _SearchString, value);
                // Filtering starts at four non-blank characters. A blank value restores the full
                // list, while one to three characters leave the last filter in place, so "abc"
                // keeps the previous result and "abcd" filters. The result is a deferred query
                // that runs again each time the view enumerates it.
                if (value.Trim().Length > 3)
                {
                    PrescriptionsShow = Prescriptions.Where(x => x.filter(value));
                }
                if (string.IsNullOrWhiteSpace(value))
                {
                    PrescriptionsShow = Prescriptions;
                }
            }
        }
        private tb_report _ReportDonThuoc;
        public tb_report ReportDonThuoc
        {
            get => _ReportDonThuoc;
            set
            {
                SetProperty(ref _ReportDonThuoc, value);
            }
        }

        private tb_report _ReportDonTuVan;
        public tb_report ReportDonTuVan
        {
            get => _ReportDonTuVan;
            set
            {
                SetProperty(ref _ReportDonTuVan, value);
            }
        }
        private Document.DocDonthuoc _Donthuoc;
        public Document.DocDonthuoc Donthuoc
        {
            get => _Donthuoc;
            set
            {
                SetProperty(ref _Donthuoc, value);
            }
        }

        private IEnumerable<tb_prescription> _Prescriptions;
        public IEnumerable<tb_prescription> Prescriptions
        {
            get => _Prescriptions;
            set
            {
                SetProperty(ref _Prescriptions, value);
            }
        }
        private IEnumerable<tb_prescription> _PrescriptionsShow;
        public IEnumerable<tb_prescription> PrescriptionsShow
        {
            get => _PrescriptionsShow;
            set
            {
                SetProperty(ref _PrescriptionsShow, value);
            }
        }

        private tb_prescription _Prescription;
        public tb_prescription Prescription
        {
            get => _Prescription;
            set
            {
                SetProperty(ref _Prescription, value);
                if (value != null)
                {
                    // Detail lines are loaded from the database on every non-null selection, so
                    // the preview and printout use the stored lines.
                    Prescription.Medicines = new ObservableCollection<tb_prescriptiondetal>(tb_prescriptiondetal.selectPreDetal(Prescription.prescriptionid));
                    Donthuoc = new Document.DocDonthuoc();
                    DocDonthuocViewModel _docvm = new DocDonthuocViewModel();
                    _docvm.Bill = Prescription;
                    // The QR text is "NT" followed by the id, so prescription 42 gives "NT42".
                    _docvm.QRCode = QrCodeGenerator.generate($"NT{Prescription.prescriptionid}");
                    Donthuoc.DataContext = _docvm;
                }
            }
        }
        public ICommand CommandDelete
        {
            get
            {
                return new RelayCommand(obj =>
                {

                    // Choosing Cancel does nothing. On OK the lists change only if deletePre
                    // reports success.
                    if (MessageBox.Show($"Bạn muốn xóa!!!", "Chú ý", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                    }
                    else if (tb_prescription.deletePre(Prescription))
                    {
                        // The deleted prescription leaves both lists, and its selection and preview go.
                        Prescriptions = Prescriptions.Where(x => x != Prescription).ToList();
                        PrescriptionsShow = PrescriptionsShow.Where(x => x != Prescription).ToList();
                        // The setter does nothing further for null, so the old preview is not
                        // cleared by it and is cleared on the next line.
                        Prescription = null;
                        Donthuoc = null;
                    }

                }, (arg) => Prescription != null);
            }
        }


        public ICommand CommandPrint
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    // The prescription page is always attempted. A null result from the template
                    // filler skips that page without an error.
                    PdfDocument nDocument = new PdfDocument();

                    Spire.Doc.Document DonDocument = new Spire.Doc.Document();
                    using (Stream stream = new MemoryStream(ReportDonThuoc.reportvalue))
                    {
                        DonDocument.LoadFromStream(stream, Spire.Doc.FileFormat.Docx);
                        DonDocument = ModDocument.donthuoc(DonDocument, Prescription.prescriptionid, ReportDonThuoc);
                    }
                    if (DonDocument != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            DonDocument.SaveToStream(stream, Spire.Doc.FileFormat.PDF);
                            nDocument.AppendPage(new PdfDocument(stream.ToArray()));
                        }
                    }

                    // The consultation sheet is added only when SoluongDays gives 1 or less. For
                    // longer prescriptions the PDF holds just the prescription page.
                    if (tb_prescription.SoluongDays(Prescription) <= 1)
                    {
                        Spire.Doc.Document CRDocument = new Spire.Doc.Document();
                        using (Stream stream = new MemoryStream(ReportDonTuVan.reportvalue))
                        {
                            CRDocument.LoadFromStream(stream, Spire.Doc.FileFormat.Docx);
                            CRDocument = ModDocument.donthuoc(CRDocument, Prescription.prescriptionid, ReportDonTuVan);
                        }
                        if (CRDocument != null)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                CRDocument.SaveToStream(stream, Spire.Doc.FileFormat.PDF);
                                nDocument.AppendPage(new PdfDocument(stream.ToArray()));
                            }
                        }
                    }
                    // The viewer is shown even when no page was appended.
                    new WindowDocumentViewer(nDocument).ShowDialog();

                }, (arg) =>
                {
                    // Printing needs a selected prescription, the prescription template and, when
                    // the consultation sheet is added, the consultation template.
                    return Prescription != null && ReportDonThuoc != null &&
                    (ReportDonTuVan != null || tb_prescription.SoluongDays(Prescription) > 1);
                });
            }
        }

        public WindowPrescriptionVM()
        {
            // int.Parse of the stored account id throws if the property is missing or not numeric.
            Prescriptions = tb_prescription.selectPre(int.Parse(Application.Current.Properties["AccountId"].ToString()));
            PrescriptionsShow = Prescriptions;
            // Report ids 1 and 2 are the prescription and consultation templates, the same ones
            // WindowMedicineVM uses.
            ReportDonThuoc = tb_report.select(1);
            ReportDonTuVan = tb_report.select(2);
        }


        #endregion
    }
}
