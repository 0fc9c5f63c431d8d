/*
 * Turns a fixed 28-byte device frame into a P0276DataModel with readings stored as display
 * strings; the remaining IProductProtocol members return an empty string, zero or false and do
 * nothing else. In GetRealDataSQLFromData a big-endian seconds count in bytes 2–5 becomes the
 * update time, then six single-byte fields from byte 11 are read, followed by four big-endian
 * signed 16-bit values and one final byte. The first flag byte chooses a divisor of 1 or 10 that
 * scales only the first two 16-bit values. Results go into one model held in a field, overwritten
 * and returned on each successful call.
 */
using System;
using ValsaZa;
using MileVan.Model;
namespace MileVan.ProductProtocol
{
    public class P0276ProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Shared across calls: each successful parse overwrites this object and hands back the
        /// same reference.
        /// </summary>
        private P0276DataModel mDataModel = new P0276DataModel();
        private bool bInitDataFinished = false;

        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            return "";
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            return "";
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            return "";
        }

        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            return 0;
        }

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";
            if (!bInitDataFinished)
                return sql;

            return sql;
        }

        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            return 0;
        }

        /// <summary>
        /// Any iLen other than 28 yields an empty string instead of the model, so the result's type
        /// tells callers whether parsing took place. Reads cover bytes 2–5 and 11–25; bytes 0–1,
        /// 6–10, 26 and 27 are not read.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";
            if (iLen != 28)
                return "";

            Int16 index = 11, iTempInt;

            // Big-endian seconds in bytes 2–5; for example 00 01 51 80 is 86400, which lands on
            // 1970-01-02 00:00:00 after the addition below, with no time-zone shift.
            UInt64 TimeStamp = (UInt64)data[5] | ((UInt64)data[4] << 8) | ((UInt64)data[3] << 16) | ((UInt64)data[2] << 24);
            DateTime CureentTime = System.DateTime.Parse("1970-01-01 00:00:00");
            DateTime dt = CureentTime.AddSeconds(TimeStamp);

            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");

            mDataModel.DevCode = "0276";

            // Byte 11 becomes a divisor rather than a digit count: 0 gives 1 (whole numbers) and
            // any other value gives 10 (one decimal place).
            iTempInt = data[index];
            index++;
            if (iTempInt == 0)
                mDataModel.wdBits = 1;
            else
                mDataModel.wdBits = 10;

            // Byte 12: 0 selects ℃, any other value ℉.
            iTempInt = data[index];
            index++;
            if (iTempInt == 0)
                mDataModel.wdUnit = "℃";
            else
                mDataModel.wdUnit = "℉";

            iTempInt = data[index];
            index++;
            if (iTempInt == 0)
                mDataModel.tmUnit = "min";
            else
                mDataModel.tmUnit = "min";

            // Bytes 14, 15 and 16 go to crm, ctsn and csn as unscaled decimal text from "0" to
            // "255".
            iTempInt = data[index];
            index++;
            mDataModel.crm = iTempInt.ToString();

            iTempInt = data[index];
            index++;
            mDataModel.ctsn = iTempInt.ToString();

            iTempInt = data[index];
            index++;
            mDataModel.csn = iTempInt.ToString();

            //温度实时值
            iTempInt = (Int16)((data[index] << 8) + data[index + 1]);
            index += 2;
            // Bytes 17–18 as a signed big-endian value; raw 253 with divisor 10 becomes "25.3",
            // while 0xFFF6 (-10) with divisor 1 stays "-10".
            if (mDataModel.wdBits == 1)
                mDataModel.wdPV = iTempInt.ToString();
            else
                mDataModel.wdPV = (iTempInt * 1.0 / mDataModel.wdBits).ToString("#0.0");

            //设定值
            iTempInt = (Int16)((data[index] << 8) + data[index + 1]);
            index += 2;
            // Bytes 19–20 use the same decoding and the same divisor as the value above.
            if (mDataModel.wdBits == 1)
                mDataModel.wdSV = iTempInt.ToString();
            else
                mDataModel.wdSV = (iTempInt * 1.0 / mDataModel.wdBits).ToString("#0.0");

            // Bytes 21–22 and 23–24 are stored as plain signed integers and are never divided by
            // wdBits.
            iTempInt = (Int16)((data[index] << 8) + data[index + 1]);
            index += 2;

            mDataModel.tmPV = iTempInt.ToString();

            iTempInt = (Int16)((data[index] << 8) + data[index + 1]);
            index += 2;
            mDataModel.tmSV = iTempInt.ToString();

            // Byte 25 is the last one read, leaving index at 26.
            byte bjState= data[index];
            index++;

            mDataModel.bjState = bjState.ToString();

            // Same object as on the previous call, now holding this frame's values.
            return mDataModel;
        }

        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            return 0;
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            return 0;
        }

        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            return 0;
        }

        public int GetSubSectionTempProtocol(byte iStationID, int SectionNum, short tempVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetSubSectionTimeProtocol(byte iStationID, int SectionNum, short timeVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            return 0;
        }

        public int GetTotalCircleProtocol(byte iStationID, short totalCircleVal, byte[] pOutData)
        {
            return 0;
        }

        public int GetTotalSectionProtocol(byte iStationID, short totalSectionVal, byte[] pOutData)
        {
            return 0;
        }

        public string GetUpdateConfigSQL(string ProductID)
        {
            return "";
        }

        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            return 0;
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            return "";
        }

        public bool IsUpdateConfig()
        {
            return false;
        }

        public string WriteConfigData(string result, string productID)
        {
            return "";
        }

        public string WriteRealData(string result, string productID)
        {
            return "";
        }

        public string WriteStateData(string result, string productID)
        {
            return "";
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
