/*
 * Drives the prescription-writing dialog, from picking a room to a printed PDF. Choosing a room
 * fills in the prescription's doctor fields and loads that room's patient list. Choosing a
 * patient, or looking one up by id, code or last room, copies the patient record into Prescription
 * and builds the advice and diagnosis shortcut lists. Medicines are added, edited and removed one
 * line at a time, or replaced from a template. Printing saves the bill, fills two Word report
 * templates with the saved id, merges them into one PDF, shows it, and then LoadNew resets the
 * form for the next patient.
 */
using MoonPdfLib;
using patientcount.DataContext;
using patientcount.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Spire.Doc;
using System.IO;
using Spire.Pdf;
using System.Linq;
using System.Collections.ObjectModel;

namespace patientcount.Dialog
{
    public class WindowMedicineVM : WindowMedicineModel
    {

        #region PrescriptionLightProperty

        private bool _noitru;
        public bool noitru
        {
            get => _noitru;
            set
            {
                SetProperty(ref _noitru, value);
                // Each change of the inpatient flag reloads the rooms, because the flag picks
                // which room type is kept.
                loadroom();
            }
        }

        private deproom _room;
        /// <summary>
        /// Hides the base member of the same name, so bindings to this class use this setter and
        /// its side effects.
        /// </summary>
        public new deproom room
        {
            get => _room;
            set
            {
                SetProperty(ref _room, value);
                if (value != null)
                {
                    Prescription.doctordepartmentname = value.departmentname;
                    Prescription.doctorroomid = value.roomid;
                    // If the query fails, the previous patient list stays shown.
                    if(Api115.query($"http://{ApiHost}/duoc/dsbnroom?room={room.roomid}",out List<dsbnroom> tmp))
                    {
                        Patientrecords = tmp;
                    }
                }
            }
        }

        private dsbnroom _Patientrecord;
        public dsbnroom Patientrecord
        {
            get => _Patientrecord;
            set
            {
                SetProperty(ref _Patientrecord, value);
                if (value != null)
                {
                    string url = $"http://{ApiHost}/mr/patiid?prid={value.patientrecordid}";
                    // A patient is only loaded when the query succeeds and returns at least one
                    // record, which LoadApiToMRRecord requires.
                    if (Api115.query(url, out List<patientrecord> prs) && prs.Any())
                    {
                        LoadApiToMRRecord(prs);
                    }
                }
            }
        }

        public ICommand CommandPrint
        {
            get
            {
                // A new command object is built on every read of the property.
                return new RelayCommand(obj =>
                {
                    try
                    {
                        // Nothing is printed unless insertBill returns at least one saved row. The
                        // first saved row's prescriptionid is the id the report filler uses.
                        var saved = tb_prescription.insertBill(Prescription);
                        if (saved.Any())
                        {
                            PdfDocument nDocument = new PdfDocument();

                            Spire.Doc.Document DonDocument = new Spire.Doc.Document();
                            // The stored template bytes are read as Docx. ModDocument.donthuoc
                            // fills them in for the saved prescription and may return null, in
                            // which case that page is skipped.
                            using (Stream stream = new MemoryStream(ReportDonThuoc.reportvalue))
                            {
                                DonDocument.LoadFromStream(stream, Spire.Doc.FileFormat.Docx);
                                DonDocument = ModDocument.donthuoc(DonDocument, saved.First().prescriptionid, ReportDonThuoc);
                            }
                            if (DonDocument != null)
                            {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    DonDocument.SaveToStream(stream, Spire.Doc.FileFormat.PDF);
                                    // Each filled document is converted to PDF in memory and
                                    // appended to the combined PDF in order: prescription first,
                                    // then consultation sheet.
                                    nDocument.AppendPage(new PdfDocument(stream.ToArray()));
                                }
                            }

                            // In this dialog the consultation sheet is added on every print. It
                            // has no day-count check.
                            Spire.Doc.Document CRDocument = new Spire.Doc.Document();
                            using (Stream stream = new MemoryStream(ReportDonTuVan.reportvalue))
                            {
                                CRDocument.LoadFromStream(stream, Spire.Doc.FileFormat.Docx);
                                CRDocument = ModDocument.donthuoc(CRDocument, saved.First().prescriptionid, ReportDonTuVan);
                            }
                            if (CRDocument != null)
                            {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    CRDocument.SaveToStream(stream, Spire.Doc.FileFormat.PDF);
                                    nDocument.AppendPage(new PdfDocument(stream.ToArray()));
                                }
                            }


                            new WindowDocumentViewer(nDocument).ShowDialog();
                            // LoadNew runs only after the viewer closes. An exception anywhere
                            // above skips it and leaves the form filled.
                            LoadNew();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                }, (arg) =>
                {
                    // Printing needs at least one medicine, a loaded patient (code above zero) and
                    // both report templates.
                    return Prescription.Medicines.Count > 0 &&
                    Prescription.patientcode > 0 &&
                    ReportDonThuoc != null && ReportDonTuVan != null;
                });
            }
        }

