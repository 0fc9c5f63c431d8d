/*
 * Converts between one product type's Modbus RTU frames, the local database and cloud JSON
 * replies. Request frames come from CModbusProtocol or are filled in directly with a CGlobalVar
 * CRC appended. A 53-byte register reply is decoded into the shared mDataModel, which later feeds
 * the history INSERT, while a 7-byte coil reply sets warning flags in the same model and yields a
 * state-table UPDATE. GetMeasureMessage records the station that GetWarningSQLFromData checks, and
 * history SQL stays empty until a register reply has been decoded, so that order of calls matters.
 * Cloud replies are mapped field by field into UPDATE statements.
 */
namespace ValsaZa.ProductProtocol
{
    using System;
    using ValsaZa.Model;
    using System.Windows;
    using System.Security.Cryptography;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Linq;

    /// <summary>
    /// Implements IProductProtocol for this device; the interface members that return 0 or an empty
    /// string produce no frame or SQL for this product.
    /// </summary>
    class PACHBProductProtocol : IProductProtocol
    {
        #region 成员变量
        /// <summary>
        /// One instance is shared by every decode and SQL builder, so real-data fields and warning
        /// flags sit side by side. A state UPDATE therefore carries the UpdateTime of the most
        /// recent register reply.
        /// </summary>
        private PACHBDataModel mDataModel = new PACHBDataModel();
        /// <summary>
        /// Set to true only after a register reply has been fully decoded; until then
        /// GetInsertHistorySQLFromData returns an empty string.
        /// </summary>
        private bool bInitDataFinished = false;
        /// <summary>
        /// Station address of the last measure request; starts at 0, and warning replies whose
        /// first byte differs from it are rejected.
        /// </summary>
        private byte mStationID = 0;
        #endregion
        
        #region 接口实现

