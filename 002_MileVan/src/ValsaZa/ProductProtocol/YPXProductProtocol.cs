using System;
using ValsaZa.Model;

namespace ValsaZa.ProductProtocol
{
    //液位仪产品协议：寄存器顺序与历史数据列一致
    class YPXProductProtocol : IProductProtocol
    {
        private YPXDataModel mDataModel = new YPXDataModel();

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            // Only a 39-byte frame whose byte 1 equals 3 is parsed. Any other frame returns an
            // empty string, not a model.
            if (!((iLen == 39) && (data[1] == 3)))
            {
                return "";
            }

            // Bytes 2..5 are a big-endian count of seconds added to 1970-01-01. For example, 00 00
            // 01 00 is 256 s, giving 1970-01-01 00:04:16.
            ulong lgClockVal = (ulong)data[5] | ((ulong)data[4] << 8) | ((ulong)data[3] << 16) | ((ulong)data[2] << 24);
            mDataModel.UpdateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(lgClockVal).ToString("yyyy-MM-dd HH:mm:ss");

            // Thirteen signed big-endian 16-bit words run from byte 11 to byte 36. FF FE reads as
            // -2.
            string[] values = new string[13];
            for (int i = 0; i < values.Length; i++)
                values[i] = ((short)((data[11 + i * 2] << 8) + data[12 + i * 2])).ToString();

            mDataModel.TempVal = values[0];
            mDataModel.TempSettingVal = values[1];
            mDataModel.HumidityVal = values[2];
            mDataModel.HumiditySettingVal = values[3];
            mDataModel.LightVal = values[4];
            mDataModel.LightSettingVal = values[5];
            mDataModel.UVVal = values[6];
            mDataModel.UVSettingVal = values[7];
            mDataModel.TimeVal = values[8];
            mDataModel.TimeSettingVal = values[9];
            mDataModel.RunMode = values[10];
            mDataModel.CurrentSection = values[11];
            mDataModel.CurrentCircle = values[12];

            // The same model instance is returned on every call, so the next parsed frame
            // overwrites these fields.
            return mDataModel;
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
