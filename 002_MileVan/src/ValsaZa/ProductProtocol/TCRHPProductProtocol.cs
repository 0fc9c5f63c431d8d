/*
 * Turns Modbus RTU replies from one device into a shared TCRHPDataModel and into SQL UPDATE text,
 * and turns cloud JSON replies into UPDATE text too. GetMeasureMessage builds a holding-register
 * read and records the station number. GetRealDataSQLFromData parses the 31-byte reply into
 * mDataModel. GetWarningMessage builds a coil read, and GetWarningSQLFromData accepts its 7-byte
 * reply only from that recorded station, so a measurement request must come first. WriteRealData
 * and WriteStateData map the first JSON data row onto table columns, passing text values through
 * SqlText. GetRunStateProtocol builds a complete write-coil frame with its CRC.
 */
using System;
using System.Linq;
using System.Windows;
using ValsaZa.Model;

namespace ValsaZa.ProductProtocol
{
    partial class TCRHPProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Single model instance filled by both the measurement parser and the warning parser, so
        /// values from one reply stay in place until another reply overwrites them.
        /// </summary>
        TCRHPDataModel mDataModel = new TCRHPDataModel();
        /// <summary>
        /// Set to true only after a measurement frame has been parsed to the end. Nothing in this
        /// class sets it back to false.
        /// </summary>
        bool bInitDataFinished = false;
        /// <summary>
        /// Holds 0 until GetMeasureMessage runs. GetWarningSQLFromData compares each reply's
        /// address byte against this value.
        /// </summary>
        byte mStationID = 0;

        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string url = "";

            return url;
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string url = "";

