/*
 * View model for the medicine template picker. It loads the logged-in account's templates when it
 * is created, and fetches a template's detail lines when one is selected. The select command is
 * not built here: the caller assigns CommandSelectTemp, and can use CanSelectTemp as that
 * command's enable check.
 */
using patientcount.DataContext;
using patientcount.Resources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace patientcount.Dialog
{
    public class WindowMedicineTemplateVM : ModelBase
    {

        #region PrescriptionProperty

        private IEnumerable<tb_medicinetemplate> _Meditemps;
        public IEnumerable<tb_medicinetemplate> Meditemps
        {
            get => _Meditemps;
            set
            {
                SetProperty(ref _Meditemps, value);
            }
        }

        private tb_medicinetemplate _Meditemp;
        public tb_medicinetemplate Meditemp
        {
            get => _Meditemp;
            set
            {
                SetProperty(ref _Meditemp, value);
                if (value != null)
                {
                    // The detail lines are fetched again on every non-null selection and replace
                    // any earlier list on that template.
                    Meditemp.MeditempDetal = new ObservableCollection<tb_medicinetemplatedetal>(tb_medicinetemplatedetal.selectTemplateDetal(value.medicinetemplateid));
                }
            }
        }
        private ICommand _CommandSelectTemp;
        public ICommand CommandSelectTemp
        {
            get => _CommandSelectTemp;
            set
            {
                SetProperty(ref _CommandSelectTemp, value);
            }
        }
        /// <summary>
        /// Can be passed as the can-execute check for CommandSelectTemp, so selecting stays
        /// disabled until a template is highlighted.
        /// </summary>
        public bool CanSelectTemp(object arg) => Meditemp != null;
        #endregion

        public WindowMedicineTemplateVM()
        {
            // int.Parse of the stored account id throws if the property is missing or not numeric,
            // so construction fails when no account is logged in.
            Meditemps = tb_medicinetemplate.selectTemplate(int.Parse(Application.Current.Properties["AccountId"].ToString()));
        }
    }
}
