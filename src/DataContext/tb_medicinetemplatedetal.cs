/*
 * Represents one line of a medicine template. Its columns match those that
 * tb_medicinetemplate.insertTemplate writes with unnested arrays. selectTemplateDetal reads back
 * all lines of one template by its id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace patientcount.DataContext
{
    public class tb_medicinetemplatedetal : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Row key of the line itself. insertTemplate does not supply it, so it comes from the
        /// database.
        /// </summary>
        private int _medicinetemplatedetalid;
        public int medicinetemplatedetalid { get => _medicinetemplatedetalid; set { _medicinetemplatedetalid = value; OnPropertyChanged(); } }
        private int _medicinetemplateid;
        /// <summary>
        /// Key of the owning tb_medicinetemplate row, filled by insertTemplate from the header id
        /// it has just inserted.
        /// </summary>
        public int medicinetemplateid { get => _medicinetemplateid; set { _medicinetemplateid = value; OnPropertyChanged(); } }
        private string _itemcode;
        public string itemcode { get => _itemcode; set { _itemcode = value; OnPropertyChanged(); } }
        private string _itemname;
        public string itemname { get => _itemname; set { _itemname = value; OnPropertyChanged(); } }
        private string _itemproperties;
        public string itemproperties { get => _itemproperties; set { _itemproperties = value; OnPropertyChanged(); } }
        private string _itemnote;
        public string itemnote { get => _itemnote; set { _itemnote = value; OnPropertyChanged(); } }
        private double _itemquantity;
        /// <summary>
        /// Held as a double, matching the double array that insertTemplate sends for itemquantity.
        /// </summary>
        public double itemquantity { get => _itemquantity; set { _itemquantity = value; OnPropertyChanged(); } }
        private string _itemunit;
        public string itemunit { get => _itemunit; set { _itemunit = value; OnPropertyChanged(); } }
        private string _itemlieudung;
        public string itemlieudung { get => _itemlieudung; set { _itemlieudung = value; OnPropertyChanged(); } }
        private string _itemhdsd;
        public string itemhdsd { get => _itemhdsd; set { _itemhdsd = value; OnPropertyChanged(); } }
        private string _itemuse;
        public string itemuse { get => _itemuse; set { _itemuse = value; OnPropertyChanged(); } }
        private int _mt_itemtypeid;
        public int mt_itemtypeid { get => _mt_itemtypeid; set { _mt_itemtypeid = value; OnPropertyChanged(); } }

        /// <summary>
        /// tempid is formatted into the SQL as integer text, so 5 gives "WHERE medicinetemplateid =
        /// 5". With no ORDER BY, rows come in whatever order the database returns them. An id with
        /// no lines yields an empty sequence.
        /// </summary>
        public static IEnumerable<tb_medicinetemplatedetal> selectTemplateDetal(int tempid)
        {
            var sql = string.Format(@"SELECT * FROM tb_medicinetemplatedetal
                                    WHERE medicinetemplateid = {0};", tempid);
            if (dcBanThuoc.query<tb_medicinetemplatedetal>(sql, out var rt))
            {
                return rt;
            }
            return null;
        }
    }
}
