/*
 * Holds one detail row of a report for data binding, linked to its report through reportid, with
 * change notification on every setter. select loads all rows for one report. tb_report.select uses
 * it to fill reportdetals after finding the report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static patientcount.DataContext.dcBanThuoc;
using System.Runtime.CompilerServices;

namespace patientcount.DataContext
{
    public class tb_reportdetal : INotifyPropertyChanged
    {
        private Guid _reportdetalid;
        /// <summary>
        /// Links the row to tb_report.reportid; select filters on this value.
        /// </summary>
        private Guid _reportid;
        private int _reportdetaltype;
        private string _textfind;
        private int _textreplacetype;
        private string _reportdetasql;
        private string _textreplace;

        public Guid reportdetalid
        {
            get
            {
                return _reportdetalid;
            }

            set
            {
                _reportdetalid = value;
                OnPropertyChanged();
            }
        }

        public Guid reportid
        {
            get
            {
                return _reportid;
            }

            set
            {
                _reportid = value;
                OnPropertyChanged();
            }
        }

        public int reportdetaltype
        {
            get
            {
                return _reportdetaltype;
            }

            set
            {
                _reportdetaltype = value;
                OnPropertyChanged();
            }
        }

        public string textfind
        {
            get
            {
                return _textfind;
            }

            set
            {
                _textfind = value;
                OnPropertyChanged();
            }
        }

        public int textreplacetype
        {
            get
            {
                return _textreplacetype;
            }

            set
            {
                _textreplacetype = value;
                OnPropertyChanged();
            }
        }

        public string reportdetasql
        {
            get
            {
                return _reportdetasql;
            }

            set
            {
                _reportdetasql = value;
                OnPropertyChanged();
            }
        }

        public string textreplace
        {
            get
            {
                return _textreplace;
            }

            set
            {
                _textreplace = value;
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
        /// Returns every detail row whose reportid matches, or null if the query fails. The SQL has
        /// no ORDER BY, so the rows come back in no set order.
        /// </summary>
        public static IEnumerable<tb_reportdetal> select(Guid reportid)
        {
            string sql = "SELECT * FROM tb_reportdetal WHERE reportid = @reportid;";
            if (dcBanThuoc.query(sql, out IEnumerable<tb_reportdetal> reportdetals, new { reportid }))
                return reportdetals;
            return null;
        }
    }
}
