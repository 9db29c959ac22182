/*
 * Hosts the prescription window and the state its view model builds on: the window creates its
 * view model once loaded and reloads both print templates after the setup dialog closes. The model
 * class holds patient, medicine, prescription and shortcut lists for binding, plus boolean flags
 * that are toggled to move keyboard focus between inputs. Its shortcut command copies a chosen
 * canned text into the medicine's dosage or usage field or the prescription's note or diagnosis,
 * then closes the dropdown it came from.
 */
using patientcount.DataContext;
using patientcount.Resources;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using Spire.Pdf;
using Spire.Doc;
using patientcount.Controls;
using Dapper;
using Npgsql;
using System.Runtime.CompilerServices;
using System.Drawing.Printing;
using System.Windows.Controls;
using System.Drawing.Imaging;
using System.Windows.Documents;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;


namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowMedicine.xaml
    /// </summary>
    public partial class WindowMedicine : Window
    {
        /// <summary>
        /// Assigned in WindowMedicine_Loaded; null until the window has loaded.
        /// </summary>
        public WindowMedicineVM Vm;
        public WindowMedicine()
        {
            InitializeComponent();
            Loaded += WindowMedicine_Loaded;
            
        }

        private void WindowMedicine_Loaded(object sender, RoutedEventArgs e)
        {
            Vm = new WindowMedicineVM();
            DataContext = Vm;
            Loaded -= WindowMedicine_Loaded;
        }

        /// <summary>
        /// ShowDialog blocks until the setup window closes, so the templates are reread only after
        /// any change made there.
        /// </summary>
        private void ButtonSetup_Click(object sender, RoutedEventArgs e)
        {
            new WindowSetup { Owner = this }.ShowDialog();
            // A template loaded there is printed with from now on, not only after a restart.
            Vm.ReportDonThuoc = tb_report.select(1);
            Vm.ReportDonTuVan = tb_report.select(2);
        }
    }
    public class WindowMedicineModel : ModelBase
    {
        private string _ApiHost;
        public string ApiHost { get => _ApiHost; set => SetProperty(ref _ApiHost, value, "ApiHost"); }

        private List<dsbnroom> _Patientrecords;
        public List<dsbnroom> Patientrecords { get => _Patientrecords; set => SetProperty(ref _Patientrecords, value, "Patientrecords"); }
        private string _Patientrecordstring;
        public string Patientrecordstring
        {
            get => _Patientrecordstring; set
            {
                SetProperty(ref _Patientrecordstring, value, "Patientrecordstring");
                // Unlike the quantity dialog, text that is not an integer leaves Patientrecordid
                // at its previous value; typing "12" then "12a" keeps 12.
                if (int.TryParse(value, out int result)) Patientrecordid = result;
            }
        }
        /// <summary>
        /// Plain auto-property: it raises no change notification, so bindings to it are not
        /// refreshed when Patientrecordstring sets it.
        /// </summary>
        public int Patientrecordid { get; set; }

        private List<tb_item> _Medicines;
        public List<tb_item> Medicines { get => _Medicines; set => SetProperty(ref _Medicines, value, "Medicines"); }

        private tb_item _Medicine;
        public tb_item Medicine
        {
            get => _Medicine; set
            {
                SetProperty(ref _Medicine, value, "Medicine");
                // Only a real selection moves focus to the quantity input; clearing the selection
                // to null leaves focus where it is.
                if (value != null)
                {
                    // Toggling instead of setting true makes the value change on every selection,
                    // even when the flag was already true.
                    IsSoluongFocused = !IsSoluongFocused;
                }
            }
        }

        private tb_prescription _Prescription;
        public tb_prescription Prescription { get => _Prescription; set => SetProperty(ref _Prescription, value, "Prescription"); }
        private tb_prescriptiondetal _PrescriptionDetal;
        public tb_prescriptiondetal PrescriptionDetal { get => _PrescriptionDetal; set => SetProperty(ref _PrescriptionDetal, value, "PrescriptionDetal"); }

        private IEnumerable<tb_shortcut> _Lieudungs;
        public IEnumerable<tb_shortcut> Lieudungs { get => _Lieudungs; set => SetProperty(ref _Lieudungs, value, "Lieudungs"); }
        private IEnumerable<tb_shortcut> _HDSDs;
        public IEnumerable<tb_shortcut> HDSDs { get => _HDSDs; set => SetProperty(ref _HDSDs, value, "HDSDs"); }
        private IEnumerable<tb_shortcut> _Loidans;
        public IEnumerable<tb_shortcut> Loidans { get => _Loidans; set => SetProperty(ref _Loidans, value, "Loidans"); }
        private IEnumerable<tb_shortcut> _Chandoans;
        public IEnumerable<tb_shortcut> Chandoans { get => _Chandoans; set => SetProperty(ref _Chandoans, value, "Chandoans"); }

        private IEnumerable<deproom> _rooms;
        public IEnumerable<deproom> rooms { get => _rooms; set => SetProperty(ref _rooms, value, "rooms"); }
        private deproom _room;
        public deproom room { get => _room; set => SetProperty(ref _room, value, "room"); }



        private tb_report _ReportDonThuoc;
        public tb_report ReportDonThuoc { get => _ReportDonThuoc; set => SetProperty(ref _ReportDonThuoc, value, "ReportDonThuoc"); }

        private tb_report _ReportDonTuVan;
        public tb_report ReportDonTuVan { get => _ReportDonTuVan; set => SetProperty(ref _ReportDonTuVan, value, "ReportDonTuVan"); }

        private string _Title;
        public string Title { get => _Title; set => SetProperty(ref _Title, value, "Title"); }

        private bool _IsSoluongFocused;
        /// <summary>
        /// These focus flags carry no meaning in their value; only their changes matter, as each
        /// command below flips one.
        /// </summary>
        public bool IsSoluongFocused { get => _IsSoluongFocused; set => SetProperty(ref _IsSoluongFocused, value, "IsSoluongFocused"); }

        private bool _IsItemFocused;
        public bool IsItemFocused { get => _IsItemFocused; set => SetProperty(ref _IsItemFocused, value, "IsItemFocused"); }
        
        private bool _IsHDSDFocused;
        public bool IsHDSDFocused { get => _IsHDSDFocused; set => SetProperty(ref _IsHDSDFocused, value, "IsHDSDFocused"); }

        private bool _IsLieuDungFocused;
        public bool IsLieuDungFocused { get => _IsLieuDungFocused; set => SetProperty(ref _IsLieuDungFocused, value, "IsLieuDungFocused"); }

        private bool _IsLoidanFocused;
        public bool IsLoidanFocused { get => _IsLoidanFocused; set => SetProperty(ref _IsLoidanFocused, value, "IsLoidanFocused"); }

        /// <summary>
        /// A new RelayCommand is built on each access; the lambdas only read and flip this model's
        /// properties.
        /// </summary>
        public ICommand CommandHDSDFocus => new RelayCommand((obj) =>
        {
            IsHDSDFocused = !IsHDSDFocused;
        }, c => true);

        public ICommand CommandLieuDungFocus => new RelayCommand((obj) =>
        {
            // Enabled only while a medicine with a quantity above 0 is selected; with Medicine
            // null the lifted comparison null > 0 is false.
            IsLieuDungFocused = !IsLieuDungFocused;
        }, c => Medicine?.soluong > 0);

        public ICommand CommandLoidanFocused => new RelayCommand((obj) =>
        {
            IsLoidanFocused = !IsLoidanFocused;
        }, c => true);

        public ICommand CommandShortcut => new RelayCommand((obj) =>
        {
            // The parameter must be an object array holding the chosen tb_shortcut first and the
            // DropdownMenu second; a parameter that is not an object array throws on the cast.
            var objs = (object[])obj;
            var wd = objs[1] as DropdownMenu;
            var sc = objs[0] as tb_shortcut;
            // Types 1 and 2 fill fields of the selected medicine and are ignored when none is
            // selected; 3 and 4 fill the prescription; any other type changes nothing but still
            // closes the popup.
            switch (sc.shortcuttype)
            {
                case 1:
                    if (Medicine != null) Medicine.lieudung = sc.shortcutvalue;
                    break;
                case 2:
                    if (Medicine != null) Medicine.itemusermanual = sc.shortcutvalue;
                    break;
                case 3:
                    Prescription.doctornote = sc.shortcutvalue;
                    break;
                case 4:
                    Prescription.patientdiagnose = sc.shortcutvalue;
                    break;
                default:
                    break;
            }
            wd.ClosePopup();
        }, c => true);
    }

}
