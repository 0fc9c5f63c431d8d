/*
 * Builds the requests and database statements for one device type. It serializes JSON fetch
 * requests for cloud config, real-time and state data, and builds Modbus-style byte frames through
 * CModbusProtocol or by hand with a CRC. It also turns device replies and cloud JSON replies into
 * SQL text. Device replies are decoded into the shared mDataModel: GetRealDataSQLFromData fills
 * the measured and set values and GetWarningSQLFromData fills the status bits.
 * GetInsertHistorySQLFromData writes out whatever that model last held, and only after a real-data
 * parse has finished. GetMeasureMessage records the station address that GetWarningSQLFromData
 * later requires in replies.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValsaZa.Model;
using System;
using System.Linq;

namespace ValsaZa.ProductProtocol
{
    /// <summary>
    /// CO2恒温摇床产品指令类
    /// </summary>
    partial class CO2HWProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Holds the most recently decoded values as strings and persists across calls, so the
        /// history insert stores whatever the last real-data parse left here.
        /// </summary>
        CO2HWDataModel mDataModel = new CO2HWDataModel();

        /// <summary>
        /// False until GetRealDataSQLFromData parses a full frame; until then
        /// GetInsertHistorySQLFromData returns an empty string. It is never reset to false.
        /// </summary>
        bool bInitDataFinished = false;

        /// <summary>
        /// Starts at 0 and is set by GetMeasureMessage; a warning reply whose first byte differs
        /// from it is rejected.
        /// </summary>
        byte mStationID = 0;
        #region 接口方法

        /// <summary>
        /// Returns a JSON request with devid set to ProductID and usrid taken from
        /// CommonInterface.UserID rather than from the parameter.
        /// </summary>
        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string cmd = "";

            FetchDataBean p_FetchDataBean = new FetchDataBean();

            p_FetchDataBean.devid = ProductID;
            // The C, R and S suffixes select config, real-time and state data; WriteRealData and
            // WriteStateData accept only replies echoing "4608R" and "4608S".
            p_FetchDataBean.msgtype = "4608C";
            p_FetchDataBean.usrid = CommonInterface.UserID;

            cmd = Newtonsoft.Json.JsonConvert.SerializeObject(p_FetchDataBean);

            return cmd;
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string cmd = "";

            FetchDataBean p_FetchDataBean = new FetchDataBean();

            p_FetchDataBean.devid = ProductID;
            p_FetchDataBean.msgtype = "4608R";
            p_FetchDataBean.usrid = CommonInterface.UserID;

            cmd = Newtonsoft.Json.JsonConvert.SerializeObject(p_FetchDataBean);

            return cmd;
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string cmd = "";

            FetchDataBean p_FetchDataBean = new FetchDataBean();

            p_FetchDataBean.devid = ProductID;
            p_FetchDataBean.msgtype = "4608S";
            p_FetchDataBean.usrid = CommonInterface.UserID;

            cmd = Newtonsoft.Json.JsonConvert.SerializeObject(p_FetchDataBean);

            return cmd;
        }

        /// <summary>
        /// Always builds a function 0x03 read. num is cast to byte, so a count above 255 wraps; for
        /// example 300 becomes 44.
        /// </summary>
        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int len = 0;
            len = CModbusProtocol.GetProtocol0x03(iStationID, startAddr0, startAddr1, (byte)num, ref pOutData);

            return len;
        }

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";

            if (!bInitDataFinished)
                return sql;

            try
            {
                // The table name is "<ProductID>-hdtable" with each ']' doubled so the name stays
                // inside the brackets; for example "A]B" gives "[A]]B-hdtable]". string.Format
                // treats a null ProductID as empty, giving "-hdtable".
                String tabName = string.Format("{0}-hdtable", ProductID == null ? null : ProductID.Replace("]", "]]"));

                // Every value is written as a quoted string literal from mDataModel. SampTime is
                // the device timestamp decoded in GetRealDataSQLFromData, not the local clock.
                sql =
   @"INSERT INTO [" + tabName + @"] (
                                               SampTime,
                                               TempUnit,
                                               CO2Unit,
                                               TimeUnit,
                                               TempDigtalBit,
                                               CO2DigtalBit,
                                               MaxTemp,
                                               MinTemp,
                                               MaxCO2,
                                               MinCO2,
                                               TempVal,
                                               CO2Val,
                                               TimerVal,
                                               TempSettingVal,
                                               CO2SettingVal,
                                               TimeSettingVal
                                           )
                                           VALUES(
                                               '" + mDataModel.UpdateTime + @"',
                                               '" + mDataModel.TempUnit + @"',
                                               '" + mDataModel.CO2Unit + @"',
                                               '" + mDataModel.TimeUnit + @"',
                                               '" + mDataModel.TempDigtalBit + @"',
                                               '" + mDataModel.CO2DigtalBit + @"',
                                               '" + mDataModel.MaxTemp + @"',
                                               '" + mDataModel.MinTemp + @"',
                                               '" + mDataModel.MaxCO2 + @"',
                                               '" + mDataModel.MinCO2 + @"',
                                               '" + mDataModel.TempVal + @"',
                                               '" + mDataModel.CO2Val + @"',
                                               '" + mDataModel.TimerVal + @"',
                                               '" + mDataModel.TempSettingVal + @"',
                                               '" + mDataModel.CO2SettingVal + @"',
                                               '" + mDataModel.TimeSettingVal + @"')";


            }
            catch
            {
            }
            // Empty when the gate at the top fails or when building the statement throws.
            return sql;
        }

        /// <summary>
        /// Requests 0x11 (17) registers starting at address 0 and records the station so later
        /// warning replies can be matched to it.
        /// </summary>
        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            int productLen = 0;

            productLen = CModbusProtocol.GetProtocol0x03(iStationID, 0, 0, 0x11, ref pOutData);

            mStationID = iStationID;

            return productLen;
        }

        /// <summary>
        /// Despite its name, returns the shared data model object on success, or an empty string
        /// when the frame is not exactly 43 bytes with function 0x03, so callers must check the
        /// type. Bytes 2–5 are a big-endian Unix time in seconds. Fifteen big-endian 16-bit
        /// registers start at byte 11 and end at byte 40; bytes 6–10 and 41–42 are not read.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            if (!(iLen == 43 && data[1] == 0x03))
                return "";

            short value = 0;
            int offset = 11;

            ulong t4 = ((ulong)data[2]) << 24;
            ulong t3 = ((ulong)data[3]) << 16;
            ulong t2 = ((ulong)data[4]) << 8;
            ulong t1 = ((ulong)data[5]);

            // For example, bytes 00 00 01 2C give 300, which is 1970-01-01 00:05:00; no time-zone
            // adjustment is applied.
            ulong timestamp = t4 | t3 | t2 | t1;

            DateTime _date = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((double)timestamp);

            mDataModel.UpdateTime = _date.ToString("yyyy-MM-dd HH:mm:ss");

            // Fixed device code, independent of the frame contents.
            mDataModel.DevCode = "4608";

            //温度单位
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            // Zero selects Celsius and any other value Fahrenheit; the CO2 and time unit registers
            // below follow the same rule: zero gives the first unit, anything else the second.
            if (value == 0)
                mDataModel.TempUnit = "℃";
            else
                mDataModel.TempUnit = "℉";

            //二氧化碳单位
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            if (value == 0)
                mDataModel.CO2Unit = "%";
            else
                mDataModel.CO2Unit = "PPM";

            //时间单位
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            if (value == 0)
                mDataModel.TimeUnit = "分钟";
            else
                mDataModel.TimeUnit = "小时";

            //温度精度
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            // The precision code maps to a divisor: 0 gives 1, 1 gives 10, and any other value
            // gives 100.
            if (value == 0)
                mDataModel.TempDigtalBit = "1";
            else if (value == 1)
                mDataModel.TempDigtalBit = "10";
            else
                mDataModel.TempDigtalBit = "100";

            // The divisor is reused for every temperature field below; for example, precision code
            // 1 and raw 375 give "37.5".
            short tempBits = Convert.ToInt16(mDataModel.TempDigtalBit);

            //二氧化碳精度
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            if (value == 0)
                mDataModel.CO2DigtalBit = "1";
            else if (value == 1)
                mDataModel.CO2DigtalBit = "10";
            else
                mDataModel.CO2DigtalBit = "100";

            // The CO2 divisor applies to the CO2 limits, current value and set value, independent
            // of the temperature divisor.
            short co2Bits = Convert.ToInt16(mDataModel.CO2DigtalBit);

            //温度上限
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            // Registers are read as signed 16-bit values, so raw 0xFF9C (-100) with divisor 10
            // gives "-10". The decimal separator follows the current culture.
            mDataModel.MaxTemp = (value * 1.0 / tempBits).ToString();

            //温度下限
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.MinTemp = (value * 1.0 / tempBits).ToString();

            //二氧化碳上限
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.MaxCO2 = (value * 1.0 / co2Bits).ToString();

            //二氧化碳下限
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.MinCO2 = (value * 1.0 / co2Bits).ToString();

            //温度当前值
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.TempVal = (value * 1.0 / tempBits).ToString();

            //二氧化碳当前值
            value = (short)((data[offset] << 8) + data[offset + 1]);

            offset += 2;
            mDataModel.CO2Val = (value * 1.0 / co2Bits).ToString();

            //时间当前值
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            // The timer value is stored as the raw signed register with no divisor applied.
            mDataModel.TimerVal = value.ToString();

            //温度设定值
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.TempSettingVal = (value * 1.0 / tempBits).ToString();

            //二氧化碳设定值
            value = (short)((data[offset] << 8) + data[offset + 1]);
            offset += 2;
            mDataModel.CO2SettingVal = (value * 1.0 / co2Bits).ToString();

            //时间设定值
            UInt16 tmp = (UInt16)((data[offset] << 8) + data[offset + 1]);
            // Unlike the other registers, the time set value is read unsigned, so 0xFFFF becomes
            // "65535" rather than "-1".
            offset += 2;
            mDataModel.TimeSettingVal = tmp.ToString();

            // Set only after every field has been decoded, which opens the gate in
            // GetInsertHistorySQLFromData.
            bInitDataFinished = true;

            // The same model instance is returned on every call, so later parses change what
            // earlier callers hold.
            return mDataModel;

        }

        /// <summary>
        /// Builds an 8-byte function 0x05 frame for coil address bytes 0x10 0x0E. A flag of 0
        /// writes 0x0000, and any nonzero flag writes 0xFF00. pOutData must hold at least 8 bytes.
        /// </summary>
        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            int len = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 0x05;
            pOutData[2] = 0x10;
            pOutData[3] = 0x0E;
            if (flag == 0)
            {
                pOutData[4] = 0x00;
                pOutData[5] = 0x00;
            }
            else
            {
                pOutData[4] = 0xFF;
                pOutData[5] = 0x00;
            }

            // The CRC covers only the first 6 bytes, so the CRC itself is excluded from the sum.
            byte[] crc = CGlobalVar.CRC_16(pOutData, 0x06);

            // The two CRC bytes are appended in the order CRC_16 returns them.
            pOutData[6] = crc[0];
            pOutData[7] = crc[1];

            len = 8;

            return len;
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            return 0;
        }

        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            return 0;
        }

        public string GetUpdateConfigSQL(string ProductID)
        {
            return "";
        }

        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            int len = 0;

            // Reads 0x0E (14) coils with function 0x01 from start bytes 0x10 0x01. Fourteen bits
            // fit in two data bytes, which matches the 7-byte reply accepted by
            // GetWarningSQLFromData.
            len = CModbusProtocol.GetProtocol0x01(iStationID, 0x10, 0x01, 0x0E, ref pOutData);

            return len;
        }

        /// <summary>
        /// Accepts only a 7-byte function 0x01 reply from the station stored by GetMeasureMessage,
        /// and returns an empty string otherwise. The status bits are in bytes 3 and 4.
        /// </summary>
        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sql = "";
            if (!(iLen == 7 && mStationID == data[0] && data[1] == 0x01))
                return sql;

            int offset = 3;

            int zwyc = 0;
            int mwyc = 0;
            int nwyc = 0;
            int zwcw = 0;
            int zwqw = 0;
            int mwcw = 0;
            int cnd = 0;
            int qnd = 0;

            int mzt = 0;
            int dswbj = 0;
            int gswbj = 0;
            int mjkg = 0;
            int zmkg = 0;
            int Running = 0;

            // Bits are read from least significant upward: bit 0 is zwyc through bit 7 is qnd. For
            // example, 0x05 sets zwyc and nwyc to "1" and the rest to "0".
            byte bv = data[offset];

            zwyc = (bv & 0x01) == 0x01 ? 1 : 0;
            mwyc = (bv & 0x02) == 0x02 ? 1 : 0;
            nwyc = (bv & 0x04) == 0x04 ? 1 : 0;
            zwcw = (bv & 0x08) == 0x08 ? 1 : 0;
            zwqw = (bv & 0x10) == 0x10 ? 1 : 0;
            mwcw = (bv & 0x20) == 0x20 ? 1 : 0;
            cnd = (bv & 0x40) == 0x40 ? 1 : 0;
            qnd = (bv & 0x80) == 0x80 ? 1 : 0;

            mDataModel.zwyc = zwyc.ToString();
            mDataModel.mwyc = mwyc.ToString();
            mDataModel.nwyc = nwyc.ToString();
            mDataModel.zwcw = zwcw.ToString();
            mDataModel.zwqw = zwqw.ToString();
            mDataModel.mwcw = mwcw.ToString();
            mDataModel.cnd = cnd.ToString();
            mDataModel.qnd = qnd.ToString();

            // The second byte contributes only bits 0–5 (mzt through Running), giving 14 flags in
            // total; bits 6 and 7 are ignored.
            bv = data[offset + 1];

            mzt = (bv & 0x01) == 0x01 ? 1 : 0;
            dswbj = (bv & 0x02) == 0x02 ? 1 : 0;
            gswbj = (bv & 0x04) == 0x04 ? 1 : 0;
            mjkg = (bv & 0x08) == 0x08 ? 1 : 0;
            zmkg = (bv & 0x10) == 0x10 ? 1 : 0;
            Running = (bv & 0x20) == 0x20 ? 1 : 0;

            mDataModel.mzt = mzt.ToString();
            mDataModel.dswbj = dswbj.ToString();
            mDataModel.gswbj = gswbj.ToString();
            mDataModel.mjkg = mjkg.ToString();
            mDataModel.zmkg = zmkg.ToString();
            mDataModel.Running = Running.ToString();

            // Updates the shared 4608 state table row for ProductID. UpdateTime is the local clock
            // at build time, not a time from the device.
            sql =
@"UPDATE [4608-devstatetable]
   SET       zwyc = '" + mDataModel.zwyc + @"',
       mwyc = '" + mDataModel.mwyc + @"',
       nwyc = '" + mDataModel.nwyc + @"',
       zwcw = '" + mDataModel.zwcw + @"',
       zwqw = '" + mDataModel.zwqw + @"',
       mwcw = '" + mDataModel.mwcw + @"',
       cnd = '" + mDataModel.cnd + @"',
       qnd = '" + mDataModel.qnd + @"',
       mzt = '" + mDataModel.mzt + @"',
       dswbj = '" + mDataModel.dswbj + @"',
       gswbj = '" + mDataModel.gswbj + @"',
       mjkg = '" + mDataModel.mjkg + @"',
       zmkg = '" + mDataModel.zmkg + @"',
       Running = '" + mDataModel.Running + @"',
       UpdateTime = '" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'
 WHERE ProductID = '" + SqlEscape(ProductID) + "'";

            return sql;
        }

        public bool IsUpdateConfig()
        {
            return false;
        }

        public string WriteConfigData(string result, string productID)
        {
            return "";
        }

        /// <summary>
        /// Builds an update of the 4608 real-time table only when status is "0", msgtype is "4608R"
        /// and data has at least one element. Fields C1 to C16 of the first element map, in order,
        /// to the columns. A missing key, malformed JSON, or a top-level value that is not an
        /// object throws inside the try and yields an empty string.
        /// </summary>
        public string WriteRealData(string result, string productID)
        {
            string cmd = "";

            try
            {
                // JSON text "null" deserializes to null, which skips the update and returns an
                // empty string.
                JObject json = (JObject)JsonConvert.DeserializeObject(result);

                if (json != null)
                {
                    // A reply missing "status" or "msgtype" throws on ToString and lands in the
                    // empty catch.
                    if (json["status"].ToString().Equals("0") && json["msgtype"].ToString().Equals("4608R"))
                    {
                        int len = json["data"].Count();
                        if (len > 0)
                        {
                            cmd =
        @"UPDATE [4608-realdatatable]
   SET  TempUnit = '" + SqlEscape(json["data"][0]["C1"].ToString()) + @"',
       CO2Unit = '" + SqlEscape(json["data"][0]["C2"].ToString()) + @"',
       TimeUnit = '" + SqlEscape(json["data"][0]["C3"].ToString()) + @"',
       TempDigtalBit = '" + SqlEscape(json["data"][0]["C4"].ToString()) + @"',
       CO2DigtalBit = '" + SqlEscape(json["data"][0]["C5"].ToString()) + @"',
       MaxTemp = '" + SqlEscape(json["data"][0]["C6"].ToString()) + @"',
       MinTemp = '" + SqlEscape(json["data"][0]["C7"].ToString()) + @"',
       MaxCO2 = '" + SqlEscape(json["data"][0]["C8"].ToString()) + @"',
       MinCO2 = '" + SqlEscape(json["data"][0]["C9"].ToString()) + @"',
       TempVal = '" + SqlEscape(json["data"][0]["C10"].ToString()) + @"',
       CO2Val = '" + SqlEscape(json["data"][0]["C11"].ToString()) + @"',
       TimerVal = '" + SqlEscape(json["data"][0]["C12"].ToString()) + @"',
       TempSettingVal = '" + SqlEscape(json["data"][0]["C13"].ToString()) + @"',
       CO2SettingVal = '" + SqlEscape(json["data"][0]["C14"].ToString()) + @"',
       TimeSettingVal = '" + SqlEscape(json["data"][0]["C15"].ToString()) + @"',
       UpdateTime = '" + SqlEscape(json["data"][0]["C16"].ToString()) + @"'
 WHERE ProductID = '" + SqlEscape(productID) + "'";
                        }
                    }
                }
            }
            catch
            {
            }

            return cmd;
        }

        /// <summary>
        /// Works like WriteRealData but for "4608S" replies and the state table. Here C15 feeds
        /// DataStatus, and C1–C14 feed the flags in the same order GetWarningSQLFromData decodes
        /// them.
        /// </summary>
        public string WriteStateData(string result, string productID)
        {
            string cmd = "";

            try
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(result);

                if (json != null)
                {
                    if (json["status"].ToString().Equals("0") && json["msgtype"].ToString().Equals("4608S"))
                    {
                        int len = json["data"].Count();
                        if (len > 0)
                        {
                            cmd =
        @"UPDATE [4608-devstatetable]
   SET        zwyc = '" + SqlEscape(json["data"][0]["C1"].ToString()) + @"',
       mwyc = '" + SqlEscape(json["data"][0]["C2"].ToString()) + @"',
       nwyc = '" + SqlEscape(json["data"][0]["C3"].ToString()) + @"',
       zwcw = '" + SqlEscape(json["data"][0]["C4"].ToString()) + @"',
       zwqw = '" + SqlEscape(json["data"][0]["C5"].ToString()) + @"',
       mwcw = '" + SqlEscape(json["data"][0]["C6"].ToString()) + @"',
       cnd = '" + SqlEscape(json["data"][0]["C7"].ToString()) + @"',
       qnd = '" + SqlEscape(json["data"][0]["C8"].ToString()) + @"',
       mzt = '" + SqlEscape(json["data"][0]["C9"].ToString()) + @"',
       dswbj = '" + SqlEscape(json["data"][0]["C10"].ToString()) + @"',
       gswbj = '" + SqlEscape(json["data"][0]["C11"].ToString()) + @"',
       mjkg = '" + SqlEscape(json["data"][0]["C12"].ToString()) + @"',
       zmkg = '" + SqlEscape(json["data"][0]["C13"].ToString()) + @"',
       Running = '" + SqlEscape(json["data"][0]["C14"].ToString()) + @"',
       DataStatus = '" + SqlEscape(json["data"][0]["C15"].ToString()) + @"',
       UpdateTime = '" + SqlEscape(json["data"][0]["C16"].ToString()) + @"'
 WHERE ProductID = '" + SqlEscape(productID) + "'";
                        }
                    }
                }
            }
            catch
            {
            }

            return cmd;
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted literal, for example a'b
        /// becomes a''b. Null becomes an empty string.
        /// </summary>
        static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
