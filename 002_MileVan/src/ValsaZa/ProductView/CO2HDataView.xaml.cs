/*
 * Shows CO2 and temperature history for a device in a WPF grid and exports it.
 * GetDataSourceFromQuery runs SQL through CLocalDataManager, fills lstModelData (the grid's
 * ItemsSource) with one CO2HWDataModel per record, and returns matching chart points. AddData
 * appends live records one at a time. Live points reach the chart through the dgtDataSource
 * delegate, holding temperature or CO2 according to the display type that SwitchDataDisplay
 * stores. ExportData collects the grid column headers and writes lstModelData to an .xls or .pdf
 * file, and the PDF writer depends on the headers it has already collected.
 */
namespace ValsaZa.ProductView
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using NPOI.HPSF;
    using NPOI.HSSF.UserModel;
    using NPOI.POIFS.FileSystem;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;
    using NPOI.Util;
    using ValsaZa;
    using MileVan;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using ValsaZa.Model;

    public partial class CO2HDataView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Loaded once for the type from simfang.ttf in the application base directory, with
        /// Identity-H encoding and embedding on; if the file is missing, this static initializer
        /// throws and the class fails on first use.
        /// </summary>
        private static iTextSharp.text.pdf.BaseFont BF_Light = iTextSharp.text.pdf.BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), "Identity-H", true);
        /// <summary>
        /// Bound to dataGrid in the constructor, so changes show in the grid; the exports and
        /// SwitchDataDisplay read from it, and AddData changes it on the UI thread through the
        /// Dispatcher.
        /// </summary>
        public ObservableCollection<CO2HWDataModel> lstModelData = new ObservableCollection<CO2HWDataModel>();
        private CO2HWDataModel mCO2HWDataModel = new CO2HWDataModel();
        public byte iStationID = 0;
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        private string tempUnit = "℃";
        private string CO2Unit = "级";
        private string TimeUnit = "min";
        /// <summary>
        /// Set by SwitchDataDisplay and read by AddData to choose each live point's value; the
        /// default "温度" selects TempVal.
        /// </summary>
        private string strDataDispType = "温度";
        /// <summary>
        /// Receives each chart point with a second argument of 0; while null, points are not
        /// forwarded anywhere.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        private iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9f);
        /// <summary>
        /// Filled from the grid headers by ExportData and SafeDataToExcel; SafeDataToPdf reads it
        /// without refilling, so it must be filled before that call.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();
        /// <summary>
        /// Report labels; the export methods overwrite them with English text when the language is
        /// "英文", and nothing sets them back, so they stay English for the life of this control.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";
        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";

        public CO2HDataView()
        {
            this.InitializeComponent();
            this.dataGrid.ItemsSource = this.lstModelData;
        }

        public List<DataModel> GetDataSourceFromQuery(CLocalDataManager mUserDB, string strSQL, string strDataType)
        {
            this.lstModelData.Clear();
            List<DataModel> dataList = new List<DataModel>();
            List<DAQUnit> records = new List<DAQUnit>();
            records = mUserDB.QueryRecord(strSQL);
            for (int i = 0; i < records.Count; i++)
            {
                CO2HWDataModel item = new CO2HWDataModel();
                item.TempUnit = records[i].lstColumnIndex[1];
                item.CO2Unit = records[i].lstColumnIndex[2];
                item.TimeUnit = records[i].lstColumnIndex[3];
                item.TempDigtalBit = records[i].lstColumnIndex[4];
                item.CO2DigtalBit = records[i].lstColumnIndex[5];
                item.MaxTemp = records[i].lstColumnIndex[6];
                item.MinTemp = records[i].lstColumnIndex[7];
                item.MaxCO2 = records[i].lstColumnIndex[8];
                item.MinCO2 = records[i].lstColumnIndex[9];
                item.TempVal = records[i].lstColumnIndex[10];
                item.CO2Val = records[i].lstColumnIndex[11];
                item.TimerVal = records[i].lstColumnIndex[12];
                item.TempSettingVal = records[i].lstColumnIndex[13];
                item.CO2SettingVal = records[i].lstColumnIndex[14];
                item.TimeSettingVal = records[i].lstColumnIndex[15];
                item.UpdateTime = records[i].lstColumnIndex[0];
                DataModel point = new DataModel();
                point.Date = DateTime.Parse(records[i].lstColumnIndex[0]);
                if (strDataType.Equals("温度"))
                {
                    point.Value1 = Convert.ToDouble(records[i].lstColumnIndex[10]);
                }
                else if (strDataType.Equals("CO2"))
                {
                    point.Value1 = Convert.ToDouble(records[i].lstColumnIndex[11]);
                }
                dataList.Add(point);
                lstModelData.Add(item);
            }
            return dataList;
        }

        public void GetDataSourceFromQuery(string strProductID, string strBeginTime, string strEndTime, string strDataType)
        {
        }

        private void HDataQueryThread(object _object)
        {
        }

        /// <summary>
        /// Writes lstModelData to an .xls workbook, splitting rows over sheets of at most 0xea60
        /// (60000) rows each, and does nothing when the list is empty. Headers come from the grid
        /// columns, while the eight data columns are fixed: row number, time, temperature, CO2,
        /// timer and three settings.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int count = lstModelData.Count;
            if (count <= 0)
            {
                return;
            }
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
            }
            mColumnHeaderText.Clear();
            for (int j = 0; j < dataGrid.Columns.Count; j++)
            {
                mColumnHeaderText.Add(dataGrid.Columns[j].Header.ToString());
            }
            HSSFWorkbook workbook = new HSSFWorkbook();
            DocumentSummaryInformation documentSummaryInformation = PropertySetFactory.CreateDocumentSummaryInformation();
            documentSummaryInformation.Company = "示例仪器厂";
            workbook.DocumentSummaryInformation = documentSummaryInformation;
            SummaryInformation summaryInformation = PropertySetFactory.CreateSummaryInformation();
            summaryInformation.Subject = devName + "历史数据";
            workbook.SummaryInformation = summaryInformation;
            ICellStyle cellStyle = workbook.CreateCellStyle();
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            // Sheet count is ((count - 1) / 60000) + 1 in integer division: 60000 rows give 1
            // sheet and 60001 give 2.
            for (int i = 0; i < (((count - 1) / 0xea60) + 1); i++)
            {
                ISheet sheet = workbook.CreateSheet(devName + string.Format("第{0}页", i + 1));
                // Layout per sheet: row 0 is the title merged over columns 0–7, row 1 holds device
                // name and operator, row 2 start and end times, row 3 stays blank, row 4 has the
                // column headers, and data starts at row 5.
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int index = 0;
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(index);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = cellStyle;
                index++;
                row = sheet.CreateRow(index);
                row.CreateCell(0).SetCellValue(sthDevName);
                row.GetCell(0).CellStyle = cellStyle;
                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = cellStyle;
                row.CreateCell(4).SetCellValue(sthOperator);
                row.GetCell(4).CellStyle = cellStyle;
                row.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row.GetCell(5).CellStyle = cellStyle;
                index++;
                row = sheet.CreateRow(index);
                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = cellStyle;
                sheet.AddMergedRegion(new CellRangeAddress(index, index, 1, 2));
                // Every sheet shows the first and last times of the whole list, not of the rows on
                // that sheet.
                row.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                row.GetCell(1).CellStyle = cellStyle;
                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = cellStyle;
                sheet.AddMergedRegion(new CellRangeAddress(index, index, 5, 6));
                row.CreateCell(5).SetCellValue(lstModelData[count - 1].UpdateTime);
                row.GetCell(5).CellStyle = cellStyle;
                index += 2;
                row = sheet.CreateRow(index);
                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = cellStyle;
                // Header m goes in column m + 1 because column 0 holds the row number label.
                for (int m = 0; m < mColumnHeaderText.Count; m++)
                {
                    row.CreateCell(m + 1).SetCellValue(mColumnHeaderText[m]);
                    row.GetCell(m + 1).CellStyle = cellStyle;
                }
                // Rows left for this sheet, capped at 60000; with 60001 rows, sheet i = 1 gets
                // 60001 - 60000 = 1 row.
                int rowCount = lstModelData.Count - (i * 0xea60);
                if (rowCount > 0xea60)
                {
                    rowCount = 0xea60;
                }
                index++;
                int k = 0;
                while (k < rowCount)
                {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(index);
                    // Row numbers run on across sheets: the first row on sheet i = 1 is numbered
                    // 60001.
                    dataRow.CreateCell(0).SetCellValue((k + 1 + (i * 0xea60)).ToString());
                    dataRow.GetCell(0).CellStyle = cellStyle;
                    dataRow.CreateCell(1).SetCellValue(lstModelData[k + (i * 0xea60)].UpdateTime);
                    dataRow.GetCell(1).CellStyle = cellStyle;
                    dataRow.CreateCell(2).SetCellValue(lstModelData[k + (i * 0xea60)].TempVal);
                    dataRow.GetCell(2).CellStyle = cellStyle;
                    dataRow.CreateCell(3).SetCellValue(lstModelData[k + (i * 0xea60)].CO2Val);
                    dataRow.GetCell(3).CellStyle = cellStyle;
                    dataRow.CreateCell(4).SetCellValue(lstModelData[k + (i * 0xea60)].TimerVal);
                    dataRow.GetCell(4).CellStyle = cellStyle;
                    dataRow.CreateCell(5).SetCellValue(lstModelData[k + (i * 0xea60)].TempSettingVal);
                    dataRow.GetCell(5).CellStyle = cellStyle;
                    dataRow.CreateCell(6).SetCellValue(lstModelData[k + (i * 0xea60)].CO2SettingVal);
                    dataRow.GetCell(6).CellStyle = cellStyle;
                    dataRow.CreateCell(7).SetCellValue(lstModelData[k + (i * 0xea60)].TimeSettingVal);
                    dataRow.GetCell(7).CellStyle = cellStyle;
                    index++;
                    k++;
                }
            }
            // File.Create overwrites any existing file at the path; the workbook is written only
            // after all sheets are built.
            using (FileStream stream = File.Create(filepath))
            {
                workbook.Write(stream);
            }
            workbook = null;
        }

        /// <summary>
        /// Sends every stored record to dgtDataSource again as a point of the chosen type, in list
        /// order, and keeps the choice for later AddData calls. "温度" or "Temperature" selects
        /// TempVal, and any other name selects CO2Val. Nothing on the receiver's side is cleared
        /// first.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            strDataDispType = dataName;
            for (int i = 0; i < lstModelData.Count; i++)
            {
                DataModel model = new DataModel();
                model.Date = DateTime.Parse(lstModelData[i].UpdateTime);
                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                {
                    model.Value1 = Convert.ToDouble(lstModelData[i].TempVal);
                }
                else
                {
                    model.Value1 = Convert.ToDouble(lstModelData[i].CO2Val);
                }
                if (this.dgtDataSource != null)
                {
                    this.dgtDataSource(model, 0);
                }
            }
        }

        /// <summary>
        /// Wraps text in a PDF cell using the shared 9-point font; when bCenter is true the text is
        /// centred both ways, 1 being iText's horizontal centre value.
        /// </summary>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            PdfPCell element = new PdfPCell(new iTextSharp.text.Phrase(content, mFont));
            if (bCenter)
            {
                element.VerticalAlignment = iTextSharp.text.Element.ALIGN_MIDDLE;
                element.HorizontalAlignment = 1;
            }
            return element;
        }

        /// <summary>
        /// Writes lstModelData as a PDF on an 895 by 1242 point page with 1-point side margins and
        /// 30-point top and bottom margins. It adds a title table, a start/end time table, an
        /// 8-column header table, then one 8-column table per data row. It reads mColumnHeaderText
        /// without filling it, so the header table holds the row label plus whatever headers
        /// ExportData collected.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle pageSize = new Rectangle(895f, 1242f);
                Document document = new Document(pageSize, 1f, 1f, 30f, 30f);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                PdfPTable titleTable = new PdfPTable(1);
                titleTable.AddCell(this.GetCell(devName, true));
                document.Add(titleTable);
                PdfPTable timeTable = new PdfPTable(4);
                float[] widths = new float[] { 20f, 40f, 20f, 40f };
                timeTable.SetWidths(widths);
                timeTable.AddCell(this.GetCell(startTime, true));
                timeTable.AddCell(this.GetCell(lstModelData[0].UpdateTime, true));
                timeTable.AddCell(this.GetCell(endTime, true));
                timeTable.AddCell(this.GetCell(lstModelData[lstModelData.Count - 1].UpdateTime, true));
                document.Add(timeTable);
                PdfPTable headerTable = new PdfPTable(8);
                float[] headerWidths = new float[] { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f };
                headerTable.SetWidths(headerWidths);
                headerTable.AddCell(this.GetCell(rowID, true));
                for (int j = 0; j < mColumnHeaderText.Count; j++)
                {
                    headerTable.AddCell(this.GetCell(mColumnHeaderText[j], true));
                }
                document.Add(headerTable);
                for (int i = 0; i < lstModelData.Count; i++)
                {
                    PdfPTable rowTable = new PdfPTable(8);
                    float[] rowWidths = new float[] { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f };
                    rowTable.SetWidths(rowWidths);
                    rowTable.AddCell(this.GetCell((i + 1).ToString(), true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].UpdateTime, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].TempVal, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].CO2Val, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].TimerVal, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].TempSettingVal, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].CO2SettingVal, true));
                    rowTable.AddCell(this.GetCell(lstModelData[i].TimeSettingVal, true));
                    document.Add(rowTable);
                }
                // Closing the document flushes the remaining content through the writer, so it
                // must run before the stream is closed in finally.
                document.Close();
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the file handle is released even when writing
                // throws; on failure the document itself is not closed.
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Entry point for exports: it returns at once on an empty list, switches to English labels
        /// when needed, collects the grid headers, then picks the format by the path's ending.
        /// Trailing spaces are trimmed first, so "data.xls " is handled as "data.xls"; only lower-
        /// or upper-case "xls"/"pdf" endings match, and any other ending writes nothing.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int count = lstModelData.Count;
            if (count <= 0)
            {
                return;
            }
            // Needed here because SafeDataToPdf uses these headers without collecting them itself.
            mColumnHeaderText.Clear();
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
            }
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());
            }
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
            {
                SafeDataToExcel(filepath, devName);
            }
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
            {
                SafeDataToPdf(filepath, devName);
            }
        }

        public void AddData(object _objectData)
        {
            CO2HWDataModel mDataModel = new CO2HWDataModel();
            CO2HWDataModel source = (CO2HWDataModel)_objectData;
            mDataModel.TempUnit = source.TempUnit;
            mDataModel.CO2Unit = source.CO2Unit;
            mDataModel.TimeUnit = source.TimeUnit;
            mDataModel.TempDigtalBit = source.TempDigtalBit;
            mDataModel.CO2DigtalBit = source.CO2DigtalBit;
            mDataModel.MaxTemp = source.MaxTemp;
            mDataModel.MinTemp = source.MinTemp;
            mDataModel.MaxCO2 = source.MaxCO2;
            mDataModel.MinCO2 = source.MinCO2;
            mDataModel.TempVal = source.TempVal;
            mDataModel.CO2Val = source.CO2Val;
            mDataModel.TimerVal = source.TimerVal;
            mDataModel.TempSettingVal = source.TempSettingVal;
            mDataModel.CO2SettingVal = source.CO2SettingVal;
            mDataModel.TimeSettingVal = source.TimeSettingVal;
            mDataModel.UpdateTime = source.UpdateTime;
            DataModel point = new DataModel();
            point.Date = DateTime.Parse(mDataModel.UpdateTime);
            if (strDataDispType.Equals("温度") || strDataDispType.Equals("Temperature"))
                point.Value1 = Convert.ToDouble(mDataModel.TempVal);
            else
                point.Value1 = Convert.ToDouble(mDataModel.CO2Val);
            if (this.dgtDataSource != null)
            {
                this.dgtDataSource(point, 0);
            }
            // The list is bound to the grid, so the add is marshalled to the grid's UI thread;
            // Invoke waits until it has run.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstModelData.Add(mDataModel);
            }), new object[0]);
        }
    }
}
