/*
 * Holds one medicine line of a prescription for data binding, with change notification on every
 * setter, and loads the lines of a prescription. tb_prescription.insertBill copies these fields
 * into parallel arrays when it saves. selectPreDetal reads them back joined with their
 * prescription header.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static patientcount.DataContext.dcBanThuoc;

namespace patientcount.DataContext
{
    public class tb_prescriptiondetal : INotifyPropertyChanged
    {
        private int _prescriptiondetalid;
        private int _prescriptionid;
        /// <summary>
        /// Guid key of the item; insertBill collects these into pd_itemids.
        /// </summary>
        private System.Guid _pd_itemid;
        private string _pd_itemcode;
        private string _dosage;
        private string _usermanual;
        private string _pd_itemunit;
        private string _pd_itemname;
        private string _pd_itemuse;
        private double _pd_itemquatity;
        /// <summary>
        /// selectPreDetal and tb_prescription.selectPre(userid) both give the value 1 special
        /// treatment for older prescriptions.
        /// </summary>
        private int _pd_itemtypeid;

        public int prescriptiondetalid
        {
            get
            {
                return _prescriptiondetalid;
            }

            set
            {
                _prescriptiondetalid = value;
                OnPropertyChanged();
            }
        }

        public int prescriptionid
        {
            get
            {
                return _prescriptionid;
            }

            set
            {
                _prescriptionid = value;
                OnPropertyChanged();
            }
        }

        public System.Guid pd_itemid
        {
            get
            {
                return _pd_itemid;
            }

            set
            {
                _pd_itemid = value;
                OnPropertyChanged();
            }
        }

        public string pd_itemcode
        {
            get
            {
                return _pd_itemcode;
            }

            set
            {
                _pd_itemcode = value;
                OnPropertyChanged();
            }
        }

        public string dosage
        {
            get
            {
                return _dosage;
            }

            set
            {
                _dosage = value;
                OnPropertyChanged();
            }
        }

        public string usermanual
        {
            get
            {
                return _usermanual;
            }

            set
            {
                _usermanual = value;
                OnPropertyChanged();
            }
        }

        public string pd_itemunit
        {
            get
            {
                return _pd_itemunit;
            }

            set
            {
                _pd_itemunit = value;
                OnPropertyChanged();
            }
        }

        public string pd_itemname
        {
            get
            {
                return _pd_itemname;
            }

            set
            {
                _pd_itemname = value;
                OnPropertyChanged();
            }
        }

        public string pd_itemuse
        {
            get
            {
                return _pd_itemuse;
            }

            set
            {
                _pd_itemuse = value;
                OnPropertyChanged();
            }
        }

        public double pd_itemquatity
        {
            get
            {
                return _pd_itemquatity;
            }

            set
            {
                _pd_itemquatity = value;
                OnPropertyChanged();
            }
        }

        public int pd_itemtypeid
        {
            get
            {
                return _pd_itemtypeid;
            }

            set
            {
                _pd_itemtypeid = value;
                OnPropertyChanged();
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the setter's property name, so each setter raises
        /// PropertyChanged for itself.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        /// <summary>
        /// Returns the enabled lines of one prescription, or null if the query fails. The join
        /// brings in prescriptiondate: once the prescription is more than one day old, only lines
        /// with pd_itemtypeid 1 are kept, otherwise every enabled line is. For example, a
        /// prescription written two days ago with lines of types 1 and 2 returns only the type-1
        /// line.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<tb_prescriptiondetal> selectPreDetal(int prescriptionid)
        {
            string sql = "select * from tb_prescriptiondetal join tb_prescription using (prescriptionid) where prescriptionid = @prescriptionid and  pd_enable and case when prescriptiondate < (current_timestamp - INTERVAL '1 days') then pd_itemtypeid = 1 else true end";
            if (dcBanThuoc.query(sql, out System.Collections.Generic.IEnumerable<tb_prescriptiondetal> objs, new { prescriptionid }))
                return objs;
            return null;
        }
    }
}
