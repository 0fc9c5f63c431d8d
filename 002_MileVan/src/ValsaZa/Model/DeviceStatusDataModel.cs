/*
 * Declares an empty model type with no properties or behavior.
 */
namespace ValsaZa.Model
{
    public class DeviceStatusDataModel
    {
    }
}