        /// <summary>
        /// The UserID argument is not read; the user ID sent comes from CommonInterface.UserID. The
        /// three cloud request builders differ only in the msgtype string.
        /// </summary>
        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string result = "";
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            {
                // The msgtype suffix selects the reply type; WriteRealData and WriteStateData
                // accept only replies whose msgtype matches the R and S requests.
                bean.msgtype = "4354C";
                bean.usrid = CommonInterface.UserID;
                result = JsonConvert.SerializeObject(bean);

            }
            return result;
        }
        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string result = "";
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            {
                bean.msgtype = "4354R";
                bean.usrid = CommonInterface.UserID;
                result = JsonConvert.SerializeObject(bean);

            }
            return result;
        }
        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string result = "";
            FetchDataBean bean = new FetchDataBean();
            bean.devid = ProductID;
            {
                bean.msgtype = "4354S";
                bean.usrid = CommonInterface.UserID;
                result = JsonConvert.SerializeObject(bean);

            }
            return result;
        }
        /// <summary>
        /// funCode is ignored and a function 0x03 register read is always built; num is cast to
        /// byte, so a count above 255 wraps, e.g. 300 becomes 44.
        /// </summary>
        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int iOutLen = 0;
            {
                iOutLen = CModbusProtocol.GetProtocol0x03(iStationID, startAddr0, startAddr1, (byte)num, ref pOutData);
            }
            return iOutLen;
        }

        /// <summary>
        /// The INSERT is built from the values left in mDataModel by the last register decode, not
        /// from data or iLen. The bLightEnable column is always written as the literal '0'.
        /// </summary>
        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string SQLStr = "";
            if (!bInitDataFinished)
                return SQLStr;
            try
            {
                // A ProductID of "P1" gives the table name "P1-hdtable", which is placed inside
                // square brackets.
                string TableName = string.Format("{0}-hdtable", ProductID);
                SQLStr = "INSERT INTO [" + TableName + "] ("
                             + "SampTime,"
                             + "MaxTemp,"
                             + "MinTemp,"
                             + "TempUnit,"
                             + "LightUnit,"
                             + "TempVal,"
                             + "TempSettingVal,"
                             + "HumidityVal,"
                             + "HumiditySettingVal,"
                             + "LightVal,"
                             + "LightSettingVal,"
                             + "TimeUnit,"
                             + "TimeVal,"
                             + "TimeSettingVal,"
                             + "RunState,"
                             + "CurrentSection,"
                             + "CurrentCircle,"
                             + "CurrentMode,"
                             + "TotalSections,"
                             + "TotalCircles,"
                             + "bLightEnable)"
                             + "VALUES("
                             + "'" + this.mDataModel.UpdateTime + "',"
                             + "'" + this.mDataModel.MaxTemp + "',"
                             + "'" + this.mDataModel.MinTemp + "',"
                             + "'" + this.mDataModel.TempUnit + "',"
                             + "'" + this.mDataModel.LightUnit + "',"
                             + "'" + this.mDataModel.TempVal + "',"
                             + "'" + this.mDataModel.TempSettingVal + "',"
                             + "'" + this.mDataModel.HumidityVal + "',"
                             + "'" + this.mDataModel.HumiditySettingVal + "',"
                             + "'" + this.mDataModel.LightVal + "',"
                             + "'" + this.mDataModel.LightSettingVal + "',"
                             + "'" + this.mDataModel.TimeUnit + "',"
                             + "'" + this.mDataModel.TimeVal + "',"
                             + "'" + this.mDataModel.TimeSettingVal + "',"
                             + "'" + this.mDataModel.RunState + "',"
                             + "'" + this.mDataModel.CurrentSection + "',"
                             + "'" + this.mDataModel.CurrentCircle + "',"
                             + "'" + this.mDataModel.CurrentMode + "',"
                             + "'" + this.mDataModel.TotalSections + "',"
                             + "'" + this.mDataModel.TotalCircles + "','0')";
            }
            catch 
            {
            }
            return SQLStr;
        }

        /// <summary>
        /// Reads 21 registers from address 0 and remembers iStationID, so this call must precede
        /// GetWarningSQLFromData for the station check to pass.
        /// </summary>
        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            int iOutLen = 0;
            {
                iOutLen = CModbusProtocol.GetProtocol0x03(iStationID, 0x00, 0x00, 21, ref pOutData);
                mStationID = iStationID;
            }
            return iOutLen;
        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string SQLStr = "";
            // Only a 53-byte frame with function code 0x03 at index 1 is decoded; anything else
            // returns an empty string rather than the model object, so callers must check the
            // returned type.
            if (53 != iLen || data[1] != 0x03)
                return "";

            short val = 0;
            ulong b0 = 0, b1 = 0, b2 = 0, b3 = 0;
            b0 = data[5];
            b1 = data[4];
            b2 = data[3];
            b3 = data[2];
            // Bytes 2 to 5 form a big-endian seconds count from 1970-01-01: bytes 00 00 00 3C give
            // t = 60 and an UpdateTime of 1970-01-01 00:01:00. No time zone conversion is applied.
            ulong t = (ulong)(b0
                              | (b1 << 8)
                              | (b2 << 16)
                              | (b3 << 24)
                              );
            System.DateTime dt = Convert.ToDateTime("1970-01-01 00:00:00").AddSeconds(t);
            mDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
            mDataModel.DevCode = "4354";
            // Each register is two bytes, high byte first; the short cast makes values from 0x8000
            // up negative, e.g. FF 9C gives -100. Bytes 6 to 10 are not read.
            val = (short)((data[11] << 8) + (data[12]));
            // Integer division drops the fraction: a raw 253 gives "25". MinTemp below is stored
            // as the raw value.
            mDataModel.MaxTemp = (val / 10).ToString();
            val = (short)((data[13] << 8) + (data[14]));
            mDataModel.MinTemp = val.ToString();
            val = (short)((data[15] << 8) + (data[16]));
            mDataModel.LightLevel = val.ToString();
            val = (short)((data[17] << 8) + (data[18]));
            // Zero selects Celsius and any other value Fahrenheit.
            if (val == 0)
                mDataModel.TempUnit = "℃";
            else
                mDataModel.TempUnit = "℉";

            val = (short)((data[19] << 8) + (data[20]));
            // Zero selects the level unit and any other value percent.
            if (val == 0)
                mDataModel.LightUnit = "级";
            else
                mDataModel.LightUnit = "%";

            val = (short)((data[21] << 8) + (data[22]));
            // Raw values are tenths: 253 gives "25.3". Temperatures use default formatting, so 250
            // gives "25", while humidity uses "#0.0", so 5 gives "0.5" and 250 gives "25.0".
            mDataModel.TempVal = (val * (1.0) / 10).ToString();
            val = (short)((data[23] << 8) + (data[24]));
            mDataModel.TempSettingVal = (val * (1.0) / 10).ToString();
            val = (short)((data[25] << 8) + (data[26]));
            mDataModel.HumidityVal = (val * (1.0) / 10).ToString("#0.0");
            val = (short)((data[27] << 8) + (data[28]));
            mDataModel.HumiditySettingVal = (val * (1.0) / 10).ToString("#0.0");
            val = (short)((data[29] << 8) + (data[30]));
            mDataModel.LightVal = val.ToString();
            val = (short)((data[31] << 8) + (data[32]));
            mDataModel.LightSettingVal = val.ToString();
            //读取时间单位
            val = (short)((data[33] << 8) + (data[34]));
            // Only 1 means minutes; 0 and every other value mean hours.
            if (val == 1)
                mDataModel.TimeUnit = "分钟";
            else
                mDataModel.TimeUnit = "小时";
            //读取时间值
            val = (short)((data[35] << 8) + (data[36]));
            mDataModel.TimeVal = val.ToString();
            //读取定时值
            val = (short)((data[37] << 8) + (data[38]));
            mDataModel.TimeSettingVal = val.ToString();
            //读取运行状态
            val = (short)((data[39] << 8) + (data[40]));
            mDataModel.RunState = val.ToString();

            //当前段号
            val = (short)((data[41] << 8) + (data[42]));
            mDataModel.CurrentSection = val.ToString();

            //当前周次
            val = (short)((data[43] << 8) + (data[44]));
            mDataModel.CurrentCircle = val.ToString();

            //当  模式
            val = (short)((data[45] << 8) + (data[46]));
            mDataModel.CurrentMode = val.ToString();

            //段数
            val = (short)((data[47] << 8) + (data[48]));
            mDataModel.TotalSections = val.ToString();

            //周次数
            val = (short)((data[49] << 8) + (data[50]));
            mDataModel.TotalCircles = val.ToString();

            // Marks the model complete so the history INSERT can be built.
            bInitDataFinished = true;
            // The same model instance is returned on every call, so a later decode overwrites what
            // an earlier caller received.
            return mDataModel;
        }

        /// <summary>
        /// Builds an 8-byte function 0x05 single-coil write to address 0x1009; flag 0 writes 00 00
        /// (off) and any other flag writes FF 00 (on). pOutData must hold at least 8 bytes.
        /// </summary>
        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            int iOutLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 0x05;
            pOutData[2] = 0x10;
            pOutData[3] = 0x09;

            if (flag == 0)
            {
                pOutData[4] = 0x00;
                pOutData[5] = 0x00;
            }
            else
            {
                pOutData[4] = 0xff;
                pOutData[5] = 0x00;
            }
            // The CRC covers the first six bytes, and its two bytes are appended in the order
            // CRC_16 returns them.
            byte[] crc = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = crc[0];
            pOutData[7] = crc[1];
            iOutLen = 8;
            CGlobalVar.log.Debug("PACHB运行状态控制字符串:" + CGlobalVar.byteToHexStr(pOutData, 8));
            return iOutLen;
        }

        /// <summary>
        /// These setting and control builders return 0 and leave pOutData untouched, so the caller
        /// gets a zero-length frame for this product.
        /// </summary>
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

        /// <summary>
        /// No configuration SQL exists for this product; an empty string is returned.
        /// </summary>
        public string GetUpdateConfigSQL(string ProductID)
        {
            string sql = "";
            return sql;
        }

        /// <summary>
        /// Reads 10 coils starting at address 0x1000 with function 0x01; the reply is decoded by
        /// GetWarningSQLFromData.
        /// </summary>
        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            int iOutLen = 0;
            {
                iOutLen = CModbusProtocol.GetProtocol0x01(iStationID, 0x10, 0x00, 10, ref pOutData);
            }
            return iOutLen;
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string SQLStr = "";
            // Accepts only a 7-byte reply from the remembered station with function 0x01: address,
            // function, byte count, two coil status bytes and a 2-byte CRC.
            if (!(iLen == 7 && mStationID == data[0]) || data[1] != 0x01)
                return SQLStr;

            short warning_b0 = data[3];
            short warning_b1 = data[4];

            int HighTemp, LowTemp, HumidityUp, HumidityDown, HighTempProtect, LowTempProtect, GateState, WaterLevel;
            // Each bit of the first status byte is one flag, bit 0 to bit 7 in the order below;
            // 0x05 sets HighTemp and HumidityUp to 1 and the other six to 0.
            byte code=data[3];
            HighTemp = ((code & 0x01) == 0x01) ? 1 : 0;
            LowTemp = ((code & 0x02) == 0x02) ? 1 : 0;
            HumidityUp = ((code & 0x04) == 0x04) ? 1 : 0;
            HumidityDown = ((code & 0x08) == 0x08) ? 1 : 0;
            HighTempProtect = ((code & 0x10) == 0x10) ? 1 : 0;
            LowTempProtect = ((code & 0x20) == 0x20) ? 1 : 0;
            GateState = ((code & 0x40) == 0x40) ? 1 : 0;
            WaterLevel = ((code & 0x80) == 0x80) ? 1 : 0;
            mDataModel.HighTemp = HighTemp.ToString();
            mDataModel.LowTemp = LowTemp.ToString();
            mDataModel.HumidityUp = HumidityUp.ToString();
            mDataModel.HumidityDown = HumidityDown.ToString();
            mDataModel.HighTempProtect = HighTempProtect.ToString();
            mDataModel.LowTempProtect = LowTempProtect.ToString();
            mDataModel.GateState = GateState.ToString();
            mDataModel.WaterLevel = WaterLevel.ToString();

            int LackWater, Running;
            // Only bits 0 and 1 of the second status byte are read.
            code = data[4];
            LackWater = ((code & 0x01) == 0x01) ? 1 : 0;
            Running = ((code & 0x02) == 0x02) ? 1 : 0;

            mDataModel.LackWater = LackWater.ToString();
            mDataModel.Running = (Running).ToString();

            // The RunState column receives the coil-derived Running flag, and UpdateTime is
            // whatever the last register decode stored.
            SQLStr = "UPDATE [4354-devstatetable]\r\n"
                   + "       SET HighTemp = '" + this.mDataModel.HighTemp + "',\r\n"
                   + "       LowTemp = '" + this.mDataModel.LowTemp + "',\r\n"
                   + "       HumidityUp = '" + this.mDataModel.HumidityUp + "',\r\n"
                   + "       HumidityDown = '" + this.mDataModel.HumidityDown + "',\r\n"
                   + "       HighTempProtect = '" + this.mDataModel.HighTempProtect + "',\r\n"
                   + "       LowTempProtect = '" + this.mDataModel.LowTempProtect + "',\r\n"
                   + "       GateState = '" + this.mDataModel.GateState + "',\r\n"
                   + "       WaterLevel = '" + this.mDataModel.WaterLevel + "',\r\n"
                   + "       LackWater = '" + this.mDataModel.LackWater + "',\r\n"
                   + "       RunState = '" + this.mDataModel.Running + "',\r\n"
                   + "       UpdateTime = '" + this.mDataModel.UpdateTime + "'\r\n"
                   + "       WHERE ProductID = '" + EscapeSql(ProductID) + "'";
            return SQLStr;
        }

        /// <summary>
        /// Returning false means the caller gets no configuration update path; WriteConfigData
        /// likewise returns an empty string.
        /// </summary>
        public bool IsUpdateConfig()
        {
            return false;
        }

        public string WriteConfigData(string result, string productID)
        {
            return "";
        }

        /// <summary>
        /// Builds an UPDATE only when status is "0", msgtype is "4354R" and data has at least one
        /// element; only data[0] is used, with keys C1 to C20 mapped in order to the columns. A
        /// missing key or non-object JSON throws inside the try and leaves the result empty.
        /// </summary>
        public string WriteRealData(string result, string productID)
        {
            string sql = "";
            try
            {
                var ConfigJarr = (JObject)JsonConvert.DeserializeObject(result);
                if (ConfigJarr != null)
                {
                    if (ConfigJarr["status"].ToString().Equals("0") && ConfigJarr["msgtype"].ToString().Equals("4354R"))
                    {
                        var dataNum = ConfigJarr["data"].Count();
                        if (dataNum > 0)
                        {
                            // Every cloud value and the product ID pass through EscapeSql before
                            // being placed in quotes.
                            sql = "UPDATE [4354-realdatatable]\r\n"
                        + "       SET MaxTemp = '" + EscapeSql(ConfigJarr["data"][0]["C1"].ToString()) + "',\r\n"
                        + "       MinTemp = '" + EscapeSql(ConfigJarr["data"][0]["C2"].ToString()) + "',\r\n"
                        + "       TempUnit = '" + EscapeSql(ConfigJarr["data"][0]["C3"].ToString()) + "',\r\n"
                        + "       LightUnit = '" + EscapeSql(ConfigJarr["data"][0]["C4"].ToString()) + "',\r\n"
                        + "       TempVal = '" + EscapeSql(ConfigJarr["data"][0]["C5"].ToString()) + "',\r\n"
                        + "       TempSettingVal = '" + EscapeSql(ConfigJarr["data"][0]["C6"].ToString()) + "',\r\n"
                        + "       HumidityVal = '" + EscapeSql(ConfigJarr["data"][0]["C7"].ToString()) + "',\r\n"
                        + "       HumiditySettingVal = '" + EscapeSql(ConfigJarr["data"][0]["C8"].ToString()) + "',\r\n"
                        + "       LightVal = '" + EscapeSql(ConfigJarr["data"][0]["C9"].ToString()) + "',\r\n"
                        + "       LightSettingVal = '" + EscapeSql(ConfigJarr["data"][0]["C10"].ToString()) + "',\r\n"
                        + "       TimeUnit = '" + EscapeSql(ConfigJarr["data"][0]["C11"].ToString()) + "',\r\n"
                        + "       TimeVal = '" + EscapeSql(ConfigJarr["data"][0]["C12"].ToString()) + "',\r\n"
                        + "       TimeSettingVal = '" + EscapeSql(ConfigJarr["data"][0]["C13"].ToString()) + "',\r\n"
                        + "       RunState = '" + EscapeSql(ConfigJarr["data"][0]["C14"].ToString()) + "',\r\n"
                        + "       CurrentSection = '" + EscapeSql(ConfigJarr["data"][0]["C15"].ToString()) + "',\r\n"
                        + "       CurrentCircle = '" + EscapeSql(ConfigJarr["data"][0]["C16"].ToString()) + "',\r\n"
                        + "       CurrentMode = '" + EscapeSql(ConfigJarr["data"][0]["C17"].ToString()) + "',\r\n"
                        + "       TotalSections = '" + EscapeSql(ConfigJarr["data"][0]["C18"].ToString()) + "',\r\n"
                        + "       TotalCircles = '" + EscapeSql(ConfigJarr["data"][0]["C19"].ToString()) + "',\r\n"
                        + "       UpdateTime = '" + EscapeSql(ConfigJarr["data"][0]["C20"].ToString()) + "'\r\n"
                        + " WHERE ProductID = '" + EscapeSql(productID) + "'";
                        }
                    }
                }
            }
            catch 
            {
            }
            return sql;
        }


        /// <summary>
        /// Same flow as WriteRealData but requires msgtype "4354S" and maps keys C1 to C11 of
        /// data[0] to the state-table columns.
        /// </summary>
        public string WriteStateData(string result, string productID)
        {
            string sql = "";
            try
            {
                var ConfigJarr = (JObject)JsonConvert.DeserializeObject(result);
                if (ConfigJarr != null)
                {
                    if (ConfigJarr["status"].ToString().Equals("0") && ConfigJarr["msgtype"].ToString().Equals("4354S"))
                    {
                        var dataNum = ConfigJarr["data"].Count();
                        if (dataNum > 0)
                        {
                            sql = "UPDATE [4354-devstatetable]\r\n"
                           + "        SET HighTemp = '" + EscapeSql(ConfigJarr["data"][0]["C1"].ToString()) + "',\r\n"
                           + "       LowTemp = '" + EscapeSql(ConfigJarr["data"][0]["C2"].ToString()) + "',\r\n"
                           + "       HumidityUp = '" + EscapeSql(ConfigJarr["data"][0]["C3"].ToString()) + "',\r\n"
                           + "       HumidityDown = '" + EscapeSql(ConfigJarr["data"][0]["C4"].ToString()) + "',\r\n"
                           + "       HighTempProtect = '" + EscapeSql(ConfigJarr["data"][0]["C5"].ToString()) + "',\r\n"
                           + "       LowTempProtect = '" + EscapeSql(ConfigJarr["data"][0]["C6"].ToString()) + "',\r\n"
                           + "       GateState = '" + EscapeSql(ConfigJarr["data"][0]["C7"].ToString()) + "',\r\n"
                           + "       WaterLevel = '" + EscapeSql(ConfigJarr["data"][0]["C8"].ToString()) + "',\r\n"
                           + "       LackWater = '" + EscapeSql(ConfigJarr["data"][0]["C9"].ToString()) + "',\r\n"
                           + "       RunState = '" + EscapeSql(ConfigJarr["data"][0]["C10"].ToString()) + "',\r\n"
                           + "       UpdateTime = '" + EscapeSql(ConfigJarr["data"][0]["C11"].ToString()) + "'\r\n"
                           + "       WHERE ProductID = '" + EscapeSql(productID) + "'";

                        }
                    }
                }
            }
            catch 
            {
            }
            return sql;
        }

        /// <summary>
        /// Log file parsing is not done for this product; an empty string is returned.
        /// </summary>
        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal: a'b becomes
        /// a''b. Null is returned unchanged, and string concatenation then inserts nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
