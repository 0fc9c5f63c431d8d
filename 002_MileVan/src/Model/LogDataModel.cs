/*
 * Plain record of three string properties with an empty parameterless constructor.
 */
namespace MileVan.Model
{
    public class LogDataModel
    {
        public string recordTime { get; set; }
        public string content { get; set; }
        public string ItemID { get; set; }
        public LogDataModel()
        {

        }
    }
}
