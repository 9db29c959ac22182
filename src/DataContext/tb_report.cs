/*
 * Holds one report definition for data binding: its name, its stored content as bytes, its type,
 * user and print size, and the detail rows that belong to it. select loads the first report of a
 * given type and then fetches that report's details through tb_reportdetal.select, so the returned
 * object carries its details. getAll returns every report without details. update writes back only
 * the byte content.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static patientcount.DataContext.dcBanThuoc;

namespace patientcount.DataContext
{
    public class tb_report : INotifyPropertyChanged
    {
        private Guid _reportid;
        private DateTime _reportdate;
        private string _reportname;
        private byte[] _reportvalue;
        private int _reporttype;
        private int _reportuser;
        private Guid _report_masterid;
        private bool _reportenable;
        private int _reportprintsize;
        private string _reportsql;
        /// <summary>
        /// Filled only by select; reports that come from getAll keep it null.
        /// </summary>
        private IEnumerable<tb_reportdetal> _reportdetals;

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

        public DateTime reportdate
        {
            get
            {
                return _reportdate;
            }

            set
            {
                _reportdate = value;
                OnPropertyChanged();
            }
        }

        public string reportname
        {
            get
            {
                return _reportname;
            }

            set
            {
                _reportname = value;
                OnPropertyChanged();
            }
        }

        public byte[] reportvalue
        {
            get
            {
                return _reportvalue;
            }

            set
            {
                _reportvalue = value;
                OnPropertyChanged();
            }
        }

        public int reporttype
        {
            get
            {
                return _reporttype;
            }

            set
            {
                _reporttype = value;
                OnPropertyChanged();
            }
        }

        public int reportuser
        {
            get
            {
                return _reportuser;
            }

            set
            {
                _reportuser = value;
                OnPropertyChanged();
            }
        }

        public Guid report_masterid
        {
            get
            {
                return _report_masterid;
            }

            set
            {
                _report_masterid = value;
                OnPropertyChanged();
            }
        }

        public bool reportenable
        {
            get
            {
                return _reportenable;
            }

            set
            {
                _reportenable = value;
                OnPropertyChanged();
            }
        }

        public int reportprintsize
        {
            get
            {
                return _reportprintsize;
            }

            set
            {
                _reportprintsize = value;
                OnPropertyChanged();
            }
        }

        public string reportsql
        {
            get
            {
                return _reportsql;
            }

            set
            {
                _reportsql = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<tb_reportdetal> reportdetals
        {
            get
            {
                return _reportdetals;
            }

            set
            {
                _reportdetals = value;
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

        #endregion INotifyPropertyChanged

        /// <summary>
        /// Looks up by reporttype, not by reportid: id is compared with the type column. When
        /// several reports share the type, the first row returned is used, and no row or a failed
        /// query gives null. The details come from a second query, and a null from that query is
        /// stored as it is.
        /// </summary>
        public static tb_report select(int id)
        {
            string sql = "SELECT * FROM tb_report WHERE reporttype = @id;";
            if (dcBanThuoc.query<tb_report>(sql, out IEnumerable<tb_report> reports, new { id }))
            {
                if (reports.Any())
                {
                    var report = reports.First();
                    report.reportdetals = tb_reportdetal.select(report.reportid);
                    return report;
                }
            }
            return null;
        }
        /// <summary>
        /// Reads every report, enabled or not, without loading reportdetals; returns null if the
        /// query fails.
        /// </summary>
        public static IEnumerable<tb_report> getAll()
        {
            string sql = "SELECT * FROM tb_report;";
            if (dcBanThuoc.query(sql, out IEnumerable<tb_report> objs))
                return objs;
            return null;
        }

        /// <summary>
        /// Only reportvalue changes, matched by reportid; other edited properties on rp are not
        /// saved. Returns Execute's success flag.
        /// </summary>
        public static bool update(tb_report rp)
        {
            string sql = "UPDATE tb_report SET reportvalue = @reportvalue WHERE reportid = @reportid;";
            return dcBanThuoc.Execute(sql, rp);
        }
    }
}
