namespace MileVan
{
    /// <summary>
    /// 历史数据回调：产品界面把每条记录的曲线数据交给主窗体
    /// </summary>
    public delegate void HDataReceiveDelegate(DataModel mHData, int state);
}
