/*
 * Holds one item row for data binding, raising PropertyChanged from every setter so bound controls
 * refresh. getItems loads the shown items through dcBanThuoc, with Dapper filling properties whose
 * names match the columns. Searches go through filter for text matches and enter for exact code or
 * id lookup. soluongString carries the typed quantity and copies it into soluong whenever it
 * parses as an integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Windows;

namespace patientcount.DataContext
{
    /// <summary>
    /// Implements patientcount.Controls.filter through the filter and enter methods below.
    /// </summary>
    public class tb_item : INotifyPropertyChanged, patientcount.Controls.filter
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, so every setter raises the
        /// event for its own property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private Guid _itemid;
        public Guid itemid { get => _itemid; set { _itemid = value; OnPropertyChanged(); } }
        private string _itemcode;
        public string itemcode { get => _itemcode; set { _itemcode = value; OnPropertyChanged(); } }
        private string _itembarcode;
        public string itembarcode { get => _itembarcode; set { _itembarcode = value; OnPropertyChanged(); } }
        private string _itemname;
        public string itemname { get => _itemname; set { _itemname = value; OnPropertyChanged(); } }
        private string _itemproperties;
        public string itemproperties { get => _itemproperties; set { _itemproperties = value; OnPropertyChanged(); } }
        private string _itemtypename;
        public string itemtypename { get => _itemtypename; set { _itemtypename = value; OnPropertyChanged(); } }
        private string _itemunit;
        public string itemunit { get => _itemunit; set { _itemunit = value; OnPropertyChanged(); } }
        private string _itemcountry;
        public string itemcountry { get => _itemcountry; set { _itemcountry = value; OnPropertyChanged(); } }
        private string _itemcompany;
        public string itemcompany { get => _itemcompany; set { _itemcompany = value; OnPropertyChanged(); } }
        private string _itemwrap;
        public string itemwrap { get => _itemwrap; set { _itemwrap = value; OnPropertyChanged(); } }
        private string _itemnumber;
        public string itemnumber { get => _itemnumber; set { _itemnumber = value; OnPropertyChanged(); } }
        private bool _itemcanreturn;
        public bool itemcanreturn { get => _itemcanreturn; set { _itemcanreturn = value; OnPropertyChanged(); } }
        private double _itemquantity;
        public double itemquantity { get => _itemquantity; set { _itemquantity = value; OnPropertyChanged(); } }
        private bool _itemenable;
        public bool itemenable { get => _itemenable; set { _itemenable = value; OnPropertyChanged(); } }
        private string _itemnote;
        public string itemnote { get => _itemnote; set { _itemnote = value; OnPropertyChanged(); } }
        private int _itemversion;
        public int itemversion { get => _itemversion; set { _itemversion = value; OnPropertyChanged(); } }
        private bool _itemshow;
        public bool itemshow { get => _itemshow; set { _itemshow = value; OnPropertyChanged(); } }
        private string _itemlevel;
        public string itemlevel { get => _itemlevel; set { _itemlevel = value; OnPropertyChanged(); } }
        private string _itemuse;
        public string itemuse { get => _itemuse; set { _itemuse = value; OnPropertyChanged(); } }
        private string _itemcontent;
        public string itemcontent { get => _itemcontent; set { _itemcontent = value; OnPropertyChanged(); } }
        private int _itemtypeid;
        public int itemtypeid { get => _itemtypeid; set { _itemtypeid = value; OnPropertyChanged(); } }
        private string _itemusermanual;
        public string itemusermanual { get => _itemusermanual; set { _itemusermanual = value; OnPropertyChanged(); } }
        private int _itemselltypeid;
        public int itemselltypeid { get => _itemselltypeid; set { _itemselltypeid = value; OnPropertyChanged(); } }
        private int _itemstt20;
        public int itemstt20 { get => _itemstt20; set { _itemstt20 = value; OnPropertyChanged(); } }
        private bool _itembidding;
        public bool itembidding { get => _itembidding; set { _itembidding = value; OnPropertyChanged(); } }
        /// <summary>
        /// Text-entry form of the quantity. Text that parses as an int also updates soluong, so
        /// "12" sets soluong to 12. Text such as "1.5" or "" leaves soluong at its last parsed
        /// value.
        /// </summary>
        private string _soluongString;
        public string soluongString { get => _soluongString; set
            {
                _soluongString = value;
                OnPropertyChanged();
                int t;
                if (int.TryParse(value, out t))
                {
                    soluong = t;
                }
            } }
        private string _lieudung;
        public string lieudung { get => _lieudung; set { _lieudung = value; OnPropertyChanged(); } }
        private string _warning;
        public string warning { get => _warning; set { _warning = value; OnPropertyChanged(); } }
        private int _soluong;
        public int soluong { get => _soluong; set { _soluong = value; OnPropertyChanged(); } }


        /// <summary>
        /// Selects only rows whose itemshow column is true. On an empty result it returns a new
        /// empty list rather than null. Exceptions from the query propagate, because
        /// dcBanThuoc.query throws rather than returning false.
        /// </summary>
        public static List<tb_item> getItems()
        {
            string sqlquerry = "select * from tb_item where itemshow;";
            if(dcBanThuoc.query<tb_item>(sqlquerry, out var items))
            {
                if(items.Any())
                    return items.ToList();
            }
            return new List<tb_item>();
        }
        /// <summary>
        /// Checks itemcode, then itemname, then itemproperties with Resources.Text.contans, and
        /// returns true at the first field it accepts.
        /// </summary>
        public bool filter(string input)
        {
            if (Resources.Text.contans(itemcode, input))
                return true;
            else if (Resources.Text.contans(itemname, input))
                return true;
            else if (Resources.Text.contans(itemproperties, input))
                return true;
            else return false;
        }
        /// <summary>
        /// Exact match ignoring case, first against itemcode and then against the Guid's string
        /// form. For example, input "ABC" matches itemcode "abc". When both itemcode and input are
        /// null, the first comparison is null == null, which returns true.
        /// </summary>
        public bool enter(string input)
        {
            if(itemcode?.ToLower() == input?.ToLower())
            {
                return true;
            }
            else if(itemid.ToString().ToLower() == input?.ToLower())
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Joins name and level with " - ". A null part concatenates as empty, so a null itemlevel
        /// yields "name - ".
        /// </summary>
        public override string ToString()
        {
            return itemname + " - " + itemlevel;
        }
    }
}
