/*
 * Shows a station's history records for one product type in a grid, passes each record's time and
 * wdPV reading to a chart callback, and exports the grid to an .xls workbook or a nine-column PDF
 * table. AddData is the way in: after forwarding a chart point through dgtDataSource, it stores a
 * copied record in lstDataModel on the grid's dispatcher thread, and the constructor binds the
 * grid to that collection. Before either writer runs, ExportData must collect the grid headers
 * into mColumnHeaderText, set the label language, and choose the writer from the path ending.
 * SwitchDataDisplay replays the whole collection to the callback.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Win32;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ValsaZa;
using MileVan.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace MileVan.ProductView
{
    /// <summary>
    /// P0276HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class P0276HDataView : UserControl
    {
        /// <summary>
        /// Bound to the grid as its ItemsSource, so it must only change on the UI thread; AddData
        /// adds to it through the grid's dispatcher.
        /// </summary>
        public ObservableCollection<P0276DataModel> lstDataModel = new ObservableCollection<P0276DataModel>();
        private P0276DataModel mDataConfig = new P0276DataModel();
        public Byte iStationID = 0;
        List<DataModel> mDataSource = new List<DataModel>();
        string mBeginTime = "";
        string mEndTime = "";
        string tempUnit = "℃";
        string lightUnit = "级";
        string TimeUnit = "min";
        string HumUnit = "%RH";
        string strDataDispType = "温度";
        /// <summary>
        /// Chart listener taking one point per record with 0 as the second argument; callers skip
        /// it when it is null.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        /// <summary>
        /// Static, so the TrueType file in the application base directory is loaded once for all
        /// instances; Identity-H encoding with an embedded font lets PDF cells show Chinese text.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont((string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase)), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        Font mFont = new Font(BF_Light, 9);
        /// <summary>
        /// Filled by ExportData from the grid headers and read by both writers after the row-number
        /// label; it must be filled before either writer is called directly.
        /// </summary>
        List<string> mColumnHeaderText = new List<string>();

        #region 国际化

        /// <summary>
        /// Default Chinese export labels, replaced by ExportData with English when
        /// CommonInterface.language equals "英文".
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";
        #endregion

        public P0276HDataView()
        {
            InitializeComponent();
            dataGrid.ItemsSource = lstDataModel;
        }
        /// <summary>
        /// Sends every stored record to the chart callback again, in collection order, as parsed
        /// UpdateTime plus wdPV; a record that fails to parse throws and ends the replay early.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            for (int i = 0; i < lstDataModel.Count; i++)
            {
                DataModel model = new DataModel();
                model.Date = DateTime.Parse(lstDataModel[i].UpdateTime);
                model.Value1 = Convert.ToDouble(lstDataModel[i].wdPV);
                dgtDataSource?.Invoke(model, 0);
            }
        }
        /// <summary>
        /// Writes an .xls workbook to filepath, replacing any existing file, with one sheet per
        /// 60000 records and nothing written for an empty collection. Every sheet carries the same
        /// header block: devName merged over columns 0-7 at row 0, device name and
        /// CommonInterface.UserID at row 1, the collection's first and last times at row 2, blank
        /// row 3, column headers at row 4, and records from row 5 in nine columns.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int len = lstDataModel.Count;
            if (len <= 0)
                return;
            HSSFWorkbook book = new HSSFWorkbook();
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "示例仪器厂";
            book.DocumentSummaryInformation = dsi;

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            book.SummaryInformation = si;

            ICellStyle style = book.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Number of sheets is the ceiling of len / 60000: 1 to 60000 records give one sheet,
            // 60001 gives (60000 / 60000) + 1 = 2, and 180000 gives 3.
            for (int n = 0; n < (len - 1) / (60000) + 1; n++)
            {
                // Sheet names append the 1-based page number to devName so each sheet in the
                // workbook gets its own name.
                ISheet sheet = book.CreateSheet(devName + string.Format("第{0}页", n + 1));
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int _height = 0;
                IRow row1 = sheet.CreateRow(_height);
                row1.CreateCell(0).SetCellValue(devName);
                row1.GetCell(0).CellStyle = style;
                _height++;

                row1 = sheet.CreateRow(_height);
                row1.CreateCell(0).SetCellValue(sthDevName);
                row1.GetCell(0).CellStyle = style;
                row1.CreateCell(1).SetCellValue(devName);
                row1.GetCell(1).CellStyle = style;
                row1.CreateCell(4).SetCellValue(sthOperator);
                row1.GetCell(4).CellStyle = style;
                row1.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row1.GetCell(5).CellStyle = style;
                _height++;

                row1 = sheet.CreateRow(_height);
                row1.CreateCell(0).SetCellValue(startTime);
                row1.GetCell(0).CellStyle = style;
                sheet.AddMergedRegion(new CellRangeAddress(_height, _height, 1, 2));
                row1.CreateCell(1).SetCellValue(lstDataModel[0].UpdateTime);
                row1.GetCell(1).CellStyle = style;
                row1.CreateCell(4).SetCellValue(endTime);
                row1.GetCell(4).CellStyle = style;
                sheet.AddMergedRegion(new CellRangeAddress(_height, _height, 5, 6));
                row1.CreateCell(5).SetCellValue(lstDataModel[len - 1].UpdateTime);
                row1.GetCell(5).CellStyle = style;
                // Leaves row 3 empty so the header row is row 4.
                _height += 2;

                row1 = sheet.CreateRow(_height);
                row1.CreateCell(0).SetCellValue(rowID);
                row1.GetCell(0).CellStyle = style;
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row1.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row1.GetCell(i + 1).CellStyle = style;
                }

                // Each sheet takes at most 60000 records; for len 75000, sheet 0 takes 60000 and
                // sheet 1 takes 75000 - 60000 = 15000. Five rows above the data put the last row
                // at 60004, within the 65536-row .xls limit.
                int lens = len - n * 60000 > 60000 ? 60000 : len - n * 60000; //excel最大支持65536行
                _height++;
                for (int i = 0; i < lens; i++)
                {
                    IRow row = sheet.CreateRow(_height);
                    // The row number counts from 1 on every sheet, while the record index i + n *
                    // 60000 runs on across sheets.
                    row.CreateCell(0).SetCellValue((i + 1).ToString());
                    row.GetCell(0).CellStyle = style;
                    row.CreateCell(1).SetCellValue(lstDataModel[i + n * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = style;
                    // Columns 2 to 8 hold wdPV, wdSV, tmPV, tmSV, bjState, ctsn and csn, in the
                    // same order as the PDF rows.
                    row.CreateCell(2).SetCellValue(lstDataModel[i + n * 60000].wdPV);
                    row.GetCell(2).CellStyle = style;
                    row.CreateCell(3).SetCellValue(lstDataModel[i + n * 60000].wdSV);
                    row.GetCell(3).CellStyle = style;
                    row.CreateCell(4).SetCellValue(lstDataModel[i + n * 60000].tmPV);
                    row.GetCell(4).CellStyle = style;
                    row.CreateCell(5).SetCellValue(lstDataModel[i + n * 60000].tmSV);
                    row.GetCell(5).CellStyle = style;
                    row.CreateCell(6).SetCellValue(lstDataModel[i + n * 60000].bjState);
                    row.GetCell(6).CellStyle = style;
                    row.CreateCell(7).SetCellValue(lstDataModel[i + n * 60000].ctsn);
                    row.GetCell(7).CellStyle = style;
                    row.CreateCell(8).SetCellValue(lstDataModel[i + n * 60000].csn);
                    row.GetCell(8).CellStyle = style;

                    _height++;
                }
            }

            // File.Create overwrites an existing file, and the using block closes the stream even
            // when Write throws.
            using (FileStream stream = File.Create(filepath))
            {
                book.Write(stream);
            }
            book = null;
        }
        /// <summary>
        /// Makes a PDF cell in the nine-point embedded font, centred horizontally and vertically
        /// unless bCenter is false.
        /// </summary>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
            }
            return cell;
        }
        /// <summary>
        /// Builds the PDF on an 895 by 1242 point page with 1-point side margins and 30-point top
        /// and bottom margins. It adds a title table, a start and end time table, a nine-column
        /// header table, and then one nine-column table per record. It indexes the first and last
        /// records without a count check and depends on ExportData having returned for an empty
        /// list.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle rectPageSize = new Rectangle(895f, 1242f);
                Document doc = new Document(rectPageSize, 1, 1, 30, 30);

                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();
                PdfPTable table = new PdfPTable(1);
                table.AddCell(GetCell(devName));
                doc.Add(table);

                PdfPTable table1;
                table1 = new PdfPTable(4);
                float[] wWith1 = { 20, 40, 20, 40 };
                table1.SetWidths(wWith1);
                table1.AddCell(GetCell(startTime));
                table1.AddCell(GetCell(lstDataModel[0].UpdateTime));
                table1.AddCell(GetCell(endTime));
                table1.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime));
                doc.Add(table1);

                table = new PdfPTable(9);
                // Relative widths: 10 for the number, 40 for the time and 20 for each of the seven
                // values, 190 units shared across the page width.
                float[] wWith = { 10, 40, 20, 20, 20, 20, 20,20,20 };
                table.SetWidths(wWith);
                table.AddCell(GetCell(rowID));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    table.AddCell(GetCell(mColumnHeaderText[i]));
                doc.Add(table);

                for (int j = 0; j < lstDataModel.Count; j++)
                {
                    PdfPTable table2 = new PdfPTable(9);
                    float[] widths = { 10, 40, 20, 20, 20, 20, 20, 20, 20 };
                    table2.SetWidths(widths);
                    table2.AddCell(GetCell((j + 1).ToString()));
                    table2.AddCell(GetCell(lstDataModel[j].UpdateTime));
                    table2.AddCell(GetCell(lstDataModel[j].wdPV));
                    table2.AddCell(GetCell(lstDataModel[j].wdSV));
                    table2.AddCell(GetCell(lstDataModel[j].tmPV));
                    table2.AddCell(GetCell(lstDataModel[j].tmSV));  
                    table2.AddCell(GetCell(lstDataModel[j].bjState));
                    table2.AddCell(GetCell(lstDataModel[j].ctsn));
                    table2.AddCell(GetCell(lstDataModel[j].csn));
                    doc.Add(table2);
                }
                // Closing the document writes out what remains; the finally block closes the
                // stream on success and when the rethrow leaves early.
                doc.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// Public export entry: an empty collection returns with no file. Otherwise the header list
        /// is rebuilt from the grid columns in collection order and the writer is chosen by how the
        /// space-trimmed path ends. Only "xls", "XLS", "pdf" or "PDF" match exactly, so mixed-case
        /// endings or ".xlsx" write nothing.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int len = lstDataModel.Count;
            if (len <= 0)
                return;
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

            // Strips trailing spaces so a path like "data.pdf " still matches its ending.
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);
        }
        /// <summary>
        /// Takes the argument as a P0276DataModel, so any other type throws InvalidCastException,
        /// and copies all ten fields into a new record. The chart point is sent on the calling
        /// thread before the record is added on the grid's dispatcher. Dispatcher.Invoke waits for
        /// the add, so calls from one thread keep their order in the grid.
        /// </summary>
        public void AddData(object _object)
        {
            P0276DataModel mDataModel = new P0276DataModel();
            P0276DataModel Model = (P0276DataModel)_object;
            mDataModel.bjState = Model.bjState;
            // crm and cwbj are stored with the record but neither exporter writes them.
            mDataModel.crm = Model.crm;
            mDataModel.csn = Model.csn;
            mDataModel.cwbj = Model.cwbj;
            mDataModel.ctsn = Model.ctsn;
            mDataModel.tmPV = Model.tmPV;
            mDataModel.tmSV = Model.tmSV;
            mDataModel.wdSV = Model.wdSV;
            mDataModel.wdPV = Model.wdPV;
            mDataModel.UpdateTime = Model.UpdateTime;

            DataModel model = new DataModel();
            model.Date = DateTime.Parse(mDataModel.UpdateTime);
            model.Value1 = Convert.ToDouble(mDataModel.wdPV);
            dgtDataSource?.Invoke(model, 0);

            dataGrid.Dispatcher.Invoke(new Action(delegate
            {
                lstDataModel.Add(mDataModel);
            }));
        }
    }
}
