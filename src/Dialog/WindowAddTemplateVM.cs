/*
 * Builds a medicine template from a prescription and saves it through a bound command. The
 * constructor copies each prescription medicine into a detail line and tags the template with the
 * current account id. The command inserts the template, shows the outcome in a message box and
 * closes the dialog.
 */
using patientcount.DataContext;
using patientcount.Resources;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace patientcount.Dialog
{
    public class WindowAddTemplateVM: ModelBase
    {
        private tb_medicinetemplate _Meditemp;
        public tb_medicinetemplate Meditemp
        {
            get => _Meditemp;
            set => SetProperty(ref _Meditemp, value);
        }
        /// <summary>
        /// A new RelayCommand is returned on each read. It can run only while at least one detail
        /// line exists. Its parameter must be the dialog Window, since it is cast with as and then
        /// closed.
        /// </summary>
        public ICommand CommandAddTemplate
        {
            get => new RelayCommand((obj) =>
            {
                var result = tb_medicinetemplate.insertTemplate(Meditemp);
                if (result.Any())
                {
                    MessageBox.Show("Done");
                }
                else
                {
                    MessageBox.Show("err");
                }
                (obj as Window).Close();
            }, (arg) => 
            Meditemp.MeditempDetal.Count > 0);
        }
        public WindowAddTemplateVM(tb_prescription prescription)
        {
            Meditemp = new tb_medicinetemplate();
            // AccountId must already be in Application.Current.Properties and hold a whole number,
            // or this line throws.
            Meditemp.medicinetemplateusers = new int[] { int.Parse(Application.Current.Properties["AccountId"].ToString()) };
            Meditemp.MeditempDetal = new ObservableCollection<tb_medicinetemplatedetal>();
            foreach (var item in prescription.Medicines)
            {
                Meditemp.MeditempDetal.Add(new tb_medicinetemplatedetal
                {
                    itemcode = item.pd_itemcode,
                    itemname = item.pd_itemname,
                    itemlieudung = item.dosage,
                    itemhdsd = item.usermanual,
                    itemquantity = item.pd_itemquatity,
                    itemunit = item.pd_itemunit,
                    itemuse = item.pd_itemuse,
                    mt_itemtypeid = item.pd_itemtypeid
                });
            }
        }
    }
}
