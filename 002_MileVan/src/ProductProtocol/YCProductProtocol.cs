/*
 * Decodes one device type's 33-byte real-time frames into a retained YCDataModel and builds an
 * SQLite INSERT from it for a per-product history table. GetRealDataSQLFromData validates the
 * frame, turns bytes 2–5 into a timestamp and reads mixed one-byte and two-byte fields from offset
 * 11. GetInsertHistorySQLFromData then writes the most recently decoded values, so a decode has to
 * succeed before an insert can be produced. The flag bInitDataFinished links the two calls, and
 * most other members of the protocol interface throw NotImplementedException.
 */
using System;
using ValsaZa;
using MileVan.Model;
using System.Windows;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace MileVan.ProductProtocol
{
    class YCProductProtocol : IProductProtocol
    {
        /// <summary>
        /// One model instance is overwritten by each successful decode and returned by reference;
        /// the insert statement reads from this same instance.
        /// </summary>
        YCDataModel mDataModel = new YCDataModel();
        /// <summary>
        /// Becomes true after the first complete decode and stays true; until then
        /// GetInsertHistorySQLFromData returns "".
        /// </summary>
        private bool bInitDataFinished = false;

        #region 接口实现
        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            throw new NotImplementedException();
        }

        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The data and iLen arguments are not used: the row is built from the values kept by the
        /// last successful GetRealDataSQLFromData, and an empty string is returned until such a
        /// decode has happened.
        /// </summary>
        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string mRetString = "";
            if (!bInitDataFinished)
                return mRetString;
            try
            {
                // The table name is ProductID followed by "-hdtable", so ProductID P1 gives
                // [P1-hdtable]. Doubling each ']' stops a bracket inside ProductID from closing
                // the SQLite bracket-quoted identifier.
                string tablename = string.Format("{0}-hdtable", ProductID).Replace("]", "]]");
                // Thirteen columns are listed and thirteen values follow in the same order, each
                // wrapped in single quotes as text. The CRLFs only split the statement text, and
                // SQLite treats them as whitespace. Adding a column means adding it at the same
                // position in both lists.
                mRetString =
                        "INSERT INTO [" + tablename + "] (\r\n" +
                                                   "SampTime,\r\n" +
                                                   "TempUnit,\r\n" +
                                                   "MTemp,\r\n" +
                                                   "STemp,\r\n" +
                                                   "MSpeed,\r\n" +
                                                   "SSpeed,\r\n" +
                                                   "curSectionID,\r\n" +
                                                   "TotalSections,\r\n" +
                                                   "RunTimeH,\r\n" +
                                                   "RunTimeM,\r\n" +
                                                   "SRunTimeH,\r\n" +
                                                   "SRunTimeM,\r\n" +
                                                   "RunMode\r\n" +
                                               ")\r\n" +
                                               "VALUES(\r\n" +
                                                   "'" + mDataModel.UpdateTime + "',\r\n" +
                                                   "'" + mDataModel.TempUnit + "',\r\n" +
                                                   "'" + mDataModel.MTemp + "',\r\n" +
                                                   "'" + mDataModel.STemp + "',\r\n" +
                                                   "'" + mDataModel.MSpeed + "',\r\n" +
                                                   "'" + mDataModel.SSpeed + "',\r\n" +
                                                   "'" + mDataModel.curSectionID + "',\r\n" +
                                                   "'" + mDataModel.TotalSections + "',\r\n" +
                                                   "'" + mDataModel.RunTimeH + "',\r\n" +
                                                   "'" + mDataModel.RunTimeM + "',\r\n" +
                                                   "'" + mDataModel.SRunTimeH + "',\r\n" +
                                                   "'" + mDataModel.SRunTimeM + "',\r\n" +
                                                   "'" + mDataModel.RunMode + "'\r\n" +
                                               ")";
            }
            catch
            {
            }
            // Any exception raised while building is caught, and the method returns whatever the
            // string held, which is "" if the assignment did not complete.
            return mRetString;
        }

        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string mRetString = "";

            // Accepts only iLen 33 with byte 1 equal to 0x03; byte 1 is read only after the length
            // check passes. Any other frame returns the string "" instead of the model.
            if ((iLen != 33) || (data[1] != 0x03))//33 payload length
                return "";
            //参照修改协议
            short mReadIndex = 0;
            // Fields start at offset 11, and mLen advances by 1 or 2 depending on each field's
            // width. mReadIndex holds the single unsigned-byte fields (0–255).
            short mLen = 11;
            // Bytes 2..5 are a big-endian 32-bit seconds count added to 1970-01-01 00:00:00; for
            // example, 00 01 51 80 (86400) gives 1970-01-02 00:00:00.
            UInt64 a = data[5];
            UInt64 b = data[4];
            UInt64 c = data[3];
            UInt64 d = data[2];
            UInt64 t = a | (b << 8) | (c << 16) | (d << 24);
            DateTime mUpdateTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(t);
            mDataModel.UpdateTime = mUpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "5122";

            // Offset 11 is the unit byte: 0 gives ℃ and anything else gives ℉.
            mReadIndex = data[mLen];
            mLen++;
            if (mReadIndex == 0)
                mDataModel.TempUnit = "℃";
            else
                mDataModel.TempUnit = "℉";

            // Temperatures at offsets 12–13 and 14–15 are signed big-endian values divided by 10.
            // Convert.ToString applies no fixed number of decimals here, so 250 gives "25" while
            // 253 gives "25.3".
            short sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.MTemp = Convert.ToString((double)sreadVal/10.0);
            mLen += 2;

            sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.STemp = Convert.ToString((double)sreadVal / 10.0);
            mLen += 2;

            // Speeds at offsets 16–17 and 18–19 are kept as raw signed integers.
            sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.MSpeed = Convert.ToString(sreadVal);
            mLen += 2;

            sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.SSpeed = Convert.ToString(sreadVal);
            mLen += 2;

            // The current section number and the total section count are single bytes at offsets
            // 20 and 21.
            mReadIndex = data[mLen];
            mDataModel.curSectionID = mReadIndex.ToString();
            mLen++;

            mReadIndex = data[mLen];
            mDataModel.TotalSections = mReadIndex.ToString();
            mLen++;

            // Each run time is a 16-bit hour part followed by a one-byte minute part: offsets
            // 22–23 and 24, then 25–26 and 27 for the S values.
            sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.RunTimeH = Convert.ToString(sreadVal);
            mLen += 2;

            mReadIndex = data[mLen];
            mDataModel.RunTimeM = mReadIndex.ToString();
            mLen++;

            sreadVal = (short)((data[mLen] << 8) + data[mLen + 1]);
            mDataModel.SRunTimeH = Convert.ToString(sreadVal);
            mLen += 2;

            mReadIndex = data[mLen];
            mDataModel.SRunTimeM = mReadIndex.ToString();
            mLen++;

            // RunMode is the last field, at offset 28. mLen ends at 29, so the final four bytes of
            // the 33-byte frame are not read.
            mReadIndex = data[mLen];
            mDataModel.RunMode = mReadIndex.ToString();
            mLen++;

            // From here on, GetInsertHistorySQLFromData builds its statement from the values just
            // stored.
            bInitDataFinished = true;
            return mDataModel;
        }

        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSubSectionTempProtocol(byte iStationID, int SectionNum, short tempVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetSubSectionTimeProtocol(byte iStationID, int SectionNum, short timeVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTotalCircleProtocol(byte iStationID, short totalCircleVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public int GetTotalSectionProtocol(byte iStationID, short totalSectionVal, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public string GetUpdateConfigSQL(string ProductID)
        {
            throw new NotImplementedException();
        }

        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            throw new NotImplementedException();
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            throw new NotImplementedException();
        }

        public bool IsUpdateConfig()
        {
            throw new NotImplementedException();
        }

        public string WriteConfigData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        public string WriteRealData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        public string WriteStateData(string result, string productID)
        {
            throw new NotImplementedException();
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }

        #endregion
    }
}
