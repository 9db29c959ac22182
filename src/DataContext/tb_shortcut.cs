/*
 * Holds one shortcut row for data binding, with change notification on every setter, and loads the
 * enabled shortcuts from tb_shortcut.
 */
using System.Collections.Generic;
using System.ComponentModel;
using static patientcount.DataContext.dcBanThuoc;

namespace patientcount.DataContext
{
    public class tb_shortcut : INotifyPropertyChanged
    {
        private int _shortcutid;
        private string _shortcutcode;
        private string _shortcutvalue;
        private int _shortcuttype;
        /// <summary>
        /// selectShortcut leaves out rows where this is false.
        /// </summary>
        private bool _shortcutenable;

        public int shortcutid
        {
            get
            {
                return _shortcutid;
            }

            set
            {
                _shortcutid = value;
                OnPropertyChanged();
            }
        }

        public string shortcutcode
        {
            get
            {
                return _shortcutcode;
            }

            set
            {
                _shortcutcode = value;
                OnPropertyChanged();
            }
        }

        public string shortcutvalue
        {
            get
            {
                return _shortcutvalue;
            }

            set
            {
                _shortcutvalue = value;
                OnPropertyChanged();
            }
        }

        public int shortcuttype
        {
            get
            {
                return _shortcuttype;
            }

            set
            {
                _shortcuttype = value;
                OnPropertyChanged();
            }
        }

        public bool shortcutenable
        {
            get
            {
                return _shortcutenable;
            }

            set
            {
                _shortcutenable = value;
                OnPropertyChanged();
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the setter's property name, so each setter raises
        /// PropertyChanged for itself.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        /// <summary>
        /// Returns only rows whose shortcutenable is true, or null if the query fails. There is no
        /// ORDER BY, so the rows come back in no set order.
        /// </summary>
        public static IEnumerable<tb_shortcut> selectShortcut()
        {
            string sql = "SELECT * FROM tb_shortcut WHERE shortcutenable;";
            if (dcBanThuoc.query<tb_shortcut>(sql, out IEnumerable<tb_shortcut> shortcuts))
                return shortcuts;
            return null;
        }
    }
}
