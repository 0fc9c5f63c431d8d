/*
 * A WPF view for one temperature-controller station that decodes its binary packets into rows of a
 * bound grid and forwards time/temperature points to a chart callback. UpdateSHRHMesureVal fills
 * the shared mSHRHDataModel with measurements, and UpdateSHRHStateVar then sets its status flags
 * and adds a row on the grid's dispatcher. Rows can also come from a database query or from
 * AddData. GetWarningContent walks the rows and reports flag changes. ExportData captures the
 * grid's column headers and writes every row to an .xls or .pdf file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.IO;
using ValsaZa;
using ValsaZa.Model;
using MileVan;

using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System.Collections.ObjectModel;

using iTextSharp.text;
using iTextSharp.text.pdf;



namespace ElsaRa.ProductView
{
    /// <summary>
    /// SHRHDataView.xaml 的交互逻辑
    /// </summary>
    public partial class SHRHDataView : UserControl
    {
        /// <summary>
        /// Bound as the grid's ItemsSource, so the methods below change it through
        /// dataGrid.Dispatcher.Invoke; GetDataSourceFromQuery changes it directly and must run on
        /// the UI thread.
        /// </summary>
        public ObservableCollection<SHRHDataModel> lstSHRHData = new ObservableCollection<SHRHDataModel>();
        /// <summary>
        /// Working record shared between the two packet decoders: each packet overwrites its
        /// fields, and a row is added only when the state packet arrives.
        /// </summary>
        SHRHDataModel mSHRHDataModel = new SHRHDataModel();
        /// <summary>
        /// Printed as two digits in GetWarningContent, e.g. 5 becomes "05".
        /// </summary>
        public byte iStationID = 0;

        private List<MileVan.DataModel> mDataSource = new List<DataModel>();

        /// <summary>
        /// Chart callback; every caller checks it for null and passes each point with a second
        /// argument of 0.
        /// </summary>
        public MileVan.HDataReceiveDelegate dgtDataSource = null;

        private String mBeginTime = "";
        private String mEndTime = "";

        String tempUnit = "℃";
        String timeUnit = "分钟";
        /// <summary>
        /// Filled from the grid's column headers by ExportData and read by both exporters, so
        /// calling SafeDataToExcel directly skips that refresh.
        /// </summary>
        private List<String> mColumnHeaderText = new List<String>();
        /// <summary>
        /// Static, so the font file in the application's base directory is loaded once per process;
        /// IDENTITY_H with embedding lets PDF cells render the Chinese labels and units.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"/simfang.ttf", BaseFont.IDENTITY_H, true);
        private Font mFont = new iTextSharp.text.Font(BF_Light, 9);

        /// <summary>
        /// Export labels; ExportData switches them to English, and they are not switched back for
        /// this instance.
        /// </summary>
        String startTime = "起始时间";
        String endTime = "终止时间";
        String rowID = "序号";
        String sthDevName = "设备名称";
        String sthOperator = "操作人";
        public SHRHDataView()
        {
            InitializeComponent();

            dataGrid.ItemsSource = lstSHRHData;
        }

        /// <summary>
        /// Each queried record must hold at least nine positional columns: time, temperature, timer
        /// length, temperature setting, time setting, current section, current cycle, total section
        /// and total cycle. The grid is rebuilt from scratch, and the returned list holds one chart
        /// point per record with Date parsed from column 0 and Value1 from column 1, so an
        /// unparseable time or number throws partway through.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, string strSQL, string strDataType)
        {
            lstSHRHData.Clear();
            List<DataModel> lstAllDataModels = new List<MileVan.DataModel>();
            List<DAQUnit> mAllDAQUnit = new List<DAQUnit>();

            mAllDAQUnit = mUserDB.QueryRecord(strSQL);
            for (int i = 0; i < mAllDAQUnit.Count; i++)
            {
                SHRHDataModel _mSHDataModel = new SHRHDataModel();
                _mSHDataModel.UpdateTime = mAllDAQUnit[i].lstColumnIndex[0];
                _mSHDataModel.TempVal = mAllDAQUnit[i].lstColumnIndex[1];
                _mSHDataModel.TimerLen = mAllDAQUnit[i].lstColumnIndex[2];
                _mSHDataModel.TempSettingVal = mAllDAQUnit[i].lstColumnIndex[3];
                _mSHDataModel.TimeSettingVal = mAllDAQUnit[i].lstColumnIndex[4];
                _mSHDataModel.CurrentSectionNum = mAllDAQUnit[i].lstColumnIndex[5];
                _mSHDataModel.CurrentCicleNum = mAllDAQUnit[i].lstColumnIndex[6];
                _mSHDataModel.TotalSectionNum = mAllDAQUnit[i].lstColumnIndex[7];
                _mSHDataModel.TotalCicleNum = mAllDAQUnit[i].lstColumnIndex[8];

                DataModel mDataModel = new DataModel();
                mDataModel.Date = DateTime.Parse(mAllDAQUnit[i].lstColumnIndex[0]);
                mDataModel.Value1 = Convert.ToDouble(mAllDAQUnit[i].lstColumnIndex[1]);
                lstAllDataModels.Add(mDataModel);
                lstSHRHData.Add(_mSHDataModel);


            }

            return lstAllDataModels;
        }

        public void GetDataSourceFromQuery(String strProductID, String strBeginTime, String strEndTime, String strDataType)
        {
            return;
        }


        void HDataQueryThread(object _object)
        {

        }

        /// <summary>
        /// Reads thirteen big-endian 16-bit words starting at byte 11, so data must hold at least
        /// 37 bytes; iLen is not checked. Each word is cast to short, so bytes 0xFF 0x38 give
        /// 65336, which becomes -200.
        /// </summary>
        public void UpdateSHRHMesureVal(byte[] data, int iLen, DateTime dt)
        {

            int iIndex = 11;
            short iVal = 0;



            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            iIndex += 2;
            // A unit word of 0 selects the first unit, and any other value selects the second.
            if (iVal == 0)
                mSHRHDataModel.TempUnit = "℃";
            else
                mSHRHDataModel.TempUnit = "℉";

            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            if (iVal == 0)
                mSHRHDataModel.TimeUnit = "分钟";
            else
                mSHRHDataModel.TimeUnit = "小时";

            iIndex += 2;

            short iMultiplier = 1;

            // Scale code: 0 divides by 1, 1 by 10, and any other value by 100.
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            if (iVal == 0)
                iMultiplier = 1;
            else if (iVal == 1)
                iMultiplier = 10;
            else
                iMultiplier = 100;
            iIndex += 2;

            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            // Limits use integer division and drop the fraction, e.g. 305 with multiplier 10
            // becomes 30, while the temperatures below keep it (30.5).
            mSHRHDataModel.TempMaxVal = (short)(iVal / iMultiplier);
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TempMinVal = (short)(iVal / iMultiplier);

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TempVal = (iVal * 1.0 / iMultiplier).ToString();

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TempSettingVal = (iVal * 1.0 / iMultiplier).ToString();

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            // Timer and counter words are stored unscaled.
            mSHRHDataModel.TimerLen = iVal.ToString();

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TimeSettingVal = iVal.ToString();

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.CurrentSectionNum = iVal.ToString();
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.CurrentCicleNum = iVal.ToString();

            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TotalSectionNum = iVal.ToString();
            iIndex += 2;
            iVal = (short)((data[iIndex] << 8) + data[iIndex + 1]);
            mSHRHDataModel.TotalCicleNum = iVal.ToString();

            iIndex += 2;
            // Stamps the record with the caller's time; the string form is what the grid, chart
            // and exports parse and display.
            mSHRHDataModel.dtTime = dt;
            mSHRHDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");


        }
        /// <summary>
        /// Expects the measurement packet to have been decoded first, because the row it adds
        /// carries whatever mSHRHDataModel holds. Byte 3 holds eight status flags, bit 0 to bit 7,
        /// and bit 0 of byte 4 is the run state; packets shorter than 5 bytes are ignored and add
        /// no row.
        /// </summary>
        public void UpdateSHRHStateVar(byte[] data, int iLen)
        {
            if (iLen < 5)
                return;

            int iBits1, iBits2, iBits3, iBits4, iBits5, iBits6, iBits7, iBits8;
            byte bTemp = data[3];


            if ((bTemp & 0x01) == 0x01)
                iBits1 = 0x01;
            else
                iBits1 = 0x00;


            if ((bTemp & 0x02) == 0x02)
                iBits2 = 0x01;
            else
                iBits2 = 0x00;



            if ((bTemp & 0x04) == 0x04)
                iBits3 = 0x01;
            else
                iBits3 = 0x00;



            if ((bTemp & 0x08) == 0x08)
                iBits4 = 0x01;
            else
                iBits4 = 0x00;



            if ((bTemp & 0x10) == 0x10)
                iBits5 = 0x01;
            else
                iBits5 = 0x00;



            if ((bTemp & 0x20) == 0x20)
                iBits6 = 0x01;
            else
                iBits6 = 0x00;



            if ((bTemp & 0x40) == 0x40)
                iBits7 = 0x01;
            else
                iBits7 = 0x00;

            if ((bTemp & 0x80) == 0x80)
                iBits8 = 0x01;
            else
                iBits8 = 0x00;


            // Each iBits value is 0 or 1, so these turn into false or true. For example, byte 3 =
            // 0x22 sets only the high-temperature alarm and the fan.
            mSHRHDataModel.bTempError = Convert.ToBoolean((Convert.ToInt16(iBits1)));
            mSHRHDataModel.bHighTempAlarm = Convert.ToBoolean((Convert.ToInt16(iBits2)));
            mSHRHDataModel.bLowTempAlarm = Convert.ToBoolean((Convert.ToInt16(iBits3)));
            mSHRHDataModel.bDefrostOpen = Convert.ToBoolean((Convert.ToInt16(iBits4)));
            mSHRHDataModel.bSolenoidOpen = Convert.ToBoolean((Convert.ToInt16(iBits5)));
            mSHRHDataModel.bFanOpen = Convert.ToBoolean((Convert.ToInt16(iBits6)));
            mSHRHDataModel.bLightingOpen = Convert.ToBoolean((Convert.ToInt16(iBits7)));
            mSHRHDataModel.bSterilizeOpen = Convert.ToBoolean((Convert.ToInt16(iBits8)));

            bTemp = data[4];

            if ((bTemp & 0x01) == 0x01)
                iBits1 = 0x01;
            else
                iBits1 = 0x00;

            mSHRHDataModel.RunState = Convert.ToBoolean((Convert.ToInt16(iBits1)));






            // The row is added on the grid's dispatcher thread because the collection is bound to
            // the grid.
            dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                // The list gets the result of DeepCopyByReflect, not mSHRHDataModel itself, which
                // every later packet overwrites.
                SHRHDataModel _mShrhDataModel = DeepCopyHelper.DeepCopyByReflect(mSHRHDataModel);

                lstSHRHData.Add(_mShrhDataModel);
            }));
        }

        /// <summary>
        /// Begins with a fixed type-code line and the station line, then adds one line per row
        /// whose flags differ from the previous row, listing each flag that changed. The first row
        /// is compared with a newly constructed SHRHDataModel. For example, fan values false, true,
        /// true give one fan-on message, at the second row.
        /// </summary>
        public List<String> GetWarningContent()
        {
            List<String> lstWarningInfor = new List<string>();

            int iCount = lstSHRHData.Count;
            String strInfor = "";

            lstWarningInfor.Add("类型编码: " + "0x0111");
            lstWarningInfor.Add("站号地址:" + iStationID.ToString("00"));
            SHRHDataModel shrhDataModel = new SHRHDataModel();
            for (int i = 0; i < iCount; i++)
            {
                String strMesg = "";

                if (lstSHRHData[i].bTempError != shrhDataModel.bTempError)
                {
                    if (lstSHRHData[i].bTempError)
                        strMesg += "温度异常 ";
                    else
                        strMesg += "温度异常解除 ";
                }

                if (lstSHRHData[i].bHighTempAlarm != shrhDataModel.bHighTempAlarm)
                {
                    if (lstSHRHData[i].bHighTempAlarm)
                        strMesg += "超温报警 ";
                    else
                        strMesg += "超温报警解除 ";
                }

                if (lstSHRHData[i].bLowTempAlarm != shrhDataModel.bLowTempAlarm)
                {
                    if (lstSHRHData[i].bLowTempAlarm)
                        strMesg += "欠温报警 ";
                    else
                        strMesg += "欠温报警解除 ";
                }

                if (lstSHRHData[i].bDefrostOpen != shrhDataModel.bDefrostOpen)
                {
                    if (lstSHRHData[i].bDefrostOpen)
                        strMesg += "化霜开启 ";
                    else
                        strMesg += "化霜关闭 ";
                }

                if (lstSHRHData[i].bSolenoidOpen != shrhDataModel.bSolenoidOpen)
                {
                    if (lstSHRHData[i].bSolenoidOpen)
                        strMesg += "电磁阀开启 ";
                    else
                        strMesg += "电磁阀关闭 ";
                }

                if (lstSHRHData[i].bFanOpen != shrhDataModel.bFanOpen)
                {
                    if (lstSHRHData[i].bFanOpen)
                        strMesg += "风机开启 ";
                    else
                        strMesg += "风机关闭 ";
                }

                if (lstSHRHData[i].bLightingOpen != shrhDataModel.bLightingOpen)
                {
                    if (lstSHRHData[i].bLightingOpen)
                        strMesg += "照明开启 ";
                    else
                        strMesg += "照明关闭 ";
                }

                if (lstSHRHData[i].bSterilizeOpen != shrhDataModel.bSterilizeOpen)
                {
                    if (lstSHRHData[i].bSterilizeOpen)
                        strMesg += "灭菌开启 ";
                    else
                        strMesg += "灭菌关闭 ";
                }
                if (lstSHRHData[i].RunState != shrhDataModel.RunState)
                {
                    if (lstSHRHData[i].RunState)
                        strMesg += "运行开启 ";
                    else
                        strMesg += "停止运行 ";
                }

                // Rows with no change add nothing to the result.
                if (strMesg.Length > 0)
                    lstWarningInfor.Add("时间:" + lstSHRHData[i].dtTime.ToString("yyyy-MM-dd HH:mm:ss") + " 状态:" + strMesg);


                // Each row becomes the reference for the next one.
                shrhDataModel = lstSHRHData[i];

            }


            return lstWarningInfor;
        }
        /// <summary>
        /// Replays every grid row to the chart callback as a time/temperature point in grid order;
        /// a row whose time or temperature string does not parse throws and stops the replay.
        /// </summary>
        public void SwitchDataDisplay(String dataName)
        {
            int iCount = lstSHRHData.Count;
            for (int i = 0; i < iCount; i++)
            {
                DataModel dataModel = new DataModel();

                dataModel.Date = DateTime.Parse(lstSHRHData[i].UpdateTime);
                dataModel.Value1 = Convert.ToDouble(lstSHRHData[i].TempVal);
                if (dgtDataSource != null)
                    dgtDataSource(dataModel, 0);
            }
        }

        /// <summary>
        /// With bCenter false the cell keeps the PdfPCell default alignment.
        /// </summary>
        PdfPCell GetCell(string content,bool bCenter=true)
        {
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont ));
            if (bCenter)
            {
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
            }
            return cell;
        }

        /// <summary>
        /// Reached only through ExportData, which rejects an empty list, so rows 0 and Count-1
        /// exist. Each data row is added as its own eight-column table whose relative widths match
        /// the header table, so the columns line up. The columns are index, time, temperature,
        /// temperature setting, timer length, time setting, current cycle and current section.
        /// </summary>
        void SafeDataToPdf(String filepath, String devName)
        {
            FileStream stream = null;
            try
            {
                // The page is 895 x 1242 points, with 1-point side margins and 30-point top and
                // bottom margins.
                iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(895f, 1242f);
                Document doc = new Document(pageSize, 1f, 1f, 30f, 30f);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();// 打开文档

                PdfPTable mTitleTableCaption = new PdfPTable(1);
                mTitleTableCaption.AddCell(GetCell(devName));
                doc.Add(mTitleTableCaption);

                PdfPTable mBeginAndEndTable = new PdfPTable(4);
                float[] beginAndEndTablewidths = new float[] { 20, 40, 20, 40 };
                mBeginAndEndTable.SetWidths(beginAndEndTablewidths);
                mBeginAndEndTable.AddCell(GetCell(startTime));
                mBeginAndEndTable.AddCell(GetCell(lstSHRHData[0].UpdateTime));
                mBeginAndEndTable.AddCell(GetCell(endTime));
                mBeginAndEndTable.AddCell(GetCell(lstSHRHData[lstSHRHData.Count-1].UpdateTime));
                doc.Add(mBeginAndEndTable);

                PdfPTable mHeaderTextTable = new PdfPTable(8);
                float[] tableHeaderTextWidths = new float[] {10, 40, 20, 20, 20, 20, 20,20 };
                mHeaderTextTable.SetWidths(tableHeaderTextWidths);
                mHeaderTextTable.AddCell(GetCell(rowID));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    mHeaderTextTable.AddCell(GetCell(mColumnHeaderText[i]));
                doc.Add(mHeaderTextTable);


                for (int i = 0; i < lstSHRHData.Count; i++)
                {
                    PdfPTable mHeaderTable = new PdfPTable(8);
                    float[] tableHeaderWidths = new float[] { 10, 40, 20, 20, 20, 20, 20, 20 };
                    mHeaderTable.SetWidths(tableHeaderWidths);

                    mHeaderTable.AddCell(GetCell((i + 1).ToString()));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].UpdateTime));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].TempVal));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].TempSettingVal));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].TimerLen));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].TimeSettingVal));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].CurrentCicleNum));
                    mHeaderTable.AddCell(GetCell(lstSHRHData[i].CurrentSectionNum));
                    doc.Add(mHeaderTable);
                }

                doc.Close();
            }
            catch
            { throw; }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// Does nothing when there are no rows. The format is chosen by the path's ending, so a
        /// path ending in, for example, "Xls" or "xlsx" matches neither check and nothing is
        /// written.
        /// </summary>
        public void ExportData(String filepath,String devName)
        {

            int iCount = lstSHRHData.Count;
            if (!(iCount > 0))
                return;
            mColumnHeaderText.Clear();
            // Compares the configured language with the value meaning English.
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";

            }
            // Headers are captured in grid column order, which the exporters assume matches their
            // fixed data columns.
            for (int i = 0; i < dataGrid.Columns.Count; i++)
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());
            //除去路径末尾的空格

            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);


            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);


        }


        /// <summary>
        /// Writes a legacy .xls workbook and splits the rows over sheets of at most 60000 data rows
        /// each. Every sheet repeats the title, the start and end times and the header row, and the
        /// start and end times are those of the whole data set, not of that sheet.
        /// </summary>
        public void SafeDataToExcel(String filepath, String devName)
        {


            int iCount = lstSHRHData.Count;

            if (!(iCount > 0))
                return;

            HSSFWorkbook workbook = new HSSFWorkbook();


            //添加一个摘要
            NPOI.HPSF.DocumentSummaryInformation dsi = NPOI.HPSF.PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Instruments Co., Ltd.";
            workbook.DocumentSummaryInformation = dsi;

            //添加SummaryInfomation这里可以设置主题的，作者之类的
            NPOI.HPSF.SummaryInformation si = NPOI.HPSF.PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;


            ICellStyle cellStyle = workbook.CreateCellStyle();
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;


            // Number of sheets, rounded up: 60000 rows give 1, 60001 give 2, and 130000 give 3,
            // filled with 60000, 60000 and 10000 rows.
            int k = (iCount - 1) / 60000 + 1;
            for (int index = 0; index < k; index++)
            {
                ISheet sheet = workbook.CreateSheet(devName + string.Format("第{0}页", index + 1));


                //合并单元格


                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, 7));

                int iRowIndex = 0;
                IRow row = sheet.CreateRow(iRowIndex);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = cellStyle;


                iRowIndex++;

                row = sheet.CreateRow(iRowIndex);
                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = cellStyle;

                // The start time spans B to C, and the end label and end time sit at E and F to G.
                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(iRowIndex, iRowIndex, 1, 2));
                row.CreateCell(1).SetCellValue(lstSHRHData[0].UpdateTime);
                row.GetCell(1).CellStyle = cellStyle;

                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = cellStyle;

                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(iRowIndex, iRowIndex, 5, 6));
                row.CreateCell(5).SetCellValue(lstSHRHData[iCount - 1].UpdateTime);
                row.GetCell(5).CellStyle = cellStyle;


                // Leaves row 2 blank, so headers are in row 3 and data starts at row 4.
                iRowIndex = iRowIndex + 2;


                row = sheet.CreateRow(iRowIndex);
                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = cellStyle;
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row.GetCell(i + 1).CellStyle = cellStyle;
                }

                // Rows left for this sheet, capped at 60000; for 130000 rows the third sheet gets
                // 130000 - 120000 = 10000.
                int iDisplayCount = lstSHRHData.Count - index * 60000;
                if (iDisplayCount > 60000)
                    iDisplayCount = 60000;
                iRowIndex++;
                for (int j = 0; j < iDisplayCount; j++)
                {
                    row = sheet.CreateRow(iRowIndex);

                    // The row number continues across sheets, e.g. the first row of the second
                    // sheet is 60001; all values are written as text.
                    row.CreateCell(0).SetCellValue((j + 1 + index * 60000).ToString());
                    row.GetCell(0).CellStyle = cellStyle;

                    row.CreateCell(1).SetCellValue(lstSHRHData[j + index * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = cellStyle;

                    row.CreateCell(2).SetCellValue(lstSHRHData[j + index * 60000].TempVal);
                    row.GetCell(2).CellStyle = cellStyle;

                    row.CreateCell(3).SetCellValue(lstSHRHData[j + index * 60000].TempSettingVal);
                    row.GetCell(3).CellStyle = cellStyle;

                    row.CreateCell(4).SetCellValue(lstSHRHData[j + index * 60000].TimerLen);
                    row.GetCell(4).CellStyle = cellStyle;

                    row.CreateCell(5).SetCellValue(lstSHRHData[j + index * 60000].TimeSettingVal);
                    row.GetCell(5).CellStyle = cellStyle;

                    row.CreateCell(6).SetCellValue(lstSHRHData[j + index * 60000].CurrentCicleNum);
                    row.GetCell(6).CellStyle = cellStyle;

                    row.CreateCell(7).SetCellValue(lstSHRHData[j + index * 60000].CurrentSectionNum);
                    row.GetCell(7).CellStyle = cellStyle;

                    iRowIndex++;
                }
            }
         



            // File.Create replaces any existing file at the path.
            using (FileStream fs = File.Create(filepath))//创建xls文件，已有则覆盖
            {
                workbook.Write(fs);   //向打开的这个xls文件中写入表并保存。
            }

            workbook = null;
        }
        /// <summary>
        /// The argument must be an SHRHDataModel, or the cast throws. Its nine measurement fields
        /// are copied into a new instance, so the grid row does not share the caller's object;
        /// dtTime and the status flags are not copied.
        /// </summary>
        public void AddData(object _objectData)
        {

            SHRHDataModel mDataModel = new SHRHDataModel();
            SHRHDataModel _mSHDataModel = (SHRHDataModel)_objectData;
            mDataModel.UpdateTime = _mSHDataModel.UpdateTime;
            mDataModel.TempVal = _mSHDataModel.TempVal;
            mDataModel.TimerLen = _mSHDataModel.TimerLen;
            mDataModel.TempSettingVal = _mSHDataModel.TempSettingVal;
            mDataModel.TimeSettingVal = _mSHDataModel.TimeSettingVal;
            mDataModel.CurrentSectionNum = _mSHDataModel.CurrentSectionNum;
            mDataModel.CurrentCicleNum = _mSHDataModel.CurrentCicleNum;
            mDataModel.TotalSectionNum = _mSHDataModel.TotalSectionNum;
            mDataModel.TotalCicleNum = _mSHDataModel.TotalCicleNum;



            DataModel dataModel = new DataModel();

            // The chart gets the point synchronously, before the grid row is queued on the
            // dispatcher.
            dataModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            dataModel.Value1 = Convert.ToDouble(mDataModel.TempVal);
            if (dgtDataSource != null)
                dgtDataSource(dataModel, 0);

            dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                lstSHRHData.Add(mDataModel);
            }));
        }
    }
}
