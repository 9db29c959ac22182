/*
 * Plain data holder with two settable strings, thuoccode and canhbao, and no behavior.
 */
using Dapper;
using patientcount.DataContext;
using patientcount.Resources;

namespace patientcount.Resources
{
    public class tb_thuoc
    {
        public string thuoccode { get; set; }
        public string canhbao { get; set; }
    }
}
