/*
 * Builds 8-byte request frames for one controller station and turns its replies and cloud JSON
 * into SQL text. Each frame has the station, a function code, two address bytes, two value bytes
 * high byte first, and then the two bytes CRC_16 returns for the first six. This is the Modbus RTU
 * request layout. GetMeasureMessage records the station that the reply parsers later require in
 * byte 0, and those parsers fill the shared mLHRHDataModel, which GetInsertHistorySQLFromData and
 * GetUpdateConfigSQL read back. So history and config statements reflect the latest accepted
 * reply, not their own arguments. The Write*Data methods skip the device and map fields C1..Cn of
 * the first cloud record into columns in order.
 */
using ValsaZa.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ValsaZa.ProductProtocol
{
    /// <summary>
    /// All state lives in instance fields, so each parser and SQL builder sees only replies fed to
    /// this same instance.
    /// </summary>
    class LHRHProductProtocol : IProductProtocol
    {
        /// <summary>
        /// Example: num 15 puts 0x00 in byte 4 and 0x0F in byte 5. pOutData needs at least 8 bytes
        /// or the writes throw IndexOutOfRangeException, and the return value is always 8.
        /// </summary>
        public int GetDataReadProtocol(byte iStationID, byte funCode, byte startAddr0, byte startAddr1, short num, byte[] pOutData)
        {
            int iLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = funCode;
            pOutData[2] = startAddr0;
            pOutData[3] = startAddr1;
            pOutData[4] = (byte)(num >> 8);
            pOutData[5] = (byte)(num & 0xff);
            // The CRC covers only bytes 0 to 5, so it has to be computed after those six are
            // written and before bytes 6 and 7 are filled.
            byte[] tempbytes = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = tempbytes[0];
            pOutData[7] = tempbytes[1];

            iLen = 8;

            return iLen;
        }

        /// <summary>
        /// data and iLen are not read, and every value comes from mLHRHDataModel as
        /// GetRealDataSQLFromData last filled it. Call this only after a reply was accepted, or the
        /// row carries whatever the model held before. The sample time is taken when this runs, not
        /// when the reply arrived.
        /// </summary>
        public string GetInsertHistorySQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            string strTempVal = mLHRHDataModel.TempVal;
            string strTimerVal = mLHRHDataModel.TimerVal;
            // Each product gets its own table, so ProductID X gives the name [X-hdtable].
            string TableName = String.Format("[{0}-hdtable]", ProductID);
            string strAidTemp = mLHRHDataModel.AidTemp;
            string strTempSettingVal = mLHRHDataModel.TempSettingVal;
            string strTimerSettingVal = mLHRHDataModel.TimerSettingVal;
            string strCurSectionNum = mLHRHDataModel.CurrentSectionNum.ToString();
            string strCurCircleNum = mLHRHDataModel.CurrentCicleNum.ToString();
            string strTotalSections = mLHRHDataModel.TotalSectionNum.ToString();
            string strTotalCircles = mLHRHDataModel.TotalCicleNum.ToString();
            string strRunModel = mLHRHDataModel.iRunMode.ToString();
            strSQL = String.Format("INSERT INTO {0} (SampTime,TempVal,TimerVal,AidTemp,TempSettingVal,TimerSettingVal,CurrentSection,CurrentCircle,TotalSections,TotalCircles,RunMode)VALUES('{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}'); ", TableName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strTempVal, strTimerVal, strAidTemp, strTempSettingVal, strTimerSettingVal,strCurSectionNum, strCurCircleNum, strTotalSections, strTotalCircles, strRunModel);
            return strSQL;
        }

        /// <summary>
        /// Reads 15 registers from address 2 with function 3. The reply has 3 header bytes, 30 data
        /// bytes and 2 CRC bytes, which is the length of 35 that GetRealDataSQLFromData checks.
        /// </summary>
        public int GetMeasureMessage(byte iStationID, byte[] pOutData)
        {
            int iLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 3;
            pOutData[2] = 0;
            pOutData[3] = 2;
            pOutData[4] = 0;
            pOutData[5] = 15;
            byte[] tempbytes = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = tempbytes[0];
            pOutData[7] = tempbytes[1];

            iLen = 8;
            // Stored so that the reply parsers can drop frames from other stations. Until this
            // runs, mStationID is 0.
            mStationID = iStationID;
            return iLen;
        }

        /// <summary>
        /// Returns the filled mLHRHDataModel on success. It returns an empty string when the
        /// length, function code or station does not match, so callers must check the type of the
        /// result. The two trailing CRC bytes are not checked here.
        /// </summary>
        public object GetRealDataSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if ((iLen == 35 && data[1] == 3))
            {
                if (data[0] == mStationID)
                {
                    mLHRHDataModel.TempUnit = "℃";
                    mLHRHDataModel.TimeUnit = "分钟";
                    double dblMultiV = 0;
                    // Data starts at byte 3, after the station, function code and byte count. Each
                    // register is two bytes, high byte first, read in this order: MultipleBit,
                    // max, min, AidTemp, TempVal, TempSettingVal, two timer registers, two
                    // timer-setting registers, section, cycle, run mode, total sections, total
                    // cycles.
                    int iIndex = 3;
                    mLHRHDataModel.MultipleBit = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    // Sets the scale divisor: 0 gives 1, 1 gives 10, and any other value,
                    // negatives included, gives 100.
                    if (mLHRHDataModel.MultipleBit == 0)
                        dblMultiV = 1;
                    else if (mLHRHDataModel.MultipleBit == 1)
                        dblMultiV = 10;
                    else
                        dblMultiV = 100;

                    // The cast to short makes raw values above 0x7FFF negative, and the quotient
                    // is truncated back to short. With divisor 10, raw 0x0FA0 (4000) gives 400 and
                    // raw 0xFF9C (-100) gives -10. Raw 255 gives 25, dropping the .5.
                    mLHRHDataModel.MaxTempVal = (short)((short)((data[iIndex] << 8) + data[iIndex + 1]) / dblMultiV);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.MinTempVal = (short)((short)((data[iIndex] << 8) + data[iIndex + 1]) / dblMultiV);
                    iIndex = iIndex + 2;
                    // AidTemp is always divided by 10, whatever MultipleBit holds.
                    mLHRHDataModel.AidTemp = (((short)((data[iIndex] << 8) + data[iIndex + 1]))*1.0/10.0).ToString();
                    iIndex = iIndex + 2;
                    // The value is kept as double text, so raw 253 with divisor 10 becomes "25.3".
                    // ToString uses the current culture's decimal separator.
                    mLHRHDataModel.TempVal = (((short)((data[iIndex] << 8) + data[iIndex + 1])) * 1.0 / dblMultiV).ToString();
                    iIndex = iIndex + 2;
                    mLHRHDataModel.TempSettingVal = (((short)((data[iIndex] << 8) + data[iIndex + 1])) / dblMultiV).ToString();
                    iIndex = iIndex + 2;
                    short hour = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    short minute = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex+2;
                    // The two registers are joined as "a : b" with no zero padding, so 1 and 30
                    // give "1 : 30".
                    mLHRHDataModel.TimerVal = String.Format("{0} : {1}", hour, minute);

                    hour = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    minute = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.TimerSettingVal = String.Format("{0} : {1}", hour, minute);
                    mLHRHDataModel.CurrentSectionNum = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.CurrentCicleNum = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.iRunMode = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.TotalSectionNum = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    mLHRHDataModel.TotalCicleNum = (short)((data[iIndex] << 8) + data[iIndex + 1]);
                    iIndex = iIndex + 2;
                    strSQL = String.Format("UPDATE [5377-realdatatable] SET TempVal='{0}', TimerVal='{1}', AidTemp='{2}',TempSettingVal='{3}',TimerSettingVal='{4}', CurrentSection='{5}', CurrentCircle='{6}',TotalSections='{7}',TotalCircles='{8}',UpdateTime='{9}',RunMode='{10}' WHERE  ProductID='{11}'", mLHRHDataModel.TempVal, mLHRHDataModel.TimerVal, mLHRHDataModel.AidTemp, mLHRHDataModel.TempSettingVal, mLHRHDataModel.TimerSettingVal,  mLHRHDataModel.CurrentSectionNum, mLHRHDataModel.CurrentCicleNum, mLHRHDataModel.TotalSectionNum, mLHRHDataModel.TotalCicleNum, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), mLHRHDataModel.iRunMode, EscapeSql(ProductID));
                    // From here on GetUpdateConfigSQL returns a statement. Nothing in this class
                    // sets the flag back to false.
                    bWriteConfigEnable = true;
                    mLHRHDataModel.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    return mLHRHDataModel;
                }
            }

            return strSQL;
        }

        /// <summary>
        /// Writes address 0x000E with function 5. flag 0 sends value 0x0000 and any other flag
        /// sends 0xFF00, so station 1 with flag 1 starts 01 05 00 0E FF 00.
        /// </summary>
        public int GetRunStateProtocol(byte iStationID, short flag, byte[] pOutData)
        {
            int iLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 5;
            pOutData[2] = 0;
            pOutData[3] = 14;
            if (flag == 0)
            {
                pOutData[4] = 0;
                pOutData[5] = 0;
            }
            else
            {
                pOutData[4] = 0xff;
                pOutData[5] = 0;
            }
            byte[] tempbytes = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = tempbytes[0];
            pOutData[7] = tempbytes[1];
            iLen = 8;
            // Logs all eight frame bytes as hex at debug level, CRC included.
            CGlobalVar.log.Debug("低温控制器运行状态控制字符串:" + CGlobalVar.byteToHexStr(pOutData, 8));
            return iLen;
        }

        /// <summary>
        /// Only Addr0, Addr1 and flag reach the frame. The function byte is always 5 whatever
        /// funCode holds, and StateNum is not written.
        /// </summary>
        public int GetStateCtrlProtocol(byte iStationID, byte funCode, byte Addr0, byte Addr1, byte StateNum, byte flag, byte[] pOutData)
        {
            int iLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 5;
            pOutData[2] = Addr0;
            pOutData[3] = Addr1;
            if (flag == 0)
            {
                pOutData[4] = 0;
                pOutData[5] = 0;
            }
            else
            {
                pOutData[4] = 0xff;
                pOutData[5] = 0;
            }
            byte[] tempbytes = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = tempbytes[0];
            pOutData[7] = tempbytes[1];
            iLen = 8;
            CGlobalVar.log.Debug("低温控制器状态字符串:" + CGlobalVar.byteToHexStr(pOutData, 8));
            return iLen;
        }

        /// <summary>
        /// Returns an empty string until a real-data reply has been accepted. After that it writes
        /// the units, limits and MultipleBit cached from the latest reply.
        /// </summary>
        public string GetUpdateConfigSQL(string ProductID)
        {
            string strSQL = "";
            if (bWriteConfigEnable)
                strSQL = String.Format("UPDATE [5377-devconfigtable] SET TempUnit='{0}', TimeUnit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MultipleBit='{4}' WHERE  ProductID='{5}'", mLHRHDataModel.TempUnit, mLHRHDataModel.TimeUnit, mLHRHDataModel.MaxTempVal, mLHRHDataModel.MinTempVal, mLHRHDataModel.MultipleBit, EscapeSql(ProductID));
            return strSQL;
        }

        /// <summary>
        /// Reads 15 bits from address 0 with function 1. The reply packs them into two data bytes,
        /// which gives the 7-byte frame that GetWarningSQLFromData expects.
        /// </summary>
        public int GetWarningMessage(byte iStationID, byte[] pOutData)
        {
            int iLen = 0;

            pOutData[0] = iStationID;
            pOutData[1] = 1;
            pOutData[2] = 0;
            pOutData[3] = 0;
            pOutData[4] = 0;
            pOutData[5] = 15;
            byte[] tempbytes = CGlobalVar.CRC_16(pOutData, 6);
            pOutData[6] = tempbytes[0];
            pOutData[7] = tempbytes[1];
            iLen = 8;
            return iLen;
        }

        /// <summary>
        /// Returns an empty string unless the reply is 7 bytes long, comes from the station
        /// recorded by GetMeasureMessage and carries function 1.
        /// </summary>
        public string GetWarningSQLFromData(byte[] data, int iLen, string ProductID)
        {
            string strSQL = "";
            if (iLen != 7)
                return strSQL;
            if(mStationID!=data[0])
                return strSQL;
            if(data[1]!=1)
                return strSQL;

            // data[2] is the byte count and is skipped. Bits 0 to 7 of data[3] map, lowest first,
            // to the eight flags below, each stored as "1" or "0". For example, 0x05 sets
            // TempError and LowTemp and clears the other six.
            byte flgData = data[3];
            int bTempError = (flgData & 1) == 1 ? 1 : 0;
            int bHighTemp = (flgData & 2) == 2 ? 1 : 0;
            int bLowTemp = (flgData & 4) == 4 ? 1 : 0;
            int bAidTempError = (flgData & 8) == 8 ? 1 : 0;
            int bLowWater = (flgData & 16) == 16 ? 1 : 0;
            int bHeighWater = (flgData & 32) == 32 ? 1 : 0;
            int bLowPress=(flgData&64)==64?1:0;
            int bHeighPress = (flgData & 128) == 128 ? 1 : 0;

            mLHRHDataModel.bTempError = bTempError.ToString();
            mLHRHDataModel.bHighTemp = bHighTemp.ToString();
            mLHRHDataModel.bLowTemp = bLowTemp.ToString();
            mLHRHDataModel.bAidTempError = bAidTempError.ToString();
            mLHRHDataModel.bLowWater = bLowWater.ToString();
            mLHRHDataModel.bHeighWater = bHeighWater.ToString();
            mLHRHDataModel.bLowPress = bLowPress.ToString();
            mLHRHDataModel.bHeighPress = bHeighPress.ToString();

            // Bits 0 to 6 of data[4] supply the next seven flags, lowest bit first, and bit 7 is
            // not read.
            flgData = data[4];
            int bSignalOne = (flgData & 1) == 1 ? 1 : 0;
            int bSignalTwo = (flgData & 2) == 2 ? 1 : 0;
            int bCircleOpen = (flgData & 4) == 4 ? 1 : 0;
            int bMixingOpen = (flgData & 8) == 8 ? 1 : 0;
            int bHeatingOpen = (flgData & 16) == 16 ? 1 : 0;
            int bCoolingOpen = (flgData & 32) == 32 ? 1 : 0;
            int bRunState = (flgData & 64) == 64 ? 1 : 0;
            mLHRHDataModel.bSignalOne = bSignalOne.ToString();
            mLHRHDataModel.bSignalTwo = bSignalTwo.ToString();
            mLHRHDataModel.bCircleOpen = bCircleOpen.ToString();
            mLHRHDataModel.bMixingOpen = bMixingOpen.ToString();
            mLHRHDataModel.bHeatingOpen = bHeatingOpen.ToString();
            mLHRHDataModel.bCoolingOpen = bCoolingOpen.ToString();
            mLHRHDataModel.RunState = bRunState.ToString();
            // The AidTemp column in this statement is filled with the bAidTempError flag.
            // UpdateTime is the local clock when the reply is parsed.
            strSQL = String.Format("UPDATE `5377-devstatetable` Set TempError='{0}', HighTemp='{1}', LowTemp='{2}',AidTemp='{3}',LowWater='{4}',HeighWater='{5}',LowPress='{6}',HeighPress='{7}',SignalOne='{8}',SignalTwo='{9}', CircleOpen='{10}', MixingOpen='{11}', HeatingOpen='{12}',CoolingOpen='{13}',Running='{14}',UpdateTime='{15}' where ProductID='{16}'", mLHRHDataModel.bTempError, mLHRHDataModel.bHighTemp, mLHRHDataModel.bLowTemp, mLHRHDataModel.bAidTempError, mLHRHDataModel.bLowWater, mLHRHDataModel.bHeighWater,mLHRHDataModel.bLowPress,mLHRHDataModel.bHeighPress, mLHRHDataModel.bSignalOne, mLHRHDataModel.bSignalTwo, mLHRHDataModel.bCircleOpen, mLHRHDataModel.bMixingOpen, mLHRHDataModel.bHeatingOpen, mLHRHDataModel.bCoolingOpen,mLHRHDataModel.RunState,DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(ProductID));

            return strSQL;
        }

        /// <summary>
        /// One cache shared by all parsers and SQL builders of this instance. Each accepted reply
        /// overwrites only the fields it carries.
        /// </summary>
        private LHRHDataModel mLHRHDataModel = new LHRHDataModel();
        /// <summary>
        /// Set by the first accepted real-data reply, and it gates GetUpdateConfigSQL.
        /// </summary>
        bool bWriteConfigEnable = false;
        /// <summary>
        /// The station expected in byte 0 of every reply. It is 0 until GetMeasureMessage runs.
        /// </summary>
        byte mStationID = 0;

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, turning a'b
        /// into a''b. Null comes back as null, which String.Format renders as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The UserID parameter is not read, and the request always carries CommonInterface.UserID.
        /// The three cloud request builders differ only in msgtype.
        /// </summary>
        public string GetCloudDevConfig(string ProductID, string UserID)
        {
            string retStr = "";
            FetchDataBean fdb = new FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "5377C";
            fdb.usrid = CommonInterface.UserID;
            retStr = JsonConvert.SerializeObject(fdb);
            return retStr;
        }

        public string GetCloudDevRealData(string ProductID, string UserID)
        {
            string retStr = "";
            FetchDataBean fdb = new FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "5377R";
            fdb.usrid = CommonInterface.UserID;
            retStr = JsonConvert.SerializeObject(fdb);
            return retStr;
        }
        public string GetCloudDevStateData(string ProductID, string UserID)
        {
            string retStr = "";
            FetchDataBean fdb = new FetchDataBean();
            fdb.devid = ProductID;
            fdb.msgtype = "5377S";
            fdb.usrid = CommonInterface.UserID;
            retStr = JsonConvert.SerializeObject(fdb);
            return retStr;
        }
        /// <summary>
        /// Expects an object with status and a data array. Only status "0" with a non-empty array
        /// produces SQL, and only the first record is used. Its C1..C7 go in order to TempUnit,
        /// TimeUnit, MaxTempVal, MinTempVal, MultipleBit, Sections and ReadFinished.
        /// </summary>
        public string WriteConfigData(string result, string productID)
        {
            string strSQL = "";
            try
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    // A missing status or C key makes ToString throw on null, and a top-level
                    // array fails the JObject cast. The empty catch turns both cases, and
                    // malformed JSON, into an empty string.
                    string retstatus = jo["status"].ToString();
                    if (retstatus.Equals("0"))
                    {
                        int series = jo["data"].Count();
                        if (series > 0)
                        {
                            
                            strSQL = String.Format("UPDATE [5377-devconfigtable] SET TempUnit='{0}', TimeUnit='{1}', MaxTempVal='{2}',MinTempVal='{3}',MultipleBit='{4}',Sections='{5}',ReadFinished='{6}' WHERE  ProductID='{7}'",
                                EscapeSql(jo["data"][0]["C1"].ToString()), 
                                EscapeSql(jo["data"][0]["C2"].ToString()), 
                                EscapeSql(jo["data"][0]["C3"].ToString()), 
                                EscapeSql(jo["data"][0]["C4"].ToString()), 
                                EscapeSql(jo["data"][0]["C5"].ToString()), 
                                EscapeSql(jo["data"][0]["C6"].ToString()),
                                EscapeSql(jo["data"][0]["C7"].ToString()),
                                EscapeSql(productID));
                        }
                    }
                }

            }
            catch { }
              
            return strSQL;
        }
        /// <summary>
        /// C1..C11 of the first record map in order to TempVal through RunMode and then UpdateTime,
        /// so the timestamp comes from the cloud data rather than the local clock. Status,
        /// empty-array and exception handling match WriteConfigData.
        /// </summary>
        public string WriteRealData(string result, string productID)
        {
            string strSQL = "";
            try
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    string retstatus = jo["status"].ToString();
                    if (retstatus.Equals("0"))
                    {
                        int series = jo["data"].Count();
                        if (series > 0)
                        {

                            strSQL = String.Format("UPDATE [5377-realdatatable] SET TempVal='{0}', TimerVal='{1}', AidTemp='{2}',TempSettingVal='{3}',TimerSettingVal='{4}', CurrentSection='{5}', CurrentCircle='{6}',TotalSections='{7}',TotalCircles='{8}',RunMode='{9}',UpdateTime='{10}' WHERE  ProductID='{11}'",

                                EscapeSql(jo["data"][0]["C1"].ToString()),
                                EscapeSql(jo["data"][0]["C2"].ToString()),
                                EscapeSql(jo["data"][0]["C3"].ToString()),
                                EscapeSql(jo["data"][0]["C4"].ToString()),
                                EscapeSql(jo["data"][0]["C5"].ToString()),
                                EscapeSql(jo["data"][0]["C6"].ToString()),
                                EscapeSql(jo["data"][0]["C7"].ToString()),
                                EscapeSql(jo["data"][0]["C8"].ToString()),
                                EscapeSql(jo["data"][0]["C9"].ToString()),
                                EscapeSql(jo["data"][0]["C10"].ToString()),
                                EscapeSql(jo["data"][0]["C11"].ToString()),
                                EscapeSql(productID));
                        }
                    }
                }

            }
            catch { }
            return strSQL;
        }
        /// <summary>
        /// C1..C17 of the first record map in order to the state columns, with C16 going to
        /// DataStatus and C17 to UpdateTime. This statement sets DataStatus, which
        /// GetWarningSQLFromData does not. Errors give an empty string as in WriteConfigData.
        /// </summary>
        public string WriteStateData(string result, string productID)
        {
            string strSQL = "";
            try
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(result);
                if (jo != null)
                {
                    string retstatus = jo["status"].ToString();
                    if (retstatus.Equals("0"))
                    {
                        int series = jo["data"].Count();
                        if (series > 0)
                        {

                            strSQL = String.Format("UPDATE `5377-devstatetable` Set TempError='{0}', HighTemp='{1}', LowTemp='{2}',AidTemp='{3}',LowWater='{4}',HeighWater='{5}',LowPress='{6}',HeighPress='{7}',SignalOne='{8}',SignalTwo='{9}', CircleOpen='{10}', MixingOpen='{11}', HeatingOpen='{12}',CoolingOpen='{13}',Running='{14}',DataStatus='{15}',UpdateTime='{16}' where ProductID='{17}'",
                                EscapeSql(jo["data"][0]["C1"].ToString()),
                                EscapeSql(jo["data"][0]["C2"].ToString()),
                                EscapeSql(jo["data"][0]["C3"].ToString()),
                                EscapeSql(jo["data"][0]["C4"].ToString()),
                                EscapeSql(jo["data"][0]["C5"].ToString()),
                                EscapeSql(jo["data"][0]["C6"].ToString()),
                                EscapeSql(jo["data"][0]["C7"].ToString()),
                                EscapeSql(jo["data"][0]["C8"].ToString()),
                                EscapeSql(jo["data"][0]["C9"].ToString()),
                                EscapeSql(jo["data"][0]["C10"].ToString()),
                                EscapeSql(jo["data"][0]["C11"].ToString()),
                                EscapeSql(jo["data"][0]["C12"].ToString()),
                                EscapeSql(jo["data"][0]["C13"].ToString()),
                                EscapeSql(jo["data"][0]["C14"].ToString()),
                                EscapeSql(jo["data"][0]["C15"].ToString()),
                                EscapeSql(jo["data"][0]["C16"].ToString()),
                                EscapeSql(jo["data"][0]["C17"].ToString()),
                                EscapeSql(productID));
                        }
                    }
                }

            }
            catch { }
            return strSQL;
        }

        /// <summary>
        /// Always returns an empty string, and data, iLen and ProductID are not read.
        /// </summary>
        public object GetLogDataFromFile(byte[] data, int iLen, string ProductID)
        {
            return "";
        }
    }
}
