/*
 * Shows one device's recorded measurements in a WPF grid, turns them into chart points and event
 * text, and exports them to Excel or PDF. Everything runs through lstPCDData, which the
 * constructor binds as the grid's ItemsSource. A database query refills it, while UpdateDataSource
 * and AddData append to it. GetWarningContent, SwitchDataDisplay and the exporters read it.
 * ExportData should run before SafeDataToExcel or SafeDataToPdf, because it refreshes the labels
 * and column titles they print. UpdatePCDMesureVal decodes a raw frame into the single private
 * model mPCDDataModel, not into the list.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using log4net;
using Microsoft.Win32;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ValsaZa.Model;
using MileVan;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ValsaZa.ProductView
{
    /// <summary>
    /// PCDHDataView.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class PCDHDataView : UserControl
    {
        /// <summary>
        /// Bound to dataGrid, so every change shows in the grid and must be made on the UI thread;
        /// AddData goes through the dispatcher for this reason.
        /// </summary>
        public ObservableCollection<PCDDataModel> lstPCDData = new ObservableCollection<PCDDataModel>();
        /// <summary>
        /// A single model that each UpdatePCDMesureVal call overwrites in place; nothing here adds
        /// it to lstPCDData.
        /// </summary>
        private PCDDataModel mPCDDataModel = new PCDDataModel();
        public byte iStationID = 0;//对应查询条件的站号
        private List<DataModel> mDataSource = new List<DataModel>();
        public HDataReceiveDelegate dgtDataSource = null;
        private string mBeginTime = "";//历史查询开始时间
        private string mEndTime = "";
        
        private string tempUnit = "℃";
        private string timeUnit = "分钟";

        //导出表头信息
        List<string> mColumnHeaderText = new List<string>();
        /// <summary>
        /// Label texts printed by the exporters. When the language is 英文, ExportData replaces all
        /// five with English text and never sets them back, so later exports by this instance stay
        /// English.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";
        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";
        public PCDHDataView()
        {
            InitializeComponent();
            // Binding once means later Clear and Add calls on lstPCDData update the grid without
            // reassigning ItemsSource.
            this.dataGrid.ItemsSource = lstPCDData;
        }
        /// <summary>
        /// 读取历史数据
        /// </summary>
        /// <param name="strProductID"></param>

        public void GetDataSourceFromQuery(string strProductID, string strBeginTime, string strEndTime, string strDataType)
        {
        }
        private void HDataQueryThread(object _object)
        {

        }


        /// <summary>
        /// Runs strSQL, replaces the grid rows with the result and returns one chart point per row.
        /// Each row must supply at least five columns: 0 is the time text, 1 TempVal, 2 TimerLen, 3
        /// TempSettingVal and 4 TimeSettingVal. The chart point takes its Date from column 0 and
        /// its Value1 from column 1.
        /// </summary>
        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, string strSQL, string strDataType)
        {
            // The list is cleared before the query, so a failing query leaves the grid empty.
            // Because the list is bound, this method must be called on the UI thread.
            lstPCDData.Clear();
            List<DataModel> lstData = new List<DataModel>();
            List<DAQUnit> lstUnit = new List<DAQUnit>();

            lstUnit = mUserDB.QueryRecord(strSQL);

            for (int p = 0; p < lstUnit.Count; p++)
            {
                //0 time 1 value1 2 value2 3 value3
                PCDDataModel mDataModel = new PCDDataModel();
                mDataModel.UpdateTime = lstUnit[p].lstColumnIndex[0];
                mDataModel.TempVal = lstUnit[p].lstColumnIndex[1];
                mDataModel.TimerLen = lstUnit[p].lstColumnIndex[2];
                mDataModel.TempSettingVal = lstUnit[p].lstColumnIndex[3];
                mDataModel.TimeSettingVal = lstUnit[p].lstColumnIndex[4];
                DataModel mDraw = new DataModel();
                mDraw.Date = DateTime.Parse(lstUnit[p].lstColumnIndex[0]);
                mDraw.Value1 = Convert.ToDouble(lstUnit[p].lstColumnIndex[1]);
                lstData.Add(mDraw);
                lstPCDData.Add(mDataModel);
            }
            return lstData;
        }

        /// <summary>
        /// 将数据追加到列表中
        /// </summary>
        /// <param name="lstmPCDData"></param>
        public void UpdateDataSource(ObservableCollection<PCDDataModel> lstmPCDData)
        {

            // Appends each item by reference without clearing first, so passing the same
            // collection twice shows every row twice.
            foreach (PCDDataModel mP in lstmPCDData)
            {
                lstPCDData.Add(mP);
            }
        }
        /// <summary>
        /// 获取打印内容
        /// </summary>
        public List<string> GetWarningContent()
        {
            // Builds the printable lines: two fixed header lines, then one line for each record
            // whose alarm or run flags differ from the record before it.
            List<string> lststrContent = new List<string>();
            int iLen = lstPCDData.Count;
            // Holds the previous record's change text; a line is emitted only when the current
            // text is non-empty and differs from it.
            string str = "";

            lststrContent.Add("类型编码: 0x0100");
            lststrContent.Add("站号地址:" + iStationID.ToString("00"));

            // Baseline for the first record is a newly built model, so the first record reports
            // any flag that differs from its initial values. After each record the baseline
            // becomes that record.
            PCDDataModel mModel = new PCDDataModel();
            for (int i = 0; i < iLen; i++)
            {
                string strTemp = "";
#region 报警信息
                if (lstPCDData[i].bTempError != mModel.bTempError)
                {
                    if (lstPCDData[i].bTempError)
                        strTemp += "温度异常 ";
                    else
                        strTemp += "温度异常解除 ";
                }
                if (lstPCDData[i].bHighTempAlarm != mModel.bHighTempAlarm)
                {
                    if (lstPCDData[i].bHighTempAlarm)
                        strTemp += "超温报警 ";
                    else
                        strTemp += "超温报警解除 ";
                }
                if (lstPCDData[i].bLowTempAlarm != mModel.bLowTempAlarm)
                {
                    if (lstPCDData[i].bLowTempAlarm)
                        strTemp += "欠温报警 ";
                    else
                        strTemp += "欠温报警解除 ";
                }
                if (lstPCDData[i].bLowWaterLevel != mModel.bLowWaterLevel)
                {
                    if (lstPCDData[i].bLowWaterLevel)
                        strTemp += "低水位报警 ";
                    else
                        strTemp += "低水位报警解除 ";
                }
                if (lstPCDData[i].bHightWaterLevel != mModel.bHightWaterLevel)
                {
                    if (lstPCDData[i].bHightWaterLevel)
                        strTemp += "高水位报警 ";
                    else
                        strTemp += "高水位报警解除 ";
                }
#endregion
                if (lstPCDData[i].RunState != mModel.RunState)
                {
                    if (lstPCDData[i].RunState)
                        strTemp += "运行开启 ";
                    else
                        strTemp += "停止运行 ";
                }
                // Example: with bHighTempAlarm true, true, false and a false baseline, record one
                // prints 超温报警 and record two prints nothing because no flag changed. Record three
                // prints 超温报警解除. The time shown comes from dtTime.
                if (strTemp.Length > 0 && !strTemp.Equals(str))
                    lststrContent.Add("时间:" + lstPCDData[i].dtTime.ToString("yyyy-MM-dd HH:mm:ss") + " 状态:" + strTemp);
                // Updated even when strTemp is empty, so the duplicate check only looks at the
                // immediately preceding record.
                str = strTemp;
                mModel = lstPCDData[i];
            }
            return lststrContent;
        }
        /// <summary>
        /// Decodes big-endian 16-bit words from bytes 11 to 28, so data must hold at least 29
        /// bytes. In order they are a temperature unit flag, a time unit flag, a decimal code, max,
        /// min, then four values stored as text.
        /// </summary>
        public void UpdatePCDMesureVal(byte[] data, int iLen, DateTime dt)
        {
            // Skips 6 bytes and then 5 more, so the first word read is data[11] and data[12].
            int iOffset = 6;
            ///工作温度
            iOffset += 5;
            // High byte first: bytes 0x00,0x01 give 1, which selects ℉; only 0 selects ℃.
            short shTemp = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            iOffset += 2;
            if (shTemp == 0)
                mPCDDataModel.TempUnit = "℃";
            else
                mPCDDataModel.TempUnit = "℉";

            ///工作时间
            short shTemp2 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            if (shTemp2 == 0)
                mPCDDataModel.TimeUnit = "分钟";
            else
                mPCDDataModel.TimeUnit = "小时";
            iOffset += 2;
            short shTemp3 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            // Divisor from the decimal code: 0 gives 1, 1 gives 10, and any other value, negatives
            // included, gives 100.
            short shDot = 1;
            if (shTemp3 == 0)
                shDot = 1;
            else if (shTemp3 == 1)
                shDot = 10;
            else
                shDot = 100;
            iOffset += 2;
            // Integer division happens before the cast, so the fraction is dropped: raw 305 with
            // divisor 10 stores 30.
            mPCDDataModel.TempMaxVal = (short)(((data[iOffset] << 8) + data[iOffset + 1]) / shDot);
            iOffset += 2;
            mPCDDataModel.TempMinVal = (short)(((data[iOffset] << 8) + data[iOffset + 1]) / shDot);
            iOffset += 2;
            //工作温度设定
            short shTemp4 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            // Floating-point division keeps decimals, so raw 305 with divisor 10 gives 30.5. The
            // word is cast to short first, so 0xFFFF reads as -1.
            mPCDDataModel.TempVal = (shTemp4 * 1.0 / shDot).ToString();
            iOffset += 2;
            //工作时间设定
            short shTemp5 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            // Stored as the raw word; the time words get no divisor.
            mPCDDataModel.TimerLen = shTemp5.ToString();
            iOffset += 2;
            //工作温度
            short shTemp6 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            mPCDDataModel.TempSettingVal = (shTemp6 * 1.0 / shDot).ToString();
            iOffset += 2;
            //工作时间
            short shTemp7 = (short)((data[iOffset] << 8) + data[iOffset + 1]);
            mPCDDataModel.TimeSettingVal = shTemp7.ToString();
            iOffset += 2;


            // GetWarningContent prints dtTime, while the grid and the exporters use the formatted
            // UpdateTime.
            mPCDDataModel.dtTime = dt;
            mPCDDataModel.UpdateTime = dt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="filepath"></param>
        public void SafeDataToExcel(string filepath, string devName)
        {
            // Writes every record to an .xls workbook, at most 60000 data rows per sheet. With the
            // four rows above the data, each sheet stays within the 65536-row .xls limit. Column
            // titles come from mColumnHeaderText, which only ExportData fills.
            int iLen = lstPCDData.Count;
            // An empty list writes nothing and creates no file; the lstPCDData[0] read below
            // relies on this check.
            if (iLen <= 0)
                return;

            HSSFWorkbook workbook = new HSSFWorkbook();

            //配置Excel的文件信息
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "示例仪器厂";
            workbook.DocumentSummaryInformation = dsi;

            //配置Excel的摘要信息
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;

            //配置Excel的单元格样式;
            NPOI.SS.UserModel.ICellStyle contentStyle = workbook.CreateCellStyle();
            contentStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // The sheet count rounds up: 60000 records give 59999/60000 + 1 = 1 sheet, and 60001
            // give 2, the second holding one row.
            for (int page = 0; page < (iLen - 1) / 60000 + 1; page++)
            {
                NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet(devName + string.Format("第{0}页", page + 1));
                // Merges A1:H1 for the title; every sheet repeats the same rows above the data.
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                //添加头信息
                int iRow = 0;
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = contentStyle;
                iRow++;
                row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = contentStyle;
                sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 1, 2));
                // These are the first and last records of the whole list, not of this sheet, so
                // every sheet shows the full time span.
                row.CreateCell(1).SetCellValue(lstPCDData[0].UpdateTime);
                row.GetCell(1).CellStyle = contentStyle;
                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = contentStyle;
                sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 5, 6));
                row.CreateCell(5).SetCellValue(lstPCDData[iLen - 1].UpdateTime);
                row.GetCell(5).CellStyle = contentStyle;
                // Leaves row 2 blank; titles go in row 3 and data starts at row 4.
                iRow = iRow + 2;
                //导出第一行标题
                row = sheet.CreateRow(iRow);
                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = contentStyle;
                // Titles follow the grid's column order from column 1 on, but the data cells below
                // are fixed to columns 1 to 5.
                for (int p = 0; p < mColumnHeaderText.Count; p++)
                {
                    row.CreateCell(p + 1).SetCellValue(mColumnHeaderText[p]);
                    row.GetCell(p + 1).CellStyle = contentStyle;
                }
                // Records left for this sheet, capped at 60000: with 130000 records, sheet 3 gets
                // 130000 - 120000 = 10000.
                int iRealNum = lstPCDData.Count - page * 60000;
                if (iRealNum > 60000)
                    iRealNum = 60000;
                iRow = iRow + 1;
                for (int p = 0; p < iRealNum; p++)
                {
                    row = sheet.CreateRow(iRow);
                    // Numbering continues across sheets; the first row of sheet two is 60001.
                    row.CreateCell(0).SetCellValue((p + 1 + page * 60000).ToString());
                    row.GetCell(0).CellStyle = contentStyle;
                    row.CreateCell(1).SetCellValue(lstPCDData[p + page * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = contentStyle;
                    row.CreateCell(2).SetCellValue(lstPCDData[p + page * 60000].TempVal);
                    row.GetCell(2).CellStyle = contentStyle;
                    row.CreateCell(3).SetCellValue(lstPCDData[p + page * 60000].TempSettingVal);
                    row.GetCell(3).CellStyle = contentStyle;
                    row.CreateCell(4).SetCellValue(lstPCDData[p + page * 60000].TimerLen);
                    row.GetCell(4).CellStyle = contentStyle;
                    row.CreateCell(5).SetCellValue(lstPCDData[p + page * 60000].TimeSettingVal);
                    row.GetCell(5).CellStyle = contentStyle;
                    iRow++;


                }
            }



            // File.Create overwrites any existing file, and the using block closes it even if
            // Write throws.
            using (FileStream stream = File.Create(filepath))
            {
                workbook.Write(stream);
            }
            workbook = null;
        }

        /// <summary>
        /// Loaded once for the type from simfang.ttf in the application base directory, with
        /// Identity-H encoding and embedding on. If loading fails, static initialization fails and
        /// the type cannot be used.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), "Identity-H", true);
        iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9f);

        /// <summary>
        /// cell
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {

            // HorizontalAlignment 1 is iText's center alignment; with bCenter false the cell keeps
            // iText's defaults.
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = 1;
            }
            return cell;
        }
        /// <summary>
        /// Writes a title table, a start/end time table and a header table, then one six-column
        /// table per record. It reads lstPCDData[0], so the list must be non-empty, which
        /// ExportData guarantees.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {

            FileStream stream = null;
            try
            {
                // Custom page of 895 by 1242 points, with 1-point side margins and 30-point top
                // and bottom margins.
                var customPageSize = new iTextSharp.text.Rectangle(895f, 1242f);
                Document doc = new Document(customPageSize, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                //打开doc对象
                doc.Open();

                PdfPTable table1 = new PdfPTable(1);
                table1.AddCell(GetCell(devName));
                doc.Add(table1);

                PdfPTable table0 = new PdfPTable(4);
                // Relative widths: each time value gets twice the space of its label.
                float[] widths0 = new float[] {20,40,20,40};
                table0.SetWidths(widths0);
                table0.AddCell(GetCell(startTime));
                table0.AddCell(GetCell(lstPCDData[0].UpdateTime));
                table0.AddCell(GetCell(endTime));
                table0.AddCell(GetCell(lstPCDData[lstPCDData.Count - 1].UpdateTime));
                doc.Add(table0);
                // The row-number column plus the titles from mColumnHeaderText. These widths must
                // match widths2 so the header lines up with the per-record tables.
                PdfPTable table = new PdfPTable(6);
                float[] widths = new float[] { 10f, 40f, 20f, 20f, 20f, 20f };
                table.SetWidths(widths);
                table.AddCell(GetCell(rowID));
                for (int i = 0; i < mColumnHeaderText.Count; ++i)
                    table.AddCell(GetCell(mColumnHeaderText[i]));
                doc.Add(table);
                for (int i = 0; i < lstPCDData.Count; i++)
                {
                    // Each record gets its own table with the header's widths, so the columns line
                    // up from record to record.
                    PdfPTable table2 = new PdfPTable(6);
                    float[] widths2 = new float[] { 10f, 40f, 20f, 20f, 20f, 20f };
                    table2.SetWidths(widths2);
                    table2.AddCell(GetCell((i+1).ToString()));
                    table2.AddCell(GetCell(lstPCDData[i].UpdateTime));
                    table2.AddCell(GetCell(lstPCDData[i].TempVal));
                    table2.AddCell(GetCell(lstPCDData[i].TempSettingVal));
                    table2.AddCell(GetCell(lstPCDData[i].TimerLen));
                    table2.AddCell(GetCell(lstPCDData[i].TimeSettingVal));
                    doc.Add(table2);
                }
                // Closing the document finishes the PDF. After an exception this is skipped, but
                // the finally block still closes the stream.
                doc.Close();
            }
            catch
            {
                // Rethrows the original exception unchanged once the stream has been closed.
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

        }
        /// <summary>
        /// Export entry point: returns for an empty list, refreshes labels and column titles, then
        /// picks the format from how the path ends.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int iLen = lstPCDData.Count;
            if (iLen <= 0)
                return;
         

            mColumnHeaderText.Clear();
            // Switches the labels to English for 英文 and leaves them that way.
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";

            }
            // Titles are rebuilt from the grid's column headers on each call; a column whose
            // Header is null throws here.
            for (int p = 0; p < dataGrid.Columns.Count; p++)
                mColumnHeaderText.Add(dataGrid.Columns[p].Header.ToString());

            // Only these exact case forms match, so a path ending in Xls or Pdf exports nothing.
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);

            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);
        }
        /// <summary>
        /// Sends one chart point per record to dgtDataSource, with the date parsed from UpdateTime,
        /// the value from TempVal and 0 as the second argument. Parsing comes before the null
        /// check, so malformed text throws even with no callback set.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            #region 无湿度数据
            for (int i = 0; i < lstPCDData.Count; i++)
            {
                DataModel mModel = new DataModel();
                mModel.Date = DateTime.Parse(lstPCDData[i].UpdateTime);
                mModel.Value1 = Convert.ToDouble(lstPCDData[i].TempVal);

                if (dgtDataSource != null)
                    dgtDataSource(mModel, 0);
            }
            #endregion
        }

        /// <summary>
        /// 添加数据到datagrid中
        /// </summary>
        /// <param name="_objectData"></param>
        public void AddData(object _objectData)
        {
            // Only the five displayed fields are copied into a new model, so the grid row does not
            // share the caller's object.
            PCDDataModel mDataModel = new PCDDataModel();
            // Throws InvalidCastException if the argument is not a PCDDataModel.
            PCDDataModel mTempDataModel = (PCDDataModel)_objectData;
            mDataModel.UpdateTime = mTempDataModel.UpdateTime;
            mDataModel.TempVal = mTempDataModel.TempVal;
            mDataModel.TimerLen = mTempDataModel.TimerLen;
            mDataModel.TempSettingVal = mTempDataModel.TempSettingVal;
            mDataModel.TimeSettingVal = mTempDataModel.TimeSettingVal;
            DataModel mModel = new DataModel();
            // Parsing runs before the row is added, so a record with unparsable time or
            // temperature text throws and is never added.
            mModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            mModel.Value1 = Convert.ToDouble(mDataModel.TempVal);

            // Invoke runs synchronously on the grid's UI thread, so a worker-thread caller blocks
            // until the row is added, as the bound collection requires.
            dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                lstPCDData.Add(mDataModel);
            }));
        }
    }
}
