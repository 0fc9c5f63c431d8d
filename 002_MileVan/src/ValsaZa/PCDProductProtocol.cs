/*
 * Builds eight-byte request frames for one controller type. It also turns the device's replies,
 * and JSON answers from a cloud service, into SQL UPDATE text or a data model. Each outgoing frame
 * is a station byte, a function byte, two address bytes and two value bytes, followed by the two
 * bytes CGlobalVar.CRC_16 returns for those six. GetMeasureMessage records the station it
 * addresses in mStationID, and GetWarningSQLFromData later accepts only replies from that station,
 * so the measure request has to be sent before warning replies are parsed. A parsed real-data
 * reply keeps the unit and limit values and sets IsWriteConfigFinished, which GetUpdateConfigSQL
 * needs before it returns any SQL. Members this device does not support throw
 * NotSupportedException.
 */
using log4net;
using System;
using System.Linq;

namespace ValsaZa
{
    //屏显式地能产品协议
    class PCDProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Set from the last accepted warning reply: the character at position 9 of its binary
        /// status string, turned into a number, so 0 or 1 for a binary digit.
        /// </summary>
        private short iRunningState = 0;
        /// <summary>
        /// Reset to 0 on every GetRealDataSQLFromData call. IsUpdateConfig returns true only while
        /// this is 1 and no real-data reply has been parsed yet.
        /// </summary>
        private int initFlag = 0;
        /// <summary>
        /// Becomes true once a 31-byte real-data reply has been fully parsed and then stays true.
        /// GetUpdateConfigSQL returns empty text until then.
        /// </summary>
        private Boolean IsWriteConfigFinished = false;
        private string UpdateTime = "";
        /// <summary>
        /// A single model instance is reused. Each parse overwrites its fields and returns the same
        /// object, so a result the caller kept from an earlier parse changes with the next one.
        /// </summary>
        private Model.PCDDataModel mDataModel = new Model.PCDDataModel();
        /// <summary>
        /// Station last addressed by GetMeasureMessage. It is 0 until that call, and warning
        /// replies from any other station are rejected.
        /// </summary>
        private byte mStationID = 0;

        /// <summary>
        /// Values kept from the last real-data reply for GetUpdateConfigSQL. The unit and scale
        /// fields are raw, while the max and min are stored after division by the scale factor.
        /// </summary>
        private short iTempUnit = 0;
        private short iTimeUnit = 0;
        private short iTempDigitBit = 0;
        private short iMaxTempVal = 0;
        private short iMinTempVal = 0;
        private short iCurrTimeVal = 0;
        private short iTimeSettingVal = 0;

        /// <summary>
        /// Doubles every single quote so the value stays inside a '...' literal, e.g. a'b becomes
        /// a''b. Null comes back as null, which String.Format writes as empty text.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            if (value == null)
                return null;
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns empty text whether or not a real-data reply has been parsed.
        /// </summary>
        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sqlResult = "";
            if (IsWriteConfigFinished == false)
            {
                return "";
            }

