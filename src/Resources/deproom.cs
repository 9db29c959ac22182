namespace patientcount.Resources
{
    /// <summary>
    /// A room of the hospital, as /deparment/rooms returns it. dm_roomtypeid 2 is an outpatient
    /// room, 4 an inpatient one.
    /// </summary>
    public class deproom
    {
        public int roomid { get; set; }
        public string roomname { get; set; }
        public string departmentname { get; set; }
        public int dm_roomtypeid { get; set; }
    }
}
