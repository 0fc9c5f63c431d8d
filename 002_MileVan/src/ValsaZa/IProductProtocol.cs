namespace ValsaZa
{
    /// <summary>
    /// 产品协议接口：按设备类型解析历史数据文件中的记录
    /// </summary>
    public interface IProductProtocol
    {
        /// <summary>
        /// 解析一条数据记录，返回该产品的数据模型；不是本产品的记录返回""
        /// </summary>
        object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID);

        /// <summary>
        /// 解析一条日志记录，返回LogDataModel；不是日志记录返回""
        /// </summary>
        object GetLogDataFromFile(byte[] data, int iLen, string ProductID);
    }
}
