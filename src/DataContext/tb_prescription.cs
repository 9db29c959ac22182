/*
 * Holds one prescription for data binding: patient and doctor details, a list of medicine lines,
 * and change notification on every property setter. Static methods run SQL through dcBanThuoc to
 * insert a prescription with its lines in one statement, list prescriptions, delete one, and count
 * the days since it was written. insertBill first copies each medicine field into the parallel
 * arrays of the Extend region. The insert statement then expands those arrays back into detail
 * rows. The filter method lets a search box match a prescription by id, patient code or patient
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using Dapper;
using static patientcount.DataContext.dcBanThuoc;
using System.Windows;

namespace patientcount.DataContext
{
    public class tb_prescription : INotifyPropertyChanged, Controls.filter
    {
        #region Message
        int _prescriptionid;
        string _prescriptioncode;
        DateTime _prescriptiondate;
        int _patientcode;
        string _patientname;
        string _patientaddress;
        string _patientage;
        string _patientdiagnose;
        int _patientbirthdayyear;
        string _doctorcode;
        string _doctorname;
        string _doctornote;
        int _doctorroomid;
        string _patientgender;
        double _patientweight;
        int _doctorid;
        string _doctordepartmentname;
        string _doctorphonenumber;
        string _patientidentificationnumber;
        string _patientbirthday;
        string _patientinsurancecode;
        string _patientphone;
        string _nuoiduong;
        /// <summary>
        /// Detail lines shown with this prescription; insertBill reads this collection, so it must
        /// be non-null before that call.
        /// </summary>
        ObservableCollection<tb_prescriptiondetal> _Medicines;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises
        /// PropertyChanged for itself; setters raise it even when the new value equals the old one.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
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
        public string prescriptioncode
        {
            get
            {
                return _prescriptioncode;
            }

            set
            {
                _prescriptioncode = value;
                OnPropertyChanged();
            }
        }
        public DateTime prescriptiondate
        {
            get
            {
                return _prescriptiondate;
            }

            set
            {
                _prescriptiondate = value;
                OnPropertyChanged();
            }
        }
        public int patientcode
        {
            get
            {
                return _patientcode;
            }

            set
            {
                _patientcode = value;
                OnPropertyChanged();
            }
        }
        public string patientname
        {
            get
            {
                return _patientname;
            }

            set
            {
                _patientname = value;
                OnPropertyChanged();
            }
        }
        public string patientaddress
        {
            get
            {
                return _patientaddress;
            }

            set
            {
                _patientaddress = value;
                OnPropertyChanged();
            }
        }
        public string patientage
        {
            get
            {
                return _patientage;
            }

            set
            {
                _patientage = value;
                OnPropertyChanged();
            }
        }
        public string patientdiagnose
        {
            get
            {
                return _patientdiagnose;
            }

            set
            {
                _patientdiagnose = value;
                OnPropertyChanged();
            }
        }
        public int patientbirthdayyear
        {
            get
            {
                return _patientbirthdayyear;
            }

            set
            {
                _patientbirthdayyear = value;
                OnPropertyChanged();
            }
        }
        public string doctorcode
        {
            get
            {
                return _doctorcode;
            }

            set
            {
                _doctorcode = value;
                OnPropertyChanged();
            }
        }
        public string doctorname
        {
            get
            {
                return _doctorname;
            }

            set
            {
                _doctorname = value;
                OnPropertyChanged();
            }
        }
        public string doctornote
        {
            get
            {
                return _doctornote;
            }

            set
            {
                _doctornote = value;
                OnPropertyChanged();
            }
        }
        public int doctorroomid
        {
            get
            {
                return _doctorroomid;
            }

            set
            {
                _doctorroomid = value;
                OnPropertyChanged();
            }
        }
        public string patientgender
        {
            get
            {
                return _patientgender;
            }

            set
            {
                _patientgender = value;
                OnPropertyChanged();
            }
        }
        public double patientweight
        {
            get
            {
                return _patientweight;
            }

            set
            {
                _patientweight = value;
                OnPropertyChanged();
            }
        }
        public int doctorid
        {
            get
            {
                return _doctorid;
            }

            set
            {
                _doctorid = value;
                OnPropertyChanged();
            }
        }
        public string doctordepartmentname
        {
            get
            {
                return _doctordepartmentname;
            }

            set
            {
                _doctordepartmentname = value;
                OnPropertyChanged();
            }
        }
        public string doctorphonenumber
        {
            get
            {
                return _doctorphonenumber;
            }

            set
            {
                _doctorphonenumber = value;
                OnPropertyChanged();
            }
        }
        public string patientidentificationnumber
        {
            get
            {
                return _patientidentificationnumber;
            }

            set
            {
                _patientidentificationnumber = value;
                OnPropertyChanged();
            }
        }
        public string patientbirthday
        {
            get
            {
                return _patientbirthday;
            }

            set
            {
                _patientbirthday = value;
                OnPropertyChanged();
            }
        }
        public string patientinsurancecode
        {
            get
            {
                return _patientinsurancecode;
            }

            set
            {
                _patientinsurancecode = value;
                OnPropertyChanged();
            }
        }
        public string patientphone
        {
            get
            {
                return _patientphone;
            }

            set
            {
                _patientphone = value;
                OnPropertyChanged();
            }
        }
        public string nuoiduong
        {
            get
            {
                return _nuoiduong;
            }

            set
            {
                _nuoiduong = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged for Medicines; adding or removing
        /// lines raises the ObservableCollection's own change events instead.
        /// </summary>
        public ObservableCollection<tb_prescriptiondetal> Medicines
        {
            get
            {
                return _Medicines;
            }

            set
            {
                _Medicines = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region Extend
        /// <summary>
        /// Parallel arrays that insertBill fills, one element per medicine line, and that are bound
        /// as SQL parameters; index i in every array belongs to the same line.
        /// </summary>
        public Guid[] pd_itemids { get; set; }
        public string[] pd_itemcodes { get; set; }
        public string[] dosages { get; set; }
        public string[] usermanuals { get; set; }
        public string[] pd_itemunits { get; set; }
        public double[] pd_itemquatitys { get; set; }
        public string[] pd_itemnames { get; set; }
        public string[] pd_itemuses { get; set; }
        public int[] pd_itemtypeids { get; set; }
        #endregion

        /// <summary>
        /// Saves the prescription and its medicine lines and returns the prescriptionid rows the
        /// insert gives back, or null when the query reports failure. It overwrites the Extend
        /// arrays on the bill that is passed in.
        /// </summary>
        public static IEnumerable<tb_prescription> insertBill(tb_prescription bill)
        {
            // Each projection walks Medicines in the same order, so with lines A and B every array
            // has length 2, with A at index 0 and B at index 1.
            bill.pd_itemids = bill.Medicines.Select(x => x.pd_itemid).ToArray();
            bill.pd_itemcodes = bill.Medicines.Select(x => x.pd_itemcode).ToArray();
            bill.dosages = bill.Medicines.Select(x => x.dosage).ToArray();
            bill.usermanuals = bill.Medicines.Select(x => x.usermanual).ToArray();
            bill.pd_itemunits = bill.Medicines.Select(x => x.pd_itemunit).ToArray();
            bill.pd_itemquatitys = bill.Medicines.Select(x => x.pd_itemquatity).ToArray();
            bill.pd_itemnames = bill.Medicines.Select(x => x.pd_itemname).ToArray();
            bill.pd_itemuses = bill.Medicines.Select(x => x.pd_itemuse).ToArray();
            bill.pd_itemtypeids = bill.Medicines.Select(x => x.pd_itemtypeid).ToArray();
            // The CTE inserts the header and hands its new prescriptionid to the detail insert,
            // where the UNNEST calls expand the arrays into one row per medicine. prescriptionid
            // and prescriptiondate are not in the column list, so the table supplies them. The
            // final RETURNING gives one row per inserted detail, so an empty Medicines yields an
            // empty result even though the header row is written.
            string sql = "WITH rows AS " +
                        "(INSERT INTO tb_prescription" +
                        "(prescriptioncode, patientcode, patientname, patientaddress, patientage, patientdiagnose, patientbirthdayyear, doctorcode, doctorname, doctornote, doctorroomid, patientgender, patientweight, doctorid, doctordepartmentname, doctorphonenumber, patientidentificationnumber, patientbirthday, patientinsurancecode, patientphone, nuoiduong)" +
                        " VALUES(@prescriptioncode, @patientcode, @patientname, @patientaddress, @patientage, @patientdiagnose, @patientbirthdayyear, @doctorcode, @doctorname, @doctornote, @doctorroomid, @patientgender, @patientweight, @doctorid, @doctordepartmentname, @doctorphonenumber, @patientidentificationnumber, @patientbirthday, @patientinsurancecode, @patientphone, @nuoiduong) RETURNING prescriptionid)" +
                        " INSERT INTO tb_prescriptiondetal(prescriptionid, pd_itemid, pd_itemcode, dosage, usermanual, pd_itemunit, pd_itemquatity, pd_itemname, pd_itemuse, pd_itemtypeid)" +
                        " SELECT prescriptionid, UNNEST(ARRAY[@pd_itemids]) as pd_itemid, UNNEST(ARRAY[@pd_itemcodes]) as pd_itemcode, UNNEST(ARRAY[@dosages]) as dosage, UNNEST(ARRAY[@usermanuals]) as usermanual, UNNEST(ARRAY[@pd_itemunits]) as pd_itemunit, UNNEST(ARRAY[@pd_itemquatitys]) as pd_itemquatity, UNNEST(ARRAY[@pd_itemnames]) as pd_itemname, UNNEST(ARRAY[@pd_itemuses]) as pd_itemuse, UNNEST(ARRAY[@pd_itemtypeids]) as pd_itemtypeid FROM (SELECT prescriptionid FROM rows) as xara RETURNING prescriptionid;";
            // query reports success as its bool and hands the rows back through the out parameter;
            // bill supplies every @ parameter by matching property name.
            if (dcBanThuoc.query(sql, out IEnumerable<tb_prescription> bills, bill))
                return bills;
            return null;
        }
        /// <summary>
        /// Lists the enabled prescriptions newest first. Returns null if the query fails.
        /// </summary>
        public static IEnumerable<tb_prescription> selectPre()
        {
            string sql = "select * from tb_prescription WHERE prescription_enable ORDER BY prescriptionid DESC;";
            if (dcBanThuoc.query(sql, out IEnumerable<tb_prescription> bills))
                return bills;
            return null;
        }
        /// <summary>
        /// Lists one doctor's prescriptions newest first, or null if the query fails. AND binds
        /// tighter than OR, so a row matches in two cases. It is that doctor's and dated within the
        /// last seven days. Or it is among that doctor's 500 newest enabled prescriptions older
        /// than seven days and has at least one detail with pd_itemtypeid 1.
        /// </summary>
        public static IEnumerable<tb_prescription> selectPre(int userid)
        {
            string sql = "select * from tb_prescription where doctorid = @userid and prescriptiondate >= (current_timestamp - INTERVAL '7 days') or prescriptionid in (select prescriptionid from tb_prescriptiondetal where prescriptionid in (select prescriptionid from tb_prescription where doctorid = @userid and prescriptiondate < (current_timestamp - INTERVAL '7 days') and prescription_enable ORDER BY prescriptionid DESC limit 500) and pd_itemtypeid = 1 group by prescriptionid) ORDER BY prescriptionid DESC;";
            if (dcBanThuoc.query(sql, out IEnumerable<tb_prescription> bills, new { userid }))
                return bills;
            return null;
        }
        
        /// <summary>
        /// Deletes the header and then its detail rows in one command, both keyed by the same
        /// prescriptionid; the result is Execute's success flag.
        /// </summary>
        public static bool deletePre(tb_prescription pre)
        {
            string sql = "DELETE FROM tb_prescription WHERE prescriptionid = @prescriptionid;DELETE FROM tb_prescriptiondetal WHERE prescriptionid = @prescriptionid;";
            return dcBanThuoc.Execute(sql, new { pre.prescriptionid });
        }
        public static double SoluongDays(tb_prescription pre)
        {
            string sql = "SELECT EXTRACT(DAY FROM( current_timestamp - @prescriptiondate))";
            return dcBanThuoc.connectDB.ExecuteScalar<double>(sql, pre);
        }
        
        #region Controls.filter

        public bool filter(string input)
        {
            // Input is trimmed and lowercased, so " NT123 " and "nt123" behave the same; a null
            // input throws here.
            input = input.Trim().ToLower();
            // An "nt" prefix followed by digits is compared with prescriptionid, e.g. "nt123" with
            // 123; plain "nt" skips this test because its length is 2.
            if (input.StartsWith("nt") && input.Length > 2)
            {
                if (int.TryParse(input.Substring(2), out int res))
                {
                    if (prescriptionid == res)
                        return true;
                }
            }
            // A failed prefix test still falls through, so "nt123" with a different id fails this
            // parse and reaches the name test; "42" matches patientcode 42.
            if (int.TryParse(input, out int result))
            {
                if (patientcode == result)
                    return true;
            }
            // Last test: a text search on patientname through Resources.Text.contans.
            if (Resources.Text.contans(this.patientname, input, false))
                return true;

            return false;
        }

        /// <summary>
        /// Required by Controls.filter; this type takes no action on enter and always reports
        /// false.
        /// </summary>
        public bool enter(string input)
        {
            return false;
        }

        #endregion
    }
}
