/*
 * Represents a medicine template header together with its detail lines. insertTemplate writes the
 * header and all its details in one PostgreSQL statement, and selectTemplate lists the enabled
 * templates an account may use. Detail lines are read separately through
 * tb_medicinetemplatedetal.selectTemplateDetal, keyed by medicinetemplateid.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace patientcount.DataContext
{
    public class tb_medicinetemplate : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private int _medicinetemplateid;
        public int medicinetemplateid { get => _medicinetemplateid; set { _medicinetemplateid = value; OnPropertyChanged(); } }
        private string _medicinetemplatename;
        public string medicinetemplatename { get => _medicinetemplatename; set { _medicinetemplatename = value; OnPropertyChanged(); } }
        private int[] _medicinetemplateusers;
        public int[] medicinetemplateusers { get => _medicinetemplateusers; set { _medicinetemplateusers = value; OnPropertyChanged(); } }
        private bool _medicinetemplateenable;
        public bool medicinetemplateenable { get => _medicinetemplateenable; set { _medicinetemplateenable = value; OnPropertyChanged(); } }
        private DateTime _medicinetemplatedate;
        public DateTime medicinetemplatedate { get => _medicinetemplatedate; set { _medicinetemplatedate = value; OnPropertyChanged(); } }
        /// <summary>
        /// Detail lines of this template. insertTemplate reads them, and it throws if this is null.
        /// </summary>
        private ObservableCollection<tb_medicinetemplatedetal> _MeditempDetal;
        public ObservableCollection<tb_medicinetemplatedetal> MeditempDetal { get => _MeditempDetal; set { _MeditempDetal = value; OnPropertyChanged(); } }

        public static IEnumerable<tb_medicinetemplate> insertTemplate(tb_medicinetemplate temp)
        {
            var param = new DynamicParameters();

            // Reflection adds every public property except the detail collection as a named
            // parameter. The SQL references only medicinetemplatename and medicinetemplateusers,
            // so the others are sent but unused.
            foreach (PropertyInfo pro in temp.GetType().GetProperties())
            {
                if (pro.Name != "MeditempDetal")
                    param.Add(pro.Name, pro.GetValue(temp));
            }
            // Each detail column is sent as one parallel array in MeditempDetal order. The UNNEST
            // calls in the SQL expand these side by side, so element i of every array forms detail
            // row i. With 3 details, each array has 3 elements and 3 rows are inserted.
            param.Add("@itemcode", temp.MeditempDetal.Select(x => x.itemcode).ToArray());
            param.Add("@itemname", temp.MeditempDetal.Select(x => x.itemname).ToArray());
            param.Add("@itemproperties", temp.MeditempDetal.Select(x => x.itemproperties).ToArray());
            param.Add("@itemnote", temp.MeditempDetal.Select(x => x.itemnote).ToArray());
            param.Add("@itemquantity", temp.MeditempDetal.Select(x => x.itemquantity).ToArray());
            param.Add("@itemunit", temp.MeditempDetal.Select(x => x.itemunit).ToArray());
            param.Add("@itemlieudung", temp.MeditempDetal.Select(x => x.itemlieudung).ToArray());
            param.Add("@itemhdsd", temp.MeditempDetal.Select(x => x.itemhdsd).ToArray());
            param.Add("@itemuse", temp.MeditempDetal.Select(x => x.itemuse).ToArray());
            param.Add("@mt_itemtypeid", temp.MeditempDetal.Select(x => x.mt_itemtypeid).ToArray());

            // The CTE inserts the header and yields its new id, then the outer INSERT pairs that
            // id with each unnested detail row. PostgreSQL runs a data-modifying CTE even when the
            // outer statement inserts nothing, so an empty MeditempDetal still creates the header
            // row.
            string sql =  @"WITH rows AS (INSERT INTO tb_medicinetemplate(medicinetemplatename, medicinetemplateusers) 
                            VALUES(@medicinetemplatename, @medicinetemplateusers) RETURNING medicinetemplateid)
                            INSERT INTO tb_medicinetemplatedetal(medicinetemplateid, itemcode, itemname, itemproperties, itemnote, itemquantity, itemunit, itemlieudung, itemhdsd, itemuse, mt_itemtypeid)
                            SELECT medicinetemplateid, UNNEST(ARRAY[@itemcode]) as itemcode, UNNEST(ARRAY[@itemname]) as itemname,
                            UNNEST(ARRAY[@itemproperties]) as itemproperties, UNNEST(ARRAY[@itemnote]) as itemnote, UNNEST(ARRAY[@itemquantity]) as itemquantity,
                            UNNEST(ARRAY[@itemunit]) as itemunit, UNNEST(ARRAY[@itemlieudung]) as itemlieudung,
                            UNNEST(ARRAY[@itemhdsd]) as itemhdsd, UNNEST(ARRAY[@itemuse]) as itemuse, UNNEST(ARRAY[@mt_itemtypeid]) as mt_itemtypeid
                            FROM (SELECT medicinetemplateid FROM rows) as xara RETURNING medicinetemplateid;";
            // The result holds one object per inserted detail row, each with only
            // medicinetemplateid filled from RETURNING. With 3 details you get 3 objects carrying
            // the same id, and with none an empty sequence.
            if(dcBanThuoc.query<tb_medicinetemplate>(sql, out var rt, param))
            {
                return rt;
            }
            return null;
        }

        /// <summary>
        /// Lists the enabled templates visible to an account: those with accountid in
        /// medicinetemplateusers, or with no user list at all (null or empty). In the format
        /// string, {{}} comes out as the literal '{}', the empty-array value.
        /// </summary>
        public static IEnumerable<tb_medicinetemplate> selectTemplate(int accountid)
        {
            // accountid is formatted into the SQL as integer text, so 7 gives "7 =
            // ANY(medicinetemplateusers)".
            var sql = string.Format(@"SELECT * FROM  tb_medicinetemplate WHERE medicinetemplateenable and ({0} = ANY(medicinetemplateusers) OR medicinetemplateusers is null or medicinetemplateusers = '{{}}');", accountid);
            if(dcBanThuoc.query<tb_medicinetemplate>(sql, out var rt))
            {
                return rt;
            }
            return null;
        }
    }
}