            return url;
        }

        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string url = "";

            return url;
        }

        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int iLen = 0;
            return iLen;
        }

        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string result = "";

            return result;
        }

        //获取测量信息
        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            int iLen = 0;
            // Reads 17 registers starting at address 0x0000 with function 0x03. The frame length
            // from the builder is passed straight back to the caller.
            iLen = CModbusProtocol.GetProtocol0x03(iStationID, 0x00, 0x00, 17, ref pOutData);
            // Remembers which station was polled, so a later warning reply can be matched to it.
            mStationID = iStationID;
            return iLen;
        }

        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string result = "";

            // Any reply that is not exactly 31 bytes, or whose function byte is not 0x03, is
            // dropped with an empty string and mDataModel is left untouched.
            if (iLen != 31 || data[1] != 0x03) return "";

            short tempVal = 0;
            short index = 11;

            ulong iVal3 = (ulong)data[5];
            ulong iVal2 = (ulong)data[4];
            ulong iVal1 = (ulong)data[3];
            ulong iVal0 = (ulong)data[2];
            // Bytes 2..5 form a big-endian count of seconds. For example, bytes 00 00 0E 10 give
            // 3600, which becomes "1970-01-01 01:00:00". The value is added to that base time with
            // no time-zone conversion.
            ulong totalVal = (iVal3) + ((iVal2) << 8) + ((iVal1) << 16) + ((iVal0) << 24);

            try
            {
                DateTime Dt = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((double)totalVal);
                mDataModel.UpdateTime = Dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
                // If the timestamp cannot be built, the model is returned with only its earlier
                // values, and bInitDataFinished is not set.
                return mDataModel;
            }

            mDataModel.DevCode = "4609";

            // Bytes 11..15 are single-byte settings read in order through index. For the
            // temperature unit, 0 gives degrees Celsius and any other value gives Fahrenheit.
            tempVal = data[index++];
            if (tempVal == 0)
                mDataModel.TempUnit = "℃";
            else
                mDataModel.TempUnit = "℉";

            tempVal = data[index++];
            if (tempVal == 0)
                mDataModel.CO2Unit = "%";
            else
                mDataModel.CO2Unit = "PPM";

            // Byte 13 is stepped over for humidity. The humidity unit is always %RH and its scale
            // is always 1.
            tempVal = data[index++];
            mDataModel.SDUnit = "%RH";

            // A scale byte of 0 maps to divisor 1 and 1 maps to 10. Every other value maps to 100.
            tempVal = data[index++];
            if (tempVal == 0)
                mDataModel.TempDigtalBit = 1;
            else if (tempVal == 1)
                mDataModel.TempDigtalBit = 10;
            else
                mDataModel.TempDigtalBit = 100;

            tempVal = data[index++];
            if (tempVal == 0)
                mDataModel.CO2DigtalBit = 1;
            else if (tempVal == 1)
                mDataModel.CO2DigtalBit = 10;
            else
                mDataModel.CO2DigtalBit = 100;

            mDataModel.SDDigtalBit = 1;

            // Byte 16 is skipped, so the 16-bit values begin at byte 17.
            index++;
            // The two bytes are read high byte first, and the cast to short makes values of 0x8000
            // and above negative. With scale 10, bytes 01 2C give 300, shown as "30.0". Bytes FF
            // 38 give -200, shown as "-20.0".
            tempVal = (short)((data[index] << 8) + (data[index + 1]));
            index += 2;
            if (mDataModel.TempDigtalBit == 1)
                mDataModel.TempVal = tempVal.ToString();
            else if (mDataModel.TempDigtalBit == 10)
                mDataModel.TempVal = (tempVal * 1.0 / 10.0).ToString("#0.0");
            else
                mDataModel.TempVal = (tempVal * 1.0 / 100.0).ToString("#0.00");

            // The set point uses the temperature scale, so it is shown with the same number of
            // decimals as the measured temperature.
            tempVal = (short)((data[index] << 8) + (data[index + 1]));
            index += 2;
            if (mDataModel.TempDigtalBit == 1)
                mDataModel.TempSettingVal = tempVal.ToString();
            else if (mDataModel.TempDigtalBit == 10)
                mDataModel.TempSettingVal = (tempVal * 1.0 / 10.0).ToString("#0.0");
            else
                mDataModel.TempSettingVal = (tempVal * 1.0 / 100.0).ToString("#0.00");

            // The CO2 reading (bytes 21..22) and its set point (bytes 23..24) are divided by the
            // CO2 scale chosen from byte 15.
            tempVal = (short)((data[index] << 8) + (data[index + 1]));
            index += 2;
            if (mDataModel.CO2DigtalBit == 1)
                mDataModel.CO2Val = tempVal.ToString();
            else if (mDataModel.CO2DigtalBit == 10)
                mDataModel.CO2Val = (tempVal * 1.0 / 10.0).ToString("#0.0");
            else
                mDataModel.CO2Val = (tempVal * 1.0 / 100.0).ToString("#0.00") ;

            tempVal = (short)((data[index] << 8) + (data[index + 1]));
            index += 2;
            if (mDataModel.CO2DigtalBit == 1)
                mDataModel.CO2SettingVal = tempVal.ToString();
            else if (mDataModel.CO2DigtalBit == 10)
                mDataModel.CO2SettingVal = (tempVal * 1.0 / 10.0).ToString("#0.0");
            else
                mDataModel.CO2SettingVal = (tempVal * 1.0 / 100.0).ToString("#0.00");

            // Humidity in bytes 25..26 is shown as a plain integer, because its scale is fixed at
            // 1.
            tempVal = (short)((data[index] << 8) + (data[index + 1]));
            index += 2;
            mDataModel.SDVal = tempVal.ToString();

            // Byte 27 is the run state. Codes 0..3 have their own labels and any other value falls
            // into the last label. The Chinese labels are used only when CommonInterface.language
            // equals the Chinese name, and English labels otherwise.
            tempVal = data[index++];
            if (CommonInterface.language.Equals("中文"))
            {
                if (tempVal == 0)
                    mDataModel.Running = "运行停止";
                else if (tempVal == 1)
                    mDataModel.Running = "预约等待";
                else if (tempVal == 2)
                    mDataModel.Running = "正在运行";
                else if (tempVal == 3)
                    mDataModel.Running = "正在计时";
                else
                    mDataModel.Running = "正在灭菌";
            }
            else
            {
                if (tempVal == 0)
                    mDataModel.Running = "stop";
                else if (tempVal == 1)
                    mDataModel.Running = "waiting";
                else if (tempVal == 2)
                    mDataModel.Running = "run";
                else if (tempVal == 3)
                    mDataModel.Running = "timing";
                else
                    mDataModel.Running = "sterilizing";
            }

            // Byte 28 is the warning flag. 0 means no warning and any non-zero value means a
            // warning, in the same two languages. Bytes 29..30 are not read.
            tempVal = data[index++];
            if (CommonInterface.language.Equals("中文"))
            {
                if (tempVal == 0)
                    mDataModel.WarnState = "无";
                else
                    mDataModel.WarnState = "有"; 
            }
            else
            {
                if (tempVal == 0)
                    mDataModel.WarnState = "nomal";
                else
                    mDataModel.WarnState = "warning"; 
            }                  

            // The flag is reached only when every field above has been filled from this frame.
            bInitDataFinished = true;
            return mDataModel;
        }

        //获取运行停止控制
        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            int iLen = 0;
            // The caller's buffer must hold at least 8 bytes. Bytes 0..5 are station, function
            // 0x05 and coil address 0x100E, followed by the coil value.
            pOutData[0] = iStationID;           //站号 
            pOutData[1] = 0x05;                 //功能码 
            pOutData[2] = 0x10;                 //地址高 
            pOutData[3] = 0x0E;                 //地址低 
            // A flag of 0 writes 0x0000 to switch the coil off. Any non-zero flag writes 0xFF00,
            // which is the Modbus code for coil on.
            if (flag == 0)
            {
                pOutData[4] = 0x00;             //数据位高
                pOutData[5] = 0x00;             //数据位低 
            }
            else
            {
                pOutData[4] = 0xFF;             //数据位高
                pOutData[5] = 0x00;             //数据位低 
            }
            // The CRC covers only the first 6 bytes and is stored low byte first, which is the
            // order Modbus RTU frames use.
            byte[] CRCBytes = ValsaZa.CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = CRCBytes[0];          //CRC低8位
            pOutData[7] = CRCBytes[1];          //CRC高8位 
            iLen = 8;

            return iLen;
        }

        //分段参数设置协议
        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            int iLen = 0;
            return iLen;
        }

        //转速设置协议
        public int GetSpeedSettingProtocol(byte iStationID, short speedVal, byte[] pOutData)
        {
            int iLen = 0;
            return iLen;
        }

        public string GetUpdateConfigSQL(string ProductID)
        { 
            return "";
        }

        //---------------获取报警信息-----------
        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            int iLen = 0;
            // Reads 14 coils starting at address 0x1001 with function 0x01. Unlike
            // GetMeasureMessage, this call does not update mStationID.
            iLen = CModbusProtocol.GetProtocol0x01(iStationID, 0x10, 0x01, 14, ref pOutData);
            return iLen;
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string result = "";

            // A reply is accepted only if it is 7 bytes long, comes from the station polled last,
            // and carries function 0x01. Anything else yields an empty string and leaves the model
            // unchanged.
            if (iLen == 7 && mStationID == data[0] && data[1] == 0x01)
            {
                short tempVal = (short)(data[3]);
                short tempVal1 = (short)(data[4]);

                int a1, a2, a3, a4, a5, a6, a7, a8;

                // Each bit of byte 3 becomes the text "0" or "1", from bit 0 up to bit 7. For
                // example, 0x05 sets zwyc and nwyc to "1" and the other six to "0".
                byte iTemp = data[3];
                a1 = (iTemp & 0x01) == 0x01 ? 1 : 0;
                a2 = (iTemp & 0x02) == 0x02 ? 1 : 0;
                a3 = (iTemp & 0x04) == 0x04 ? 1 : 0;
                a4 = (iTemp & 0x08) == 0x08 ? 1 : 0;
                a5 = (iTemp & 0x10) == 0x10 ? 1 : 0;
                a6 = (iTemp & 0x20) == 0x20 ? 1 : 0;
                a7 = (iTemp & 0x40) == 0x40 ? 1 : 0;
                a8 = (iTemp & 0x80) == 0x80 ? 1 : 0;

                mDataModel.zwyc = a1.ToString();
                mDataModel.mwyc = a2.ToString();
                mDataModel.nwyc = a3.ToString();
                mDataModel.zwcw = a4.ToString();
                mDataModel.zwqw = a5.ToString();
                mDataModel.mwcw = a6.ToString();
                mDataModel.cnd = a7.ToString();
                mDataModel.qnd = a8.ToString();

                // Byte 4 supplies five more model flags from bits 0..4. Bit 5 is kept only in a
                // local value.
                iTemp = data[4];
                a1 = (iTemp & 0x01) == 0x01 ? 1 : 0;
                a2 = (iTemp & 0x02) == 0x02 ? 1 : 0;
                a3 = (iTemp & 0x04) == 0x04 ? 1 : 0;
                a4 = (iTemp & 0x08) == 0x08 ? 1 : 0;
                a5 = (iTemp & 0x10) == 0x10 ? 1 : 0;
                a6 = (iTemp & 0x20) == 0x20 ? 1 : 0;
                a7 = (iTemp & 0x40) == 0x40 ? 1 : 0;
                a8 = (iTemp & 0x80) == 0x80 ? 1 : 0;

                mDataModel.mzt = a1.ToString();
                mDataModel.dswbj = a2.ToString();
                mDataModel.gswbj = a3.ToString();
                mDataModel.mjkg = a4.ToString();
                mDataModel.zmkg = a5.ToString();
                // The Running column here takes the bit value from this reply, not the text label
                // that GetRealDataSQLFromData stores in mDataModel.Running.
                string running = a6.ToString();

                // Only "0"/"1" values and the current local time are inserted without escaping.
                // ProductID goes through SqlText so that a quote inside it cannot end the string
                // literal.
                result = "UPDATE [4608-devstatetable]\r\n   SET       zwyc = '" + mDataModel.zwyc + "',\r\n" +
                        "       mwyc = '" + mDataModel.mwyc + "',\r\n" +
                        "       nwyc = '" + mDataModel.nwyc + "',\r\n" +
                        "       zwcw = '" + mDataModel.zwcw + "',\r\n" +
                        "       zwqw = '" + mDataModel.zwqw + "',\r\n" +
                        "       mwcw = '" + mDataModel.mwcw + "',\r\n" +
                        "       cnd = '" + mDataModel.cnd + "',\r\n" +
                        "       qnd = '" + mDataModel.qnd + "',\r\n" +
                        "       mzt = '" + mDataModel.mzt + "',\r\n" +
                        "       dswbj = '" + mDataModel.dswbj + "',\r\n" +
                        "       gswbj = '" + mDataModel.gswbj + "',\r\n" +
                        "       mjkg = '" + mDataModel.mjkg + "',\r\n" +
                        "       zmkg = '" + mDataModel.zmkg + "',\r\n" +
                        "       Running = '" + running + "',\r\n" +
                        "       UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'\r\n" +
                        " WHERE ProductID = '" + SqlText(ProductID) + "'";
                return result;
            }
            return result;
        }

        public bool IsUpdateConfig()
        {
            return false;
        }

        public string WriteConfigData(string result, string productID)
        {
            string updateStr = "";

            return updateStr;
        }

        public string WriteRealData(string result, string productID)
        {
            string updateStr = "";

            try
            {
                Newtonsoft.Json.Linq.JObject jsonRes = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                if (jsonRes != null)
                {
                    // The reply must be a JSON object whose status is "0" and whose msgtype is
                    // "4608R". A missing key makes ToString throw, and the catch below then leaves
                    // an empty result.
                    if (jsonRes["status"].ToString().Equals("0") && jsonRes["msgtype"].ToString().Equals("4608R"))
                    {
                        // Only the first element of the data array is used. Its keys C1..C16 fill
                        // the SET columns in the order listed, and an empty array gives an empty
                        // string.
                        int rCount = jsonRes["data"].Count();
                        if (rCount > 0)
                        {
                            updateStr = "UPDATE [4608-realdatatable]\r\n" +
                                        "   SET  TempUnit = '" + SqlText(jsonRes["data"][0]["C1"].ToString()) + "',\r\n" +
                                        "       CO2Unit = '" + SqlText(jsonRes["data"][0]["C2"].ToString()) + "',\r\n" +
                                        "       TimeUnit = '" + SqlText(jsonRes["data"][0]["C3"].ToString()) + "',\r\n" +
                                        "       TempDigtalBit = '" + SqlText(jsonRes["data"][0]["C4"].ToString()) + "',\r\n" +
                                        "       CO2DigtalBit = '" + SqlText(jsonRes["data"][0]["C5"].ToString()) + "',\r\n" +
                                        "       MaxTemp = '" + SqlText(jsonRes["data"][0]["C6"].ToString()) + "',\r\n" +
                                        "       MinTemp = '" + SqlText(jsonRes["data"][0]["C7"].ToString()) + "',\r\n" +
                                        "       MaxCO2 = '" + SqlText(jsonRes["data"][0]["C8"].ToString()) + "',\r\n" +
                                        "       MinCO2 = '" + SqlText(jsonRes["data"][0]["C9"].ToString()) + "',\r\n" +
                                        "       TempVal = '" + SqlText(jsonRes["data"][0]["C10"].ToString()) + "',\r\n" +
                                        "       CO2Val = '" + SqlText(jsonRes["data"][0]["C11"].ToString()) + "',\r\n" +
                                        "       TimerVal = '" + SqlText(jsonRes["data"][0]["C12"].ToString()) + "',\r\n" +
                                        "       TempSettingVal = '" + SqlText(jsonRes["data"][0]["C13"].ToString()) + "',\r\n" +
                                        "       CO2SettingVal = '" + SqlText(jsonRes["data"][0]["C14"].ToString()) + "',\r\n" +
                                        "       TimeSettingVal = '" + SqlText(jsonRes["data"][0]["C15"].ToString()) + "',\r\n" +
                                        "       UpdateTime = '" + SqlText(jsonRes["data"][0]["C16"].ToString()) + "'\r\n" +
                                        " WHERE ProductID = '" + SqlText(productID) + "'";
                        }
                    }
                }
            }
            catch
            {
            }

            // Malformed text, a top-level value that is not a JSON object, or a missing C key ends
            // in the empty catch, so the caller gets "" instead of an exception.
            return updateStr;
        }

        public string WriteStateData(string result, string productID)
        {
            string updateStr = "";

            try
            {
                Newtonsoft.Json.Linq.JObject jsonRes = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                if (jsonRes != null)
                {
                    // Same checks as WriteRealData, but the message type must be "4608S" and the
                    // target is the state table.
                    if (jsonRes["status"].ToString().Equals("0") && jsonRes["msgtype"].ToString().Equals("4608S"))
                    {
                        int rCount = jsonRes["data"].Count();
                        if (rCount > 0)
                        {
                            // C1..C13 fill the same alarm columns that GetWarningSQLFromData
                            // writes. C14..C16 fill Running, DataStatus and UpdateTime, with every
                            // value escaped.
                            updateStr = "UPDATE [4608-devstatetable]\r\n" +
                                        "   SET        zwyc = '" + SqlText(jsonRes["data"][0]["C1"].ToString()) + "',\r\n" +
                                        "       mwyc = '" + SqlText(jsonRes["data"][0]["C2"].ToString()) + "',\r\n" +
                                        "       nwyc = '" + SqlText(jsonRes["data"][0]["C3"].ToString()) + "',\r\n" +
                                        "       zwcw = '" + SqlText(jsonRes["data"][0]["C4"].ToString()) + "',\r\n" +
                                        "       zwqw = '" + SqlText(jsonRes["data"][0]["C5"].ToString()) + "',\r\n" +
                                        "       mwcw = '" + SqlText(jsonRes["data"][0]["C6"].ToString()) + "',\r\n" +
                                        "       cnd = '" + SqlText(jsonRes["data"][0]["C7"].ToString()) + "',\r\n" +
                                        "       qnd = '" + SqlText(jsonRes["data"][0]["C8"].ToString()) + "',\r\n" +
                                        "       mzt = '" + SqlText(jsonRes["data"][0]["C9"].ToString()) + "',\r\n" +
                                        "       dswbj = '" + SqlText(jsonRes["data"][0]["C10"].ToString()) + "',\r\n" +
                                        "       gswbj = '" + SqlText(jsonRes["data"][0]["C11"].ToString()) + "',\r\n" +
                                        "       mjkg = '" + SqlText(jsonRes["data"][0]["C12"].ToString()) + "',\r\n" +
                                        "       zmkg = '" + SqlText(jsonRes["data"][0]["C13"].ToString()) + "',\r\n" +
                                        "       Running = '" + SqlText(jsonRes["data"][0]["C14"].ToString()) + "',\r\n" +
                                        "       DataStatus = '" + SqlText(jsonRes["data"][0]["C15"].ToString()) + "',\r\n" +
                                        "       UpdateTime = '" + SqlText(jsonRes["data"][0]["C16"].ToString()) + "'\r\n" +
                                        " WHERE ProductID = '" + SqlText(productID) + "'";
                        }
                    }
                }
            }
            catch
            {
            }

            return updateStr;
        }

        static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal. For
            // example, ab'c becomes ab''c, and null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
