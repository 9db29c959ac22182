/*
 * Bindable bill record. Each property setter stores its value and raises PropertyChanged, and
 * ToString renders the whole bill, including its medicine list, as JSON. Unlike
 * ModelBase.SetProperty, the setters do not compare values, so assigning the same value again
 * still notifies bindings. The private fields are plain storage with no validation; ints default
 * to 0, and strings and Medicines to null, until set.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using patientcount.DataContext;

namespace patientcount.Resources
{
    public class tb_bill : INotifyPropertyChanged
    {
        private string _billbuyer;
        private string _billphonenumber;
        private string _billaddress;
        private int _billimportagentgroupid;
        private int _billimportagentid;
        private string _billimportagentname;
        private string _billimportagentgroupname;
        private string _billbuyercode;
        private string _billbuyerage;
        private int _billroomid;
        private int _billbirthyear;
        private string _billchandoan;
        /// <summary>
        /// Holds the bill's item lines. Replacing the collection raises PropertyChanged for
        /// Medicines, while adds and removals inside it are reported by the ObservableCollection
        /// itself.
        /// </summary>
        private ObservableCollection<tb_item> _Medicines;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter reports itself,
        /// for example as billbuyer, without a string literal.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public string billbuyer
        {
            get { return _billbuyer; }
            set {
                // Every assignment notifies, even when the value is unchanged; the same holds for
                // every setter below.
                _billbuyer = value; OnPropertyChanged();
            }
        }
        public string billphonenumber
        {
            get { return _billphonenumber; }
            set {
                _billphonenumber = value; OnPropertyChanged();
            }
        }
        public string billaddress
        {
            get { return _billaddress; }
            set {
                _billaddress = value; OnPropertyChanged();
            }
        }
        public int billimportagentgroupid
        {
            get { return _billimportagentgroupid; }
            set {
                _billimportagentgroupid = value; OnPropertyChanged();
            }
        }
        public int billimportagentid
        {
            get { return _billimportagentid; }
            set {
                _billimportagentid = value; OnPropertyChanged();
            }
        }
        public string billimportagentname
        {
            get { return _billimportagentname; }
            set {
                _billimportagentname = value; OnPropertyChanged();
            }
        }
        public string billimportagentgroupname
        {
            get { return _billimportagentgroupname; }
            set {
                _billimportagentgroupname = value; OnPropertyChanged();
            }
        }
        public string billbuyercode
        {
            get { return _billbuyercode; }
            set {
                _billbuyercode = value; OnPropertyChanged();
            }
        }
        public string billbuyerage
        {
            get { return _billbuyerage; }
            set {
                _billbuyerage = value; OnPropertyChanged();
            }
        }
        public int billroomid
        {
            get { return _billroomid; }
            set {
                _billroomid = value; OnPropertyChanged();
            }
        }
        /// <summary>
        /// billbirthyear is an int kept apart from the string billbuyerage, and no setter keeps the
        /// two in step.
        /// </summary>
        public int billbirthyear
        {
            get { return _billbirthyear; }
            set {
                _billbirthyear = value; OnPropertyChanged();
            }
        }
        public string billchandoan
        {
            get { return _billchandoan; }
            set {
                _billchandoan = value; OnPropertyChanged();
            }
        }
        public ObservableCollection<tb_item> Medicines
        {
            get { return _Medicines; }
            set {
                _Medicines = value; OnPropertyChanged();
            }
        }
        public override string ToString()
        {
            return JsonSerializer.Serialize(new
            {
                billbuyer = this.billbuyer,
                billphonenumber = this.billphonenumber,
                billaddress = this.billaddress,
                billimportagentgroupid = this.billimportagentgroupid,
                billimportagentid = this.billimportagentid,
                billimportagentname = this.billimportagentname,
                billimportagentgroupname = this.billimportagentgroupname,
                billbuyercode = this.billbuyercode,
                billbuyerage = this.billbuyerage,
                billroomid = this.billroomid,
                billbirthyear = this.billbirthyear,
                billchandoan = this.billchandoan,
                Medicines = this.Medicines
            });
        }
    }
}
