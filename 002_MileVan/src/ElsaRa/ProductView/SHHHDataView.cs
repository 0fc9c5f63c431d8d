namespace ElsaRa.ProductView
{
    /// <summary>
    /// 热电阻液体温度表-液体温度（0257）：与环境温度（0273）同一仪表，界面相同
    /// </summary>
    public class SHHHDataView : SHRHDataView
    {
    }
}
