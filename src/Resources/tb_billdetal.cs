/*
 * Bindable record for one bill line. Each setter stores its value and raises PropertyChanged under
 * its own name through CallerMemberName. There is no equality check, so bindings refresh on every
 * assignment, including repeats of the same value. It holds data only, with no validation or other
 * behavior.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace patientcount.Resources
{
    public class tb_billdetal : INotifyPropertyChanged
    {
        private int _billdetaordernumber;
        private string _billdetaitemname;
        private string _billdetaitemunit;
        /// <summary>
        /// A double, so fractional quantities such as 0.5 or 1.5 are kept; the int fields default
        /// to 0 until set.
        /// </summary>
        private double _billdetaitemquantity;
        private string _billdetanote;
        private int _billdetaitemid;
        private string _billdetaitemcode;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event delegate is read once through ?., so a handler list emptied between the check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Nothing in this class keeps billdetaordernumber unique or sequential.
        /// </summary>
        public int billdetaordernumber
        {
            get { return _billdetaordernumber; }
            set {
                _billdetaordernumber = value; OnPropertyChanged();
            }
        }
        public string billdetaitemname
        {
            get { return _billdetaitemname; }
            set {
                _billdetaitemname = value; OnPropertyChanged();
            }
        }
        public string billdetaitemunit
        {
            get { return _billdetaitemunit; }
            set {
                _billdetaitemunit = value; OnPropertyChanged();
            }
        }
        public double billdetaitemquantity
        {
            get { return _billdetaitemquantity; }
            set {
                _billdetaitemquantity = value; OnPropertyChanged();
            }
        }
        public string billdetanote
        {
            get { return _billdetanote; }
            set {
                _billdetanote = value; OnPropertyChanged();
            }
        }
        public int billdetaitemid
        {
            get { return _billdetaitemid; }
            set {
                _billdetaitemid = value; OnPropertyChanged();
            }
        }
        public string billdetaitemcode
        {
            get { return _billdetaitemcode; }
            set {
                _billdetaitemcode = value; OnPropertyChanged();
            }
        }
    }
}
