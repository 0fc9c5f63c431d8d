/*
 * Decodes one fixed-length status frame from a device into a YJSDDataModel and returns that model.
 * The Get...Protocol and message members return -1, and the SQL and log members return empty
 * strings. A single model instance is reused, so each successful decode overwrites the previous
 * values and every caller receives the same object. The first successful decode sets
 * bInitDataFinished, which GetInsertHistorySQLFromData checks first.
 */
using System;
using ValsaZa;
using System.Data.SQLite;
using MileVan.Model;

namespace MileVan.ProductProtocol
{
    /// <summary>
    /// .Roller培养瓶旋转系统测试工装 摇床协议
    /// </summary>
    partial class YJSDProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Shared across calls. GetRealDataSQLFromData fills it in place, so a model returned
        /// earlier changes when the next frame is decoded.
        /// </summary>
        private YJSDDataModel mDataModel = new YJSDDataModel();
        /// <summary>
        /// Set to true after a full decode in GetRealDataSQLFromData and not cleared by any member
        /// here.
        /// </summary>
        private Boolean bInitDataFinished = false;
        public YJSDProductProtocol()
        {
            
        }

        #region IProductProtocol 成员


        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            // Returns -1 without writing to pOutData, as do the other Get...Protocol members
            // below.
            return -1;
        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            
            string result = "";
            // Only a 0x33 (51) byte frame is decoded. Any other length returns an empty string
            // rather than a model, so callers must check the result type.
            if (iLen != 0x33)
            {
                return "";
            }
            short rdValue = 0;
            int rdIndex = 11;
            // Bytes 2 to 5 form a big-endian 32-bit second count. For 00 00 01 00 the sum is 256,
            // which is the epoch plus 4 minutes 16 seconds.
            Int64 time = data[5];
            time += (Int64)(data[4] * 0x100);
            time += (Int64)(data[3] * 0x10000);
            // The long cast keeps data[2] * 0x1000000 from overflowing int when data[2] is 0x80 or
            // more; for 0xFF the product is 4278190080, which is beyond Int32.
            time += (Int64)((long)data[2] * 0x1000000);

            // The epoch is parsed with no time-zone conversion, so the formatted text is simply
            // the epoch plus the seconds.
            DateTime LocalTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(time);
            mDataModel.UpdateTime = LocalTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Set to a fixed code on every decode, independent of the frame bytes.
            mDataModel.DevCode = "5248";
            // 摇摆痒态
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            // Each field is two bytes, high byte first, read from offset 11 onward. For example,
            // 0x01 0x2C gives 300, and 0xFF 0xFF gives -1 through the short cast.
            rdIndex += 2;
            mDataModel.ybzt = rdValue.ToString();
            // 当前转速值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SpeedPV = rdValue.ToString();
            // 允许设定的最小值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SMinVal = rdValue.ToString();
            // 允许设定的最大值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SMaxVal = rdValue.ToString();
            // 运行总时间
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.TotalRunTime = rdValue.ToString();
            // 当前旋转状态
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.curXZZT = rdValue.ToString();
            // 状态，显示的温度类型值0：入风温度，1：控制温度
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.TempDispFlag = rdValue.ToString();
            // 当前显示的温度：入风温度或者控制温度
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            // The raw value is scaled by 0.1 and shown with one decimal, so 300 becomes "30.0" and
            // -5 becomes "-0.5".
            mDataModel.TempPV = (rdValue * 0.1).ToString("#0.0");
            // 当前转速
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.DWSMode = rdValue.ToString();
            // 转速模式 0 单向，1远程告诉，2循环正反转
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SpeedMode = rdValue.ToString();
            // 当前运行状态0停止，1运行
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.RunState = rdValue.ToString();
            // 当前旋转方向0顺时针 1逆时针
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SpeedDir = rdValue.ToString();
            // 当前设定的转速
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.SpeedSV = rdValue.ToString();
            // 时间的单位
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.TimeUnit = rdValue.ToString();
            // 定时时间设定值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.TotalTimingTime = rdValue.ToString();
            // 正转时间值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.ForwardTime = rdValue.ToString();
            // 暂停时间设定值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            mDataModel.PauseTime = rdValue.ToString();
            // 反转时间值
            rdValue = (short)(((data[rdIndex]) << 8) + (data[rdIndex + 1]));
            rdIndex += 2;
            // Eighteen fields consume bytes 11 to 46, which leaves rdIndex at 47, inside the
            // 51-byte frame.
            mDataModel.ReversingTime = rdValue.ToString();

            // Marks that the model now holds decoded values, which GetInsertHistorySQLFromData
            // requires.
            bInitDataFinished = true;
            return mDataModel;
        }

        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            return -1;
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            return -1;
        }

        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            return -1;
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            return -1;
        }

        public int GetSubSectionTempProtocol(byte iStationID, int SectionNum, short tempVal, byte[] pOutData)
        {
            return -1;
        }

        public int GetSubSectionTimeProtocol(byte iStationID, int SectionNum, short timeVal, byte[] pOutData)
        {
            return -1;
        }

        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            return -1;
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, byte[] pOutData)
        {
            return -1;
        }

        /// <summary>
        /// This overload takes iTimeType; it also returns -1 and ignores all arguments.
        /// </summary>
        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            return -1;
        }

        public int GetTotalCircleProtocol(byte iStationID, short totalCircleVal, byte[] pOutData)
        {
            return -1;
        }

        public int GetTotalSectionProtocol(byte iStationID, short totalSectionVal, byte[] pOutData)
        {
            return -1;
        }

        public string GetUpdateConfigSQL(string ProductID)
        {
            return "";
        }

        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            return -1;
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string result = "";


            return result;
        }

        /// <summary>
        /// Returns true while GetUpdateConfigSQL yields an empty string, so a caller acting on this
        /// flag gets no SQL text.
        /// </summary>
        public bool IsUpdateConfig()
        {
            return true;
        }

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string result = "";

            // Returns at once until GetRealDataSQLFromData has decoded a valid frame; either way
            // the result is the empty string.
            if (!bInitDataFinished)
                return result;

            
            return result;
        }

        #endregion


        #region IProductProtocol 成员


        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            return -1;
        }
        #endregion

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            // Returns an empty string typed as object, not a LogDataModel.
            return "";
        }
    }
}
