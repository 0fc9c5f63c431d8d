/*
 * Backs a WPF view that lists PCDD9000 history records in a data grid and exports them to an .xls
 * workbook or a PDF. Records enter lstModelData, the collection bound to the grid, through AddData
 * or UpdateDataSource. AddData also pushes each record's time and temperature to the dgtDataSource
 * callback, and SwitchDataDisplay replays every stored record into it. ExportData must run before
 * either writer: it fills mColumnHeaderText from the grid's column headers and may switch the
 * label fields to English, and both SafeDataToExcel and SafeDataToPdf read that shared state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using iTextSharp.text;
using iTextSharp.text.pdf;

using MileVan.Model;

using ValsaZa;
using System.IO;

using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
namespace MileVan.ProductView
{
    /// <summary>
    /// PCDD9000HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class PCDD9000HDataView : UserControl
    {
        /// <summary>
        /// Loaded once per process from simfang.ttf in the application base directory, with
        /// Identity-H encoding and embedding, so Chinese text renders in the PDF. If the file is
        /// missing, the static initializer throws and the type cannot be used.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        /// <summary>
        /// Bound to the grid in the constructor. Every export reads rows from here in insertion
        /// order and takes the first and last items as the start and end times.
        /// </summary>
        public ObservableCollection<PCDD9000DataModel> lstModelData = new ObservableCollection<PCDD9000DataModel>();
        PCDD9000DataModel mPCDD9000DataModel = new PCDD9000DataModel();

        public byte iStationID = 0x00;


        List<DataModel> mDataSource = new List<DataModel>();
        string mBeginTime = "";
        string mEndTime = "";
        string tempUnit = "℃";
        string lightUnit = "级";
        string TimeUnit = "min";
        string HumUnit = "%RH";
        string strDataDispType = "温度";
        /// <summary>
        /// Receives a DataModel holding the record time and temperature, plus series index 0. It is
        /// invoked only when set.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        private iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9);

        /// <summary>
        /// Grid column headers captured by ExportData. The header row places them after the
        /// row-number column, while data cells follow a fixed field order, so the two line up only
        /// when the grid columns use that same order.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();


        /// <summary>
        /// Label texts used in export headers. ExportData overwrites them with English when the
        /// language setting equals "英文", and the change stays on this instance for later exports.
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        public PCDD9000HDataView()
        {
            InitializeComponent();
            // Binding the collection directly means any Add shows up in the grid without further
            // calls.
            dataGrid.ItemsSource = lstModelData;
        }




        /// <summary>
        /// 更新数据源
        /// </summary>
        /// <param name="lstmPCDData"></param>
        public void UpdateDataSource(ObservableCollection<PCDD9000DataModel> lstmPCDData)
        {
            // Appends to the existing records without clearing them. It adds on the caller's
            // thread rather than through the Dispatcher as AddData does.
            foreach (PCDD9000DataModel d in lstmPCDData)
            {
                lstModelData.Add(d);
            }
        }

        public void SwitchDataDisplay(string dataName)
        {

            for (int i = 0; i < lstModelData.Count; i++)
            {
                DataModel dataModel = new DataModel();
                dataModel.Date = DateTime.Parse(lstModelData[i].UpdateTime);
                dataModel.Value1 = Convert.ToDouble(lstModelData[i].TempVal);
                if (dgtDataSource != null) dgtDataSource(dataModel, 0);

            }
        }


        /// <summary>
        /// Writes the records into one or more sheets of an .xls workbook, at most 60000 data rows
        /// per sheet, and saves it to filepath, replacing any existing file. An empty list writes
        /// nothing.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int maxrow = lstModelData.Count;
            if (maxrow <= 0) return;

            HSSFWorkbook workbook = new HSSFWorkbook();
            DocumentSummaryInformation dsi = NPOI.HPSF.PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Instruments Ltd.";
            workbook.DocumentSummaryInformation = dsi;
            SummaryInformation si = NPOI.HPSF.PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;
            // 创建单元格样式  
            ICellStyle cstyle = workbook.CreateCellStyle();
            cstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center; // 居中 



            // Ceiling division: 60000 records give 59999/60000+1 = 1 sheet, 60001 give 2, and
            // 125000 give 124999/60000+1 = 3.
            int sheetsize = (maxrow - 1) / 60000 + 1;

            int i, j;
            int irow;
            int startrow;
            ISheet sheet;

            for (i = 0; i < sheetsize; i++)
            {

                sheet = workbook.CreateSheet(devName + string.Format("第{0}页", i + 1));

                // 标题栏合并单元格
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                #region 创建标题栏
                irow = 0;
                IRow headerRow = sheet.CreateRow(irow);
                //设备名称：
                headerRow.CreateCell(0).SetCellValue(devName);
                headerRow.GetCell(0).CellStyle = cstyle;
                irow++;

                headerRow = sheet.CreateRow(irow);
                //设备名称：
                headerRow.CreateCell(0).SetCellValue(sthDevName);
                headerRow.GetCell(0).CellStyle = cstyle;
                headerRow.CreateCell(1).SetCellValue(devName);
                headerRow.GetCell(1).CellStyle = cstyle;
                //操作人
                headerRow.CreateCell(4).SetCellValue(sthOperator);
                headerRow.GetCell(4).CellStyle = cstyle;
                //操作人
                headerRow.CreateCell(5).SetCellValue(CommonInterface.UserID);
                headerRow.GetCell(5).CellStyle = cstyle;


                irow++;
                //1-2
                headerRow = sheet.CreateRow(irow);
                headerRow.CreateCell(0).SetCellValue(startTime);
                headerRow.GetCell(0).CellStyle = cstyle;
                sheet.AddMergedRegion(new CellRangeAddress(irow, irow, 1, 2));
                // Every sheet shows the first and last records of the whole list here, not the
                // range that sheet holds.
                headerRow.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                headerRow.GetCell(1).CellStyle = cstyle;

                headerRow.CreateCell(4).SetCellValue(endTime);
                headerRow.GetCell(4).CellStyle = cstyle;
                sheet.AddMergedRegion(new CellRangeAddress(irow, irow, 5, 6));
                headerRow.CreateCell(5).SetCellValue(lstModelData[maxrow - 1].UpdateTime);
                headerRow.GetCell(5).CellStyle = cstyle;
                // Skips one row, leaving row 3 blank between the time row and the column header
                // row at row 4.
                irow += 2;

                headerRow = sheet.CreateRow(irow);
                headerRow.CreateCell(0).SetCellValue(rowID);
                headerRow.GetCell(0).CellStyle = cstyle;
                for (j = 0; j < mColumnHeaderText.Count; j++)
                {

                    headerRow.CreateCell(j + 1).SetCellValue(mColumnHeaderText[j]);
                    headerRow.GetCell(j + 1).CellStyle = cstyle;
                }
                #endregion

                // Records left for this sheet, capped at 60000. With 125000 records the third
                // sheet (i = 2) gets 125000 - 120000 = 5000.
                startrow = maxrow - i * 60000;
                if (startrow > 60000) startrow = 60000;

                // Data starts on row 5, just below the header row.
                irow++;

                for (j = 0; j < startrow; j++)
                {

                    headerRow = sheet.CreateRow(irow);
                    // Numbering continues across sheets, so the first row of the second sheet
                    // shows 60001.
                    headerRow.CreateCell(0).SetCellValue((j + 1 + i * 60000).ToString());
                    headerRow.GetCell(0).CellStyle = cstyle;

                    headerRow.CreateCell(1).SetCellValue(lstModelData[j + i * 60000].UpdateTime);
                    headerRow.GetCell(1).CellStyle = cstyle;
                    headerRow.CreateCell(2).SetCellValue(lstModelData[j + i * 60000].TempVal);
                    headerRow.GetCell(2).CellStyle = cstyle;
                    headerRow.CreateCell(3).SetCellValue(lstModelData[j + i * 60000].TempSettingVal);
                    headerRow.GetCell(3).CellStyle = cstyle;
                    headerRow.CreateCell(4).SetCellValue(lstModelData[j + i * 60000].TimerLen);
                    headerRow.GetCell(4).CellStyle = cstyle;
                    headerRow.CreateCell(5).SetCellValue(lstModelData[j + i * 60000].TimeSettingVal);
                    headerRow.GetCell(5).CellStyle = cstyle;
                    headerRow.CreateCell(6).SetCellValue(lstModelData[j + i * 60000].RunState);
                    headerRow.GetCell(6).CellStyle = cstyle;

                    irow++;
                }

            }

            // File.Create truncates an existing file, and the using block closes it even if Write
            // throws.
            using (FileStream file = File.Create(filepath))
            {
                workbook.Write(file);
            }
            workbook = null;

        }


        /// <summary>
        /// 获取格子
        /// </summary>
        /// <param name="content">文本内容</param>
        /// <param name="bCenter">是否水平垂直居中</param>
        /// <returns></returns>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            // Every cell uses the shared 9-point embedded font so Chinese labels display. Passing
            // bCenter as false leaves iTextSharp's default alignment.
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
            }
            return cell;
        }

        /// <summary>
        /// Renders the records as a PDF on a 595×842-point (A4) page with 1-point side margins and
        /// 30-point top and bottom margins. It reads lstModelData[0] without checking for an empty
        /// list, relying on ExportData having returned early.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle rect = new Rectangle(595, 842);

                // 创建
                iTextSharp.text.Document doc = new iTextSharp.text.Document(rect, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter write = PdfWriter.GetInstance(doc, stream);
                doc.Open();


                PdfPTable title = new PdfPTable(1);
                title.AddCell(GetCell(devName, true));
                doc.Add(title);
                #region 边缘
                // Four-column table with 20:40:20:40 width ratios, holding a label, the first
                // record's time, a label and the last record's time.
                PdfPTable head = new PdfPTable(4);

                float[] wh = new float[] { 20f, 40f, 20f, 40f };
                head.SetWidths(wh);//列数组
                head.AddCell(GetCell(startTime, true));
                head.AddCell(GetCell(lstModelData[0].UpdateTime, true));

                head.AddCell(GetCell(endTime, true));
                head.AddCell(GetCell(lstModelData[lstModelData.Count - 1].UpdateTime, true));

                doc.Add(head);
                #endregion



                // Seven columns: the row number plus six headers from the grid. The relative
                // widths give the time column the most room.
                PdfPTable pt = new PdfPTable(7);

                float[] widths = new float[] { 10f, 30f, 20f, 20f, 20f, 20f, 20f };//用来设置列宽比
                pt.SetWidths(widths);//列数组
                pt.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    pt.AddCell(GetCell(mColumnHeaderText[i], true));

                doc.Add(pt);

                for (int i = 0; i < lstModelData.Count; i++)
                {
                    // Each record is its own one-row table with the same widths as the header
                    // table, which keeps the columns aligned across tables.
                    PdfPTable pt1 = new PdfPTable(7);

                    float[] widths1 = new float[] { 10f, 30f, 20f, 20f, 20f, 20f, 20f };//用来设置列宽比
                    pt1.SetWidths(widths1);//列数组
                    pt1.AddCell(GetCell((i + 1).ToString(), true));
                    pt1.AddCell(GetCell(lstModelData[i].UpdateTime, true));

                    pt1.AddCell(GetCell(lstModelData[i].TempVal, true));

                    pt1.AddCell(GetCell(lstModelData[i].TempSettingVal, true));

                    pt1.AddCell(GetCell(lstModelData[i].TimerLen, true));
                    pt1.AddCell(GetCell(lstModelData[i].TimeSettingVal, true));
                    pt1.AddCell(GetCell(lstModelData[i].RunState, true));
                    doc.Add(pt1);
                }
                doc.Close();
            }
            catch
            {
                // Rethrows the exception unchanged. The finally block still closes the stream, so
                // a failed export does not keep the file open.
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }



        /// <summary>
        /// Entry point for exporting. It returns at once when there are no records, refreshes the
        /// labels and column headers, then picks the writer by the path's ending. The match is
        /// case-exact for "xls"/"XLS" and "pdf"/"PDF", so "data.Xls" or a path with any other
        /// ending writes nothing.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int maxrow = lstModelData.Count;
            if (maxrow <= 0) return;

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
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());

            // Trailing spaces are removed so that "out.pdf  " still passes the suffix test.
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS")) SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF")) SafeDataToPdf(filepath, devName);
        }


        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="_object"></param>
        public void AddData(object _object)
        {
            // Copies the incoming record field by field into a new instance, so the stored row is
            // separate from the caller's object. _object must be a PCDD9000DataModel, otherwise
            // the cast throws.
            PCDD9000DataModel pCDD9000DataModel = new PCDD9000DataModel();

            PCDD9000DataModel model = (PCDD9000DataModel)_object;

            pCDD9000DataModel.wdyc = model.wdyc;
            pCDD9000DataModel.cwbj = model.cwbj;
            pCDD9000DataModel.qwbj = model.qwbj;
            pCDD9000DataModel.dswbj = model.dswbj;
            pCDD9000DataModel.gswbj = model.gswbj;
            pCDD9000DataModel.mzt = model.mzt;
            pCDD9000DataModel.jrsc = model.jrsc;
            pCDD9000DataModel.RunState = model.RunState;
            pCDD9000DataModel.TempUnit = model.TempUnit;
            pCDD9000DataModel.TimeUnit = model.TimeUnit;
            pCDD9000DataModel.TempUnitName = model.TempUnitName;
            pCDD9000DataModel.TimeUnitName = model.TimeUnitName;
            pCDD9000DataModel.TempMaxVal = model.TempMaxVal;
            pCDD9000DataModel.wdMax = model.wdMax;
            pCDD9000DataModel.TempMinVal = model.TempMinVal;
            pCDD9000DataModel.MultipleBit = model.MultipleBit;
            pCDD9000DataModel.UpdateTime = model.UpdateTime;


            pCDD9000DataModel.TempVal = model.TempVal;

            pCDD9000DataModel.TimerLen = model.TimerLen;

            pCDD9000DataModel.TempSettingVal = model.TempSettingVal;
            pCDD9000DataModel.TimeSettingVal = model.TimeSettingVal;



            DataModel dataModel = new DataModel();
            // Parsing happens before the record is stored. If the time or temperature text cannot
            // be parsed, the exception means neither the callback nor the grid receives this
            // record.
            dataModel.Date = DateTime.Parse(pCDD9000DataModel.UpdateTime);
            dataModel.Value1 = Convert.ToDouble(pCDD9000DataModel.TempVal);
            if (dgtDataSource != null) dgtDataSource(dataModel, 0);


            // The grid's collection is changed on its Dispatcher thread so AddData can be called
            // from a non-UI thread. Invoke blocks until the add is done.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstModelData.Add(pCDD9000DataModel);
            }));

        }
    }


}
