using System;

namespace ValsaZa
{
    //热电阻液体温度表-环境温度产品协议（与SHH同一仪表的环境通道）
    class SHRHProductProtocol : IProductProtocol
    {
        private Model.SHRHDataModel mDataModel = new Model.SHRHDataModel();

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            if (!((iLen == 39) && (data[1] == 3)))
            {
                return "";
            }

            ulong lgClockVal = (ulong)data[5] | ((ulong)data[4] << 8) | ((ulong)data[3] << 16) | ((ulong)data[2] << 24);
            DateTime dtTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(lgClockVal);
            mDataModel.dtTime = dtTime;
            mDataModel.UpdateTime = dtTime.ToString("yyyy-MM-dd HH:mm:ss");

            int iIndex = 11;
            short iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//温度单位 0x1001
            mDataModel.TempUnit = (iVal == 0) ? "℃" : "℉";
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//时间单位 0x1002
            mDataModel.TimeUnit = (iVal == 0) ? "分钟" : "小时";
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//保留倍数 0x1003
            short iMultiplier = 1;
            if (iVal == 1)
                iMultiplier = 10;
            else if (iVal > 1)
                iMultiplier = 100;
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//最大温度值 0x1004
            mDataModel.TempMaxVal = (short)(iVal / iMultiplier);
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//最小温度值 0x1005
            mDataModel.TempMinVal = (short)(iVal / iMultiplier);
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//温度值 0x1006
            mDataModel.TempVal = (iVal * 1.0 / iMultiplier).ToString();
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//温度设置值 0x1007
            mDataModel.TempSettingVal = (iVal * 1.0 / iMultiplier).ToString();
            iIndex += 2;
            mDataModel.TimerLen = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//运行时间值 0x1008
            iIndex += 2;
            mDataModel.TimeSettingVal = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//定时时间值 0x1009
            iIndex += 2;
            mDataModel.CurrentSectionNum = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//当前段号 0x100A
            iIndex += 2;
            mDataModel.CurrentCicleNum = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//当前循环数 0x100B
            iIndex += 2;
            mDataModel.TotalSectionNum = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//总段数 0x100C
            iIndex += 2;
            mDataModel.TotalCicleNum = ((short)((data[iIndex] << 8) + data[iIndex + 1])).ToString();//总循环数 0x100D

            return mDataModel;
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