        public ICommand CommandRefreshDSBN
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    // Uses the same query as the room setter, so the list can be refreshed without
                    // picking the room again.
                    if (Api115.query($"http://{ApiHost}/duoc/dsbnroom?room={room.roomid}", out List<dsbnroom> list))
                    {
                        Patientrecords = list;
                    }
                }, arg => room != null);
            }
        }

        public ICommand CommandGetPatientrecordByLastRoom
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    // This endpoint returns a single record, so it is wrapped in a one-item list
                    // to reuse LoadApiToMRRecord.
                    if (Api115.query($"http://{ApiHost}/mr/lastroom?roomid={Prescription.doctorroomid}", out patientrecord prs))
                    {
                        LoadApiToMRRecord(new List<patientrecord>() { prs });
                    }
                }, arg => Prescription.doctorroomid > 0);
            }
        }

        /// <summary>
        /// prs must not be empty, because First() throws on an empty list. The patient fields come
        /// from the first record only, while the loop reads every record for shortcut text.
        /// </summary>
        private void LoadApiToMRRecord(List<patientrecord> prs)
        {
            patientrecord patientrecord = prs.First();

            // int.Parse throws if the record's patientcode is not numeric, and the exception is
            // not caught here.
            Prescription.patientcode = int.Parse(patientrecord.patientcode);
            Prescription.patientname = patientrecord.patientname;
            Prescription.patientaddress = patientrecord.patientaddress;
            Prescription.patientage = patientrecord.patientage;
            Prescription.patientdiagnose = patientrecord.chandoan;
            Prescription.patientbirthdayyear = patientrecord.birthdayyear;
            // Only a gender id of 2 maps to "Nữ". Any other value, including unknown ones, maps to
            // "Nam".
            Prescription.patientgender = patientrecord.dm_gioitinhid == 2 ? "Nữ" : "Nam";
            Prescription.patientweight = patientrecord.cannang;
            // The note is cleared first so that the loop below can put the first distinct advice
            // text into it.
            Prescription.doctornote = "";
            Prescription.patientidentificationnumber = patientrecord.cccd_data;
            Prescription.patientbirthday = patientrecord.birthday;
            Prescription.patientinsurancecode = patientrecord.insurancecode;
            Prescription.patientphone = patientrecord.patientphone;
            Prescription.nuoiduong = patientrecord.nuoiduong;

            List<tb_shortcut> loidans = new List<tb_shortcut>();
            List<tb_shortcut> chandoans = new List<tb_shortcut>();
            foreach (patientrecord item in prs)
            {
                #region Chẩn đoán

                // Diagnoses are kept once each, in first-seen order, by a linear search.
                // Duplicates and blank values are skipped.
                if (!string.IsNullOrWhiteSpace(item.chandoan))
                {
                    int i = 0;
                    while (i < chandoans.Count)
                    {
                        if (item.chandoan == chandoans[i].shortcutvalue)
                        {
                            break;
                        }
                        i++;
                    }
                    if (i == chandoans.Count)
                    {
                        chandoans.Add(new tb_shortcut() { shortcuttype = 4, shortcutvalue = item.chandoan });
                    }
                }

                #endregion
                #region Lời dặn
                if (!string.IsNullOrWhiteSpace(item.loidanbacsi))
                {

                    // Line breaks are replaced before comparing, so an advice text with a line
                    // break between "A" and "B" and one reading "A; B" count as one entry. The
                    // replacement also changes the text on the record object itself.
                    item.loidanbacsi = item.loidanbacsi.Replace(Environment.NewLine, "; ");
                    int i = 0;
                    while (i < loidans.Count)
                    {
                        if (item.loidanbacsi == loidans[i].shortcutvalue)
                        {
                            break;
                        }
                        i++;
                    }
                    if (i == loidans.Count)
                    {
                        // For advice texts "X", "X" and "Y", doctornote becomes "X" and the list
                        // holds "X" and "Y".
                        if (Prescription.doctornote == "")
                        {
                            Prescription.doctornote = item.loidanbacsi;
                        }
                        loidans.Add(new tb_shortcut() { shortcuttype = 3, shortcutvalue = item.loidanbacsi });
                    }
                }

                #endregion
            }
            // The shortcut types here (3 for advice, 4 for diagnosis) follow the numbering the
            // constructor uses for types 1 and 2.
            Loidans = loidans;
            Chandoans = chandoans;
        }
        public ICommand CommandGetPatientrecord
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    string URL;
                    // Numbers above 20000000 are looked up as a patient code, and the rest as a
                    // record id. For example, 20000001 goes to paticode and 1500 goes to patiid.
                    if (Patientrecordid > 20000000)
                    {
                        URL = $"http://{ApiHost}/mr/paticode?prcode={Patientrecordid}";
                    }
                    else
                    {
                        URL = $"http://{ApiHost}/mr/patiid?prid={Patientrecordid}";
                    }
                    if (Api115.query(URL, out List<patientrecord> prs))
                    {
                        if (prs.Any())
                        {
                            LoadApiToMRRecord(prs);
                        }
                    }
                }, (arg) =>
                {
                    return Patientrecordid > 0;
                });
            }
        }

        /// <summary>
        /// The null-conditional comparison yields false when Medicine is null, so a missing
        /// quantity also disables adding.
        /// </summary>
        private bool CanAddMedicine(object arg) => Medicine != null && !string.IsNullOrEmpty(Medicine?.itemusermanual) && !string.IsNullOrEmpty(Medicine?.lieudung) && Medicine?.soluong > 0;

        public ICommand CommandAddMedicine
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    // Items are matched by itemcode. Adding an item that is already on the
                    // prescription overwrites that row's quantity, route, dosage and manual
                    // instead of adding a second row. Name, unit and id stay as they were.
                    for (int i = 0; i < Prescription.Medicines.Count; i++)
                    {
                        if (Prescription.Medicines[i].pd_itemcode == Medicine.itemcode)
                        {
                            Prescription.Medicines[i].pd_itemquatity = Medicine.soluong;
                            Prescription.Medicines[i].pd_itemuse = Medicine.itemuse;
                            Prescription.Medicines[i].dosage = Medicine.itemuse + ", " + Medicine.lieudung;
                            Prescription.Medicines[i].usermanual = Medicine.itemusermanual;
                            Medicine = null;
                            // Setting Medicine to null clears the editor. IsItemFocused is flipped
                            // rather than set, so every add changes its value and raises a change.
                            IsItemFocused = !IsItemFocused;
                            return;
                        }
                    }
                    tb_prescriptiondetal mediItem = new tb_prescriptiondetal()
                    {
                        pd_itemid = Medicine.itemid,
                        pd_itemcode = Medicine.itemcode,
                        pd_itemquatity = Medicine.soluong,
                        pd_itemunit = Medicine.itemunit,
                        pd_itemuse = Medicine.itemuse,
                        dosage = Medicine.itemuse + ", " + Medicine.lieudung,
                        usermanual = Medicine.itemusermanual,
                        pd_itemtypeid = Medicine.itemtypeid,
                    };
                    // Type 1 items get a combined name, so properties "P", name "N" and level "L"
                    // give "P (N) L". Other types keep the plain item name.
                    if (Medicine.itemtypeid == 1)
                    {
                        mediItem.pd_itemname = Medicine.itemproperties + " (" + Medicine.itemname + ") " + Medicine.itemlevel;
                    }
                    else
                    {
                        mediItem.pd_itemname = Medicine.itemname;
                    }
                    Prescription.Medicines.Add(mediItem);
                    Medicine = null;
                    IsItemFocused = !IsItemFocused;
                }, CanAddMedicine);
            }
        }

        public ICommand CommandAddTemplate
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    WindowAddTemplate w = new WindowAddTemplate();
                    // The add-template window gets the current Prescription, and the command is
                    // enabled only when it has at least one medicine.
                    WindowAddTemplateVM vm = new WindowAddTemplateVM(Prescription);
                    w.DataContext = vm;
                    w.Topmost = true;
                    w.ShowDialog();
                }, arg => Prescription.Medicines.Count > 0);
            }
        }

        public ICommand CommandShowTemplate
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    WindowMedicineTemplate w = new WindowMedicineTemplate();
                    WindowMedicineTemplateVM vm = new WindowMedicineTemplateVM();

                    // The select command is built here because it has to change this dialog's
                    // Prescription. It replaces the whole medicine list with a new collection, so
                    // the current lines are dropped rather than merged.
                    vm.CommandSelectTemp = new RelayCommand(obj2 =>
                    {
                        Prescription.Medicines = new ObservableCollection<tb_prescriptiondetal>();
                        foreach (tb_medicinetemplatedetal item in vm.Meditemp.MeditempDetal)
                        {
                            // Only the fields a template detail carries are copied. The item id
                            // and the separate route field are not set on these rows.
                            Prescription.Medicines.Add(new tb_prescriptiondetal()
                            {
                                pd_itemcode = item.itemcode,
                                pd_itemname = item.itemname,
                                pd_itemquatity = item.itemquantity,
                                pd_itemunit = item.itemunit,
                                dosage = item.itemlieudung,
                                usermanual = item.itemhdsd,
                                pd_itemtypeid = item.mt_itemtypeid,
                            });
                        }

                        (obj2 as Window)?.Close();
                    }, vm.CanSelectTemp);
                    w.DataContext = vm;
                    w.Topmost = true;
                    w.ShowDialog();
                }, arg => true);
            }
        }


        public ICommand CommandShowPrescriptions
        {
            get
            {
                return new RelayCommand(obj =>
                {
                    WindowPrescription w = new WindowPrescription();
                    w.ShowDialog();
                }, arg => true);
            }
        }

        public ICommand CommandEditItemQuatity
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    // First() throws if the selected row's code is no longer in the item catalog.
                    // Because the code is kept, running CommandAddMedicine after editing updates
                    // this same row.
                    Medicine = Medicines.Where(x => x.itemcode == PrescriptionDetal.pd_itemcode).First();
                    Medicine.soluongString = PrescriptionDetal.pd_itemquatity.ToString();
                    // With no comma, IndexOf gives -1, so +1 gives 0 and the whole text is kept.
                    // For "Uống, 2 viên" the result is "2 viên", without the leading space.
                    Medicine.lieudung = PrescriptionDetal.dosage.Substring(PrescriptionDetal.dosage.IndexOf(",") + 1).TrimStart();
                    Medicine.itemusermanual = PrescriptionDetal.usermanual;

                }, arg => PrescriptionDetal != null);
            }
        }

        public ICommand CommandDeleteItem
        {
            get
            {
                return new RelayCommand((obj) =>
                {
                    // Clearing the selection afterwards disables the edit and delete commands
                    // until another row is picked.
                    Prescription.Medicines.Remove(PrescriptionDetal);
                    PrescriptionDetal = null;
                }, arg => PrescriptionDetal != null);
            }
        }
        public WindowMedicineVM()
        {
            // Reading ApiHost with ToString() throws if the property is missing, so this dialog
            // cannot open before the host is stored.
            Title = $"{Application.Current.Properties["AccountCode"]} - {Application.Current.Properties["AccountName"]}";
            ApiHost = Application.Current.Properties["ApiHost"].ToString();
            Medicines = tb_item.getItems();
            var shortcuts = tb_shortcut.selectShortcut();
            // Shortcut type 1 supplies the dosage suggestions and type 2 the usage-instruction
            // suggestions.
            Lieudungs = shortcuts.Where(x => x.shortcuttype == 1);
            HDSDs = shortcuts.Where(x => x.shortcuttype == 2);
            // Report 1 is the prescription template and report 2 the consultation template, both
            // used by CommandPrint.
            ReportDonThuoc = tb_report.select(1);
            ReportDonTuVan = tb_report.select(2);
            // A prescription is created before loadroom because the room setter writes the
            // doctor's department and room into it. LoadNew then replaces it and copies the chosen
            // room back in.
            Prescription = new tb_prescription();

            loadroom();
            LoadNew();
        }
        public void loadroom()
        {
            string url = $"http://{ApiHost}/deparment/rooms";
            if (Api115.query(url, out IEnumerable<deproom> tmp))
            {
                // Inpatient mode keeps rooms of type 4. Otherwise only type 2 is kept.
                int roomtype = noitru ? 4 : 2;
                rooms = tmp.Where(x => x.dm_roomtypeid == roomtype);
                if (rooms.Any())
                {
                    // The unboxing cast needs "Roomid" to be stored as an int, otherwise it
                    // throws. The account's own room is chosen when it is in the filtered list,
                    // else the first room.
                    var accountRooms = rooms.Where(x => x.roomid == (int)Application.Current.Properties["Roomid"]);
                    if (accountRooms.Any())
                        room = accountRooms.First();
                    else
                        room = rooms.First();
                }
            }
        }
        public void LoadNew()
        {
            // Clearing the search text and giving the prescription a new, empty medicine list
            // resets the form after each print.
            Patientrecordstring = "";
            Prescription = new tb_prescription();
            Prescription.Medicines = new ObservableCollection<tb_prescriptiondetal>();
            // The unboxing cast needs AccountId to be stored as an int. The other doctor fields
            // become null when their properties are missing.
            Prescription.doctorid = (int)Application.Current.Properties["AccountId"];
            Prescription.doctorcode = Application.Current.Properties["AccountCode"]?.ToString();
            Prescription.doctorname = Application.Current.Properties["AccountName"]?.ToString();
            Prescription.doctorphonenumber = Application.Current.Properties["AccountPhonenumber"]?.ToString();
            // When no room has been chosen yet, the department is null and the room id is 0, which
            // keeps CommandGetPatientrecordByLastRoom disabled.
            Prescription.doctordepartmentname = room?.departmentname;
            Prescription.doctorroomid = room?.roomid ?? 0;
        }
        #endregion
    }

    /// <summary>
    /// Shape of each entry returned by the room patient-list endpoint. Its patientrecordid is what
    /// the Patientrecord setter queries with.
    /// </summary>
    public class dsbnroom
    {
        public int patientrecordid { get; set; }
        public string patientcode { get; set; }
        public string patientname { get; set; }
        public int birthdayyear { get; set; }
        public int sttroom { get; set; }
    }

}
