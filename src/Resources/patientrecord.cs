namespace patientcount.Resources
{
    /// <summary>
    /// A patient's medical record, as the /mr/ calls of the hospital web service return it.
    /// </summary>
    public class patientrecord
    {
        public string patientcode { get; set; }
        public string patientname { get; set; }
        public string patientaddress { get; set; }
        public string patientage { get; set; }
        public string chandoan { get; set; }
        public int birthdayyear { get; set; }
        public int dm_gioitinhid { get; set; }
        public double cannang { get; set; }
        public string cccd_data { get; set; }
        public string birthday { get; set; }
        public string insurancecode { get; set; }
        public string patientphone { get; set; }
        public string nuoiduong { get; set; }
        public string loidanbacsi { get; set; }
    }
}
