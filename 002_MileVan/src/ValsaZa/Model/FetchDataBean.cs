/*
 * Carries three string fields, devid, msgtype and usrid, with no logic.
 */
namespace ValsaZa.Model
{
    public class FetchDataBean
    {
        public string devid { get; set; }
        public string msgtype { get; set; }
        public string usrid { get; set; }
    }
}