            return sqlResult;
        }

        /// <summary>
        /// Fills pOutData[0..7] with a read request: function byte 3, start address bytes 0,2 and
        /// count 9. Returns the length 8, so pOutData must hold at least eight bytes. It also
        /// remembers iStationID so that later warning replies can be matched against it.
        /// </summary>
        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            int iProtocolPackLen = 0;
            pOutData[0] = iStationID;
            pOutData[1] = 3;
            pOutData[2] = 0;
            pOutData[3] = 2;
            pOutData[4] = 0;
            pOutData[5] = 9;
            // The CRC covers only the six header and value bytes, and its two result bytes are
            // copied in the order CRC_16 returns them.
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];
            iProtocolPackLen = 8;
            mStationID = iStationID;
            return iProtocolPackLen;
        }

        /// <summary>
        /// Parses a reply and returns the shared model. Any frame that fails the check below
        /// returns empty text instead, so callers must test the type of the returned object.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sqlResult = "";

            initFlag = 0;
            // Requires exactly 31 bytes, station byte 1 and function byte 3. The station is
            // compared with the fixed value 1 here, not with mStationID.
            if (!((iLen == 31 && data[1] == 3) && (data[0] == 1)))
            {
                return "";
            }

            //对各个参数进行分析
            short shtU16Data = 0;
            // Register values start at byte 11 and take two big-endian bytes each, so the nine
            // values read below occupy bytes 11 through 28. Bytes 6 to 10 and 29 to 30 are not
            // read.
            short iIndex = 11;
            ulong ulU32Data1 = 0;
            ulong ulU32Data2 = 0;
            ulong ulU32Data3 = 0;
            ulong ulU32Data4 = 0;
            ulU32Data4 = (ulong)data[5];
            ulU32Data3 = (ulong)data[4];
            ulU32Data2 = (ulong)data[3];
            ulU32Data1 = (ulong)data[2];
            // Bytes 2..5 form a big-endian count of seconds. For example, bytes 00 00 01 00 give
            // 256, which becomes 1970-01-01 00:04:16 below.
            ulong lgClockVal = ulU32Data4 | (ulU32Data3 << 8) | (ulU32Data2 << 16) | (ulU32Data1 << 24);
            // The seconds are added to the parsed epoch as they are, with no time-zone conversion.
            DateTime dtTime = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(lgClockVal);
            mDataModel.UpdateTime = dtTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The (short) cast keeps the 16 bits, so a high byte 0xFF and low byte 0x38 give
            // 65336, which is read as -200.
            iTempUnit = (short)((data[iIndex] << 8) + data[iIndex + 1]);//温度单位 0x1001
            iIndex += 2;
            iTimeUnit = (short)((data[iIndex] << 8) + data[iIndex + 1]);//时间单位 0x1002
            iIndex += 2;
            iTempDigitBit = (short)((data[iIndex] << 8) + data[iIndex + 1]);//保留倍数 0x1003
            iIndex += 2;
            // Scale factor chosen from iTempDigitBit: 0 gives 1, 1 gives 10, and any other value,
            // including a negative one, gives 100.
            short iMutity = 1;
            if (iTempDigitBit == 0)
                iMutity = 1;
            else if (iTempDigitBit == 1)
                iMutity = 10;
            else
                iMutity = 100;
            shtU16Data = (short)((data[iIndex] << 8) + data[iIndex+1] );//最大温度值 0x1004
            iIndex += 2;
            // Max and min use integer division, which drops the fraction toward zero. For example,
            // raw 253 with scale 10 stores 25, and raw -205 stores -20.
            if (iMutity == 1)
                mDataModel.TempMaxVal = shtU16Data;
            else
                 mDataModel.TempMaxVal = (short)(shtU16Data / iMutity);
            iMaxTempVal = mDataModel.TempMaxVal;
            shtU16Data = (short)((data[iIndex] << 8) + data[iIndex + 1]);//最小温度值 0x1005
            iIndex += 2;
            if (iMutity == 1)
                mDataModel.TempMinVal = shtU16Data;
            else
                 mDataModel.TempMinVal = (short)(shtU16Data / iMutity);
            iMinTempVal = mDataModel.TempMinVal;
            shtU16Data = (short)((data[iIndex] << 8) + data[iIndex+1] );//产品设置值 0x1006
            iIndex += 2;
            // This value is kept as text with decimals that match the scale. Raw 253 with scale 10
            // gives "25.3", and raw -200 gives "-20.0".
            if (iMutity == 1)
                mDataModel.TempVal = shtU16Data.ToString() ;
            else if (iMutity == 10)
                mDataModel.TempVal = (shtU16Data*1.0 / 10).ToString("#0.0");
            else
                mDataModel.TempVal = (shtU16Data*1.0 / 100).ToString("#0.00");
            // The run-time and timer values are stored without any scaling.
            iCurrTimeVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//运行时间值 0x1007
            iIndex += 2;
            mDataModel.TimerLen = iCurrTimeVal.ToString();
            shtU16Data = (short)((data[iIndex] << 8) + data[iIndex + 1] );//回风温度值 0x1008
            iIndex += 2;
            if (iMutity == 1)
                mDataModel.TempSettingVal = shtU16Data.ToString();
            else if (iMutity == 10)
                mDataModel.TempSettingVal = (shtU16Data*1.0 / 10).ToString("#0.0");
            else
                mDataModel.TempSettingVal = (shtU16Data*1.0 / 100).ToString("#0.00");
            iTimeSettingVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);//定时时间值 0x1009
            iIndex += 2;
            mDataModel.TimeSettingVal = iTimeSettingVal.ToString();

            // Reached only after all nine values have been read, so a rejected frame never sets
            // the flag.
            IsWriteConfigFinished = true;

            return mDataModel;
        }

        /// <summary>
        /// Builds a status read with function byte 1, start address bytes 0,0 and count 7. Its
        /// reply is parsed by GetWarningSQLFromData.
        /// </summary>
        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            int iProtocolPackLen = 0;
            pOutData[0] = iStationID;
            pOutData[1] = 1;
            pOutData[2] = 0;
            pOutData[3] = 0;
            pOutData[4] = 0;
            pOutData[5] = 7;
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];
            iProtocolPackLen = 8;
            return iProtocolPackLen;
        }

        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string sqlResult = "";
            // Accepts only a 6-byte reply with function byte 1 from the station stored by
            // GetMeasureMessage. Before that call mStationID is 0.
            if (!((iLen == 6 && data[0] == mStationID) && (data[1] == 1)))
            {
                return "";
            }
            // Only byte 3 of the reply supplies the status string used below.
            short iCurrentSysError = data[3];
            string error = CGlobalVar.ToBinaryString(iCurrentSysError);
            // Characters 15 down to 9 of the status string fill the seven state columns in that
            // order. ProductID is the only value passed through EscapeSqlValue.
            sqlResult = String.Format("UPDATE `0256-devstatetable` Set TempError='{0}', HighTemp='{1}', LowTemp='{2}',GateState='{3}',LowWaterLevel='{4}',HighWaterLevel='{5}',Running='{6}' where ProductID='{7}'",
                error[15], error[14], error[13], error[12], error[11], error[10], error[9], EscapeSqlValue(ProductID));
            // Subtracting '0' turns the digit character into its number, so '1' gives 1.
            iRunningState = (short)(error[9] - '0');
            return sqlResult;
        }

        /// <summary>
        /// Writes tempVal with function byte 6 to address bytes 0,9, high byte first. For example,
        /// 300 is sent as 0x01 0x2C and -5 as 0xFF 0xFB. Returns 8.
        /// </summary>
        public int GetTempSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            int iProtocolPackLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 6;
            pOutData[2] = 0;
            pOutData[3] = 9;
            pOutData[4] = (byte)(tempVal >> 8);
            pOutData[5] = (byte)(tempVal & 0xFF);
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];

            iProtocolPackLen = 8;
            return iProtocolPackLen;
        }

        /// <summary>
        /// Same frame layout as the temperature write, but it uses address bytes 0,10 and carries
        /// timeVal.
        /// </summary>
        public int GetTimeSettingProtocol(byte iStationID, short timeVal, byte[] pOutData)
        {
            int iProtocolPackLen = 0;
            pOutData[0] = iStationID;
            pOutData[1] = 6;
            pOutData[2] = 0;
            pOutData[3] = 10;
            pOutData[4] = (byte)(timeVal >> 8);
            pOutData[5] = (byte)(timeVal & 0xFF);
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];

            iProtocolPackLen = 8;
            return iProtocolPackLen;
        }

        /// <summary>
        /// Uses function byte 5 at address bytes 0,6. A flag of 0 sends 0x00 0x00, and any nonzero
        /// flag sends 0xFF 0x00.
        /// </summary>
        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            int iProtocolPackLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 5;
            pOutData[2] = 0;
            pOutData[3] = 6;
            if (flag == 0)
            {
                pOutData[4] = 0;
                pOutData[5] = 0;
            }
            else
            {
                pOutData[4] = 0xFF;
                pOutData[5] = 0;
            }
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];
            iProtocolPackLen = 8;
            return iProtocolPackLen;
        }

        public int GetTotalCircleProtocol(byte iStationID, short totalCircleVal, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetTotalSectionProtocol(byte iStationID, short totalSectionVal, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetSubSectionTempProtocol(byte iStationID, int SectionNum, short tempVal, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetSubSectionTimeProtocol(byte iStationID, int SectionNum, short timeVal, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetSectionParameterProctocol(byte iStation,  byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// True only while initFlag is 1 and no real-data reply has been parsed yet.
        /// </summary>
        public bool IsUpdateConfig()
        {
            if((IsWriteConfigFinished==false)&&(initFlag==1))
                return true;

            return false;

        }
        /// <summary>
        /// Returns empty text until a real-data reply has been parsed. After that it builds the
        /// config UPDATE from the values stored by the most recent accepted reply.
        /// </summary>
        public string GetUpdateConfigSQL(string ProductID)
        {
            string sqlResult = "";
            if (IsWriteConfigFinished == false)
            {
                return sqlResult;
            }

             sqlResult = String.Format("UPDATE [0256-devconfigtable] SET TempUnit='{0}', TimeUnit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MultipleBit='{4}' WHERE  ProductID='{5}'",
                 iTempUnit, iTimeUnit, iMaxTempVal,iMinTempVal, iTempDigitBit, EscapeSqlValue(ProductID));

             return sqlResult;
            
        }
        public int GetSpeedSettingProtocol(byte iStationID, short tempVal, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetTimeSettingProtocol(byte iStationID, short timeVal, int iTimeType, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Generic read request in which the caller supplies the function byte, both start address
        /// bytes and the count, which is sent high byte first. Returns 8.
        /// </summary>
        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int iProtocolPackLen = 0;
            pOutData[0] = iStationID;
            pOutData[1] = funCode;
            pOutData[2] = startAddr0;
            pOutData[3] = startAddr1;
            pOutData[4] = (byte)(num >> 8);
            pOutData[5] = (byte)(num & 0xFF);
            byte[] temp = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = temp[0];
            pOutData[7] = temp[1];
            iProtocolPackLen = 8;
            return iProtocolPackLen; 
        }

        public int GetSectionParameterProctocol(byte iStation, byte sAddr0, byte sAddr1, short varnum, byte[] pOutData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Serializes the cloud request for the configuration record. The user id is taken from
        /// CommonInterface.UserID and the UserID argument is not read. WriteConfigData accepts only
        /// replies with this same msgtype.
        /// </summary>
        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string sqlResult = "";
            Model.FetchDataBean fdb = new Model.FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "0256C";
            fdb.usrid = CommonInterface.UserID;
            sqlResult = Newtonsoft.Json.JsonConvert.SerializeObject(fdb);

            return  sqlResult;
        }
        /// <summary>
        /// Same request with msgtype 0256R, which is the msgtype WriteRealData expects in the
        /// reply.
        /// </summary>
        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string sqlResult = "";
            Model.FetchDataBean fdb = new Model.FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "0256R";
            fdb.usrid = CommonInterface.UserID;
            sqlResult = Newtonsoft.Json.JsonConvert.SerializeObject(fdb);

            return sqlResult;
        }

        /// <summary>
        /// Same request with msgtype 0256S, which is the msgtype WriteStateData expects in the
        /// reply.
        /// </summary>
        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string sqlResult = "";
            Model.FetchDataBean fdb = new Model.FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "0256S";
            fdb.usrid = CommonInterface.UserID;
            sqlResult = Newtonsoft.Json.JsonConvert.SerializeObject(fdb);

            return sqlResult;
        }

        /// <summary>
        /// Turns a cloud JSON reply into the config UPDATE. The status must be "0" and the msgtype
        /// "0256C", and only the first element of data is used. A missing key, invalid JSON or a
        /// root that is not an object throws inside the try, which yields empty text.
        /// </summary>
        public string WriteConfigData(string result, string productID)
        {
            string sqlResult = "";
            try
            {
               
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    if ((jo["status"].ToString().Equals("0")) && jo["msgtype"].ToString().Equals("0256C"))
                    {
                        // An empty data array leaves the result as empty text.
                        int iCount = jo["data"].Count();
                        if (iCount > 0)
                        {
                            sqlResult = String.Format("UPDATE [0256-devconfigtable] SET TempUnit='{0}', TimeUnit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MultipleBit='{4}' WHERE  ProductID='{5}'",
                                EscapeSqlValue(jo["data"][0]["TempU"].ToString()), EscapeSqlValue(jo["data"][0]["TimeU"].ToString()), EscapeSqlValue(jo["data"][0]["MaxWD"].ToString()), EscapeSqlValue(jo["data"][0]["MinWD"].ToString()), EscapeSqlValue(jo["data"][0]["MTB"].ToString()), EscapeSqlValue(productID));
                        }

                    }
                
                }

            }
            catch
            {

            }

            return sqlResult;
        }

        /// <summary>
        /// Applies the same checks with msgtype 0256R and fills the real-data table from the first
        /// element's TV, TL, TSV, RTS and UT fields. If any of these fields is missing, the whole
        /// result is empty.
        /// </summary>
        public string WriteRealData(string result, string productID)
        {
            string sqlResult = "";
            try
            {
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    if ((jo["status"].ToString().Equals("0")) && jo["msgtype"].ToString().Equals("0256R"))
                    {
                        int iCount = jo["data"].Count();
                        if (iCount > 0)
                        {
                            sqlResult = String.Format("UPDATE `0256-realdatatable` SET TempVal='{0}', TimerLen='{1}', TempSettingVal='{2}',RunTimeSettingVal='{3}',UpdateTime='{4}' WHERE  ProductID='{5}'",
                                EscapeSqlValue(jo["data"][0]["TV"].ToString()), EscapeSqlValue(jo["data"][0]["TL"].ToString()), EscapeSqlValue(jo["data"][0]["TSV"].ToString()), EscapeSqlValue(jo["data"][0]["RTS"].ToString()), EscapeSqlValue(jo["data"][0]["UT"].ToString()), EscapeSqlValue(productID));


                           
                        }

                    }

                }

            }
            catch
            {

            }
            return sqlResult;
        }

        /// <summary>
        /// Applies the same checks with msgtype 0256S and copies nine fields of the first data
        /// element into the state table, with NCS going to NetConnectStatus. If any one of them is
        /// missing, the result is empty.
        /// </summary>
        public string WriteStateData(string result, string productID)
        {
            string sqlResult = "";
            try
            {
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    if ((jo["status"].ToString().Equals("0")) && jo["msgtype"].ToString().Equals("0256S"))
                    {
                        int iCount = jo["data"].Count();
                        if (iCount > 0)
                        {
                            sqlResult = String.Format("UPDATE `0256-devstatetable` Set TempError='{0}', HighTemp='{1}', LowTemp='{2}',GateState='{3}',LowWaterLevel='{4}',HighWaterLevel='{5}',Running='{6}',NetConnectStatus='{7}',UpdateTime='{8}' where ProductID='{9}'",
                                EscapeSqlValue(jo["data"][0]["TE"].ToString()), EscapeSqlValue(jo["data"][0]["HT"].ToString()), EscapeSqlValue(jo["data"][0]["LT"].ToString()), EscapeSqlValue(jo["data"][0]["GS"].ToString()), EscapeSqlValue(jo["data"][0]["LWL"].ToString()), EscapeSqlValue(jo["data"][0]["HWL"].ToString()), EscapeSqlValue(jo["data"][0]["RS"].ToString()), EscapeSqlValue(jo["data"][0]["NCS"].ToString()), EscapeSqlValue(jo["data"][0]["UT"].ToString()), EscapeSqlValue(productID));

                        }

                    }

                }

            }
            catch
            {

            }
            return sqlResult;
        }

        /// <summary>
        /// Returns empty text for any input.
        /// </summary>
        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }

    }
}
