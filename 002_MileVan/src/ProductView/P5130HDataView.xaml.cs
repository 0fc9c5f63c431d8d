/*
 * Shows stored P5130DataModel readings in a data grid and exports them to .xls or .pdf. AddData
 * copies each incoming record, sends a time/wdPV point to the dgtDataSource callback, and appends
 * the copy to lstDataModel through the grid's dispatcher. SwitchDataDisplay replays all stored
 * rows to the callback with either wdPV or sdPV. ExportData has to run before the writers, because
 * it sets the label language and copies the grid's column headers into mColumnHeaderText, which
 * SafeDataToExcel and SafeDataToPdf both use. Each exported record carries six values: sdPV, sdSV,
 * wdPV, wdSV, rts and bjstatus.
 */
using log4net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Collections.ObjectModel;
using MileVan.ProductProtocol;
using MileVan.Model;
using iTextSharp.text;
using iTextSharp.text.pdf;
namespace MileVan.ProductView
{
    /// <summary>
    /// P5130HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class P5130HDataView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This is the grid's item source. Exports walk it in order, and its first and last
        /// UpdateTime serve as the start and end times.
        /// </summary>
        public ObservableCollection<P5130DataModel> lstDataModel = new ObservableCollection<P5130DataModel>();
        P5130DataModel mDataConfig = new P5130DataModel();
        public Byte iStationID = 0;
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        private string tempUnit = "℃";
        private string lightUnit = "级";
        private string TimeUnit = "min";
        private string HumUnit = "%RH";
        private string strDataDispType = "温度";
        /// <summary>
        /// The receiver for (DataModel, 0) chart points. If it is null, points are silently not
        /// sent.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        public P5130HDataView()
        {
            InitializeComponent();
            // Binding once here lets dispatcher-side adds and removes on lstDataModel show up in
            // the grid directly.
            this.dataGrid.ItemsSource = lstDataModel;
        }
        /// <summary>
        /// Sends one point per stored row, in list order. "温度" or "Temperature" picks wdPV; any
        /// other text picks sdPV.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            for (int i = 0; i < lstDataModel.Count; i++)
            {
                DataModel mDataModel = new DataModel();
                // An UpdateTime that DateTime.Parse cannot read throws here, after the earlier
                // rows have already been sent.
                mDataModel.Date = DateTime.Parse(lstDataModel[i].UpdateTime);
                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                    mDataModel.Value1 = Convert.ToDouble(lstDataModel[i].wdPV);
                else
                    mDataModel.Value1 = Convert.ToDouble(lstDataModel[i].sdPV);
                if (dgtDataSource != null)
                    dgtDataSource(mDataModel, 0);
            }
        }
        /// <summary>
        /// The workbook is assembled fully in memory before the file is created, so a failure while
        /// building writes nothing. Rows are split into sheets of at most 60000: 70000 rows give
        /// (69999 / 60000) + 1 = 2 sheets, with 60000 and 10000 rows.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int iTotalCount = lstDataModel.Count;
            // No rows means no workbook and no file.
            if (iTotalCount <= 0)
                return;

            //excel头
            HSSFWorkbook workbook = new HSSFWorkbook();
            DocumentSummaryInformation dsInfo = PropertySetFactory.CreateDocumentSummaryInformation();
            dsInfo.Company = "Example Instruments Co., Ltd.";
            workbook.DocumentSummaryInformation = dsInfo;

            // 摘要信息
            SummaryInformation sumInfo = PropertySetFactory.CreateSummaryInformation();
            sumInfo.Subject = devName+"历史数据";
            workbook.SummaryInformation = sumInfo;
            ICellStyle cellStyle = workbook.CreateCellStyle();
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            // (count - 1) / 60000 + 1 is a rounded-up sheet count; exactly 60000 rows still fit in
            // one sheet.
            for (int k = 0; k < ((iTotalCount - 1) / 60000 + 1); k++)
            {
                ISheet sheet1 = workbook.CreateSheet(devName + string.Format("第{0}页", k + 1));
                // The title spans columns 0 to 7, which matches the eight columns each data row
                // uses here.
                sheet1.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int rowIdx = 0;
                //标题
                NPOI.SS.UserModel.IRow row = sheet1.CreateRow(rowIdx);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = cellStyle;

                rowIdx++;
                row = sheet1.CreateRow(rowIdx);
                row.CreateCell(0).SetCellValue(sthDevName);
                row.GetCell(0).CellStyle = cellStyle;
                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = cellStyle;
                row.CreateCell(4).SetCellValue(sthOperator);
                row.GetCell(4).CellStyle = cellStyle;
                // The operator cell shows the current user ID.
                row.CreateCell(5).SetCellValue(ValsaZa.CommonInterface.UserID);
                row.GetCell(5).CellStyle = cellStyle;

                rowIdx++;
                row = sheet1.CreateRow(rowIdx);
                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = cellStyle;
                sheet1.AddMergedRegion(new CellRangeAddress(rowIdx, rowIdx, 1, 2));
                // The start and end cells on every sheet come from the whole list, not from that
                // sheet's slice.
                row.CreateCell(1).SetCellValue(lstDataModel[0].UpdateTime);
                row.GetCell(1).CellStyle = cellStyle;

                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = cellStyle;
                sheet1.AddMergedRegion(new CellRangeAddress(rowIdx, rowIdx, 5, 6));
                row.CreateCell(5).SetCellValue(lstDataModel[iTotalCount - 1].UpdateTime);
                row.GetCell(5).CellStyle = cellStyle;

                // Row 3 stays blank: headings go in row 4, and data begins in row 5.
                rowIdx += 2;
                row = sheet1.CreateRow(rowIdx);
                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = cellStyle;
                // The grid headings sit after the row-number heading, starting in column 1.
                // Without a prior ExportData call, mColumnHeaderText may be empty or stale.
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row.GetCell(i + 1).CellStyle = cellStyle;
                }

                // Rows remaining for sheet k, capped at 60000. With 70000 rows, k = 1 gives 70000
                // - 60000 = 10000.
                int curLineCount = lstDataModel.Count - k * 60000;
                if (curLineCount > 60000)
                    curLineCount = 60000;
                rowIdx++;
                for (int i = 0; i < curLineCount; i++)
                {
                    row = sheet1.CreateRow(rowIdx);
                    // Numbering starts again at 1 on each sheet.
                    row.CreateCell(0).SetCellValue((i + 1).ToString());
                    row.GetCell(0).CellStyle = cellStyle;

                    // i + k * 60000 is the record's index in the whole list. The six values fill
                    // columns 2 through 7 in this fixed order.
                    row.CreateCell(1).SetCellValue(lstDataModel[i + k * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = cellStyle;

                    row.CreateCell(2).SetCellValue(lstDataModel[i + k * 60000].sdPV);
                    row.GetCell(2).CellStyle = cellStyle;
                    row.CreateCell(3).SetCellValue(lstDataModel[i + k * 60000].sdSV);
                    row.GetCell(3).CellStyle = cellStyle;
                    row.CreateCell(4).SetCellValue(lstDataModel[i + k * 60000].wdPV);
                    row.GetCell(4).CellStyle = cellStyle;
                    row.CreateCell(5).SetCellValue(lstDataModel[i + k * 60000].wdSV);
                    row.GetCell(5).CellStyle = cellStyle;
                    row.CreateCell(6).SetCellValue(lstDataModel[i + k * 60000].rts);
                    row.GetCell(6).CellStyle = cellStyle;
                    row.CreateCell(7).SetCellValue(lstDataModel[i + k * 60000].bjstatus);
                    row.GetCell(7).CellStyle = cellStyle;
                    rowIdx++;
                }
            }
            // An existing file at this path is overwritten.
            using (FileStream stream = File.Create(filepath))
            {
                workbook.Write(stream);
            }
            workbook = null;
        }
        /// <summary>
        /// Created once per type from simfang.ttf in the application base directory, which
        /// therefore must exist. IDENTITY_H with embedding is what allows the Chinese labels to
        /// render in the PDF.
        /// </summary>
        static BaseFont BF_Light = BaseFont.CreateFont(AppDomain.CurrentDomain.SetupInformation.ApplicationBase
             + "/simfang.ttf", BaseFont.IDENTITY_H, true);
        iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9);

        /// <summary>
        /// Builds a cell in the shared 9-point font, centered both ways unless bCenter is false.
        /// </summary>
        private PdfPCell GetCell(string content, bool bCenter = true)
        {
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            }
            return cell;
        }

        /// <summary>
        /// Rebuilt from the grid's column headers on every ExportData call and read by both
        /// writers.
        /// </summary>
        private List<String> mColumnHeaderText = new List<string>();

        /// <summary>
        /// Chinese defaults; ExportData replaces them with English when the language setting is
        /// English.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";
        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";
        /// <summary>
        /// Output is a title table, a start/end time table, a heading table, then one single-row
        /// table per record, all in one document with no splitting. lstDataModel[0] throws on an
        /// empty list, so the count check in ExportData must come first.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                //设置纸张方向  Rectangle是一个矩形区域，这边是设置页面为一个矩形，你可以给这个矩形定义不同的尺寸
                Rectangle pageSize = new Rectangle(895, 1242); //page是自定义的一个矩形，页面  
                //设置纸张方向 
                Document doc = new Document(pageSize, 1, 1, 30, 30);

                //3.设置输出路径
                stream = new FileStream(filepath, FileMode.Create);
                // Ties the document to the stream; this has to happen before doc.Open.
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);

                //4.打开文档
                doc.Open();

                PdfPTable TitleTable = new PdfPTable(1);
                TitleTable.AddCell(GetCell(devName));
                doc.Add(TitleTable);

                // Relative widths: each time value gets double the width of its label.
                PdfPTable headerTable = new PdfPTable(4);
                float[] headerWidth = { 20f, 40f, 20f, 40f };
                headerTable.SetWidths(headerWidth);
                headerTable.AddCell(GetCell(startTime));
                headerTable.AddCell(GetCell(lstDataModel[0].UpdateTime));
                headerTable.AddCell(GetCell(endTime));
                headerTable.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime));
                doc.Add(headerTable);

                // Eight columns: the row number, UpdateTime, and the six values written per
                // record.
                PdfPTable itemTable = new PdfPTable(8);
                float[] itemWidth = { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f };
                itemTable.SetWidths(itemWidth);
                itemTable.AddCell(GetCell(rowID));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    itemTable.AddCell(GetCell(mColumnHeaderText[i]));
                doc.Add(itemTable);
                for (int i = 0; i < lstDataModel.Count; i++)
                {
                    // A separate table per record, using the same widths as the heading table so
                    // the columns stay aligned.
                    PdfPTable itemRows = new PdfPTable(8);
                    float[] rowWidth = { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f };
                    itemRows.SetWidths(rowWidth);
                    itemRows.AddCell(GetCell((i + 1).ToString()));
                    itemRows.AddCell(GetCell(lstDataModel[i].UpdateTime));
                    itemRows.AddCell(GetCell(lstDataModel[i].sdPV));
                    itemRows.AddCell(GetCell(lstDataModel[i].sdSV));
                    itemRows.AddCell(GetCell(lstDataModel[i].wdPV));
                    itemRows.AddCell(GetCell(lstDataModel[i].wdSV));
                    itemRows.AddCell(GetCell(lstDataModel[i].rts));
                    itemRows.AddCell(GetCell(lstDataModel[i].bjstatus));
                    doc.Add(itemRows);
                }
                doc.Close();
            }
            catch
            {
                // The exception propagates as is, and the finally block closes the stream either
                // way.
                throw;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// Returns early on an empty list. Otherwise it loads labels and headings, then writes .xls
        /// or .pdf depending on the path ending.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int iTotalCount = lstDataModel.Count;
            if (iTotalCount <= 0)
                return;
            mColumnHeaderText.Clear();

            // Only an English setting changes the labels, and nothing restores the Chinese text
            // afterwards, so once switched they stay English in this view.
            if (ValsaZa.CommonInterface.language.Equals("英文"))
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
            // Trailing spaces are removed first. The suffix must be all lower or all upper case:
            // "x.pdf" and "x.PDF" work, while "x.Pdf" writes nothing.
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);
        }

        /// <summary>
        /// The argument must be a P5130DataModel, or the cast throws. The chart point is always
        /// built from wdPV, independent of SwitchDataDisplay.
        /// </summary>
        public void AddData(object _object)
        {
            P5130DataModel mDataModel = new P5130DataModel();
            P5130DataModel mNewDataModel = (P5130DataModel)_object;
            mDataModel.sdPV = mNewDataModel.sdPV;
            mDataModel.sdSV = mNewDataModel.sdSV;
            mDataModel.wdPV = mNewDataModel.wdPV;
            mDataModel.wdSV = mNewDataModel.wdSV;
            // wdBits, sdBits and operatelog are kept on the stored row, but neither exporter
            // writes them.
            mDataModel.wdBits = mNewDataModel.wdBits;
            mDataModel.sdBits = mNewDataModel.sdBits;

            mDataModel.bjstatus = mNewDataModel.bjstatus;
            mDataModel.operatelog = mNewDataModel.operatelog;
            mDataModel.rts = mNewDataModel.rts;


            mDataModel.UpdateTime = mNewDataModel.UpdateTime;
            DataModel Model = new DataModel();
            // The parse runs before the add, so a bad UpdateTime throws and the row is not stored.
            Model.Date = DateTime.Parse(mDataModel.UpdateTime);
            Model.Value1 = Convert.ToDouble(mDataModel.wdPV);
            if (dgtDataSource != null)
                dgtDataSource(Model, 0);
            // The add is marshalled to the grid's UI thread, and the call blocks until it
            // finishes.
            dataGrid.Dispatcher.Invoke(new System.Action(delegate
            {
                lstDataModel.Add(mDataModel);
            }));
        }
        //删除数据信息
        private void dataGrid_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Shown on every right-button release over the grid, whether or not a row is selected.
            MessageBoxResult result = System.Windows.MessageBox.Show("Do You Delete Data Items?", "Warning", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                // A missing selection, or one of another type, becomes null through the cast and
                // yields -1, so the method returns without removing anything.
                int index = lstDataModel.IndexOf(dataGrid.SelectedItem as P5130DataModel);
                if (index < 0)
                    return;
                dataGrid.Dispatcher.Invoke(new System.Action(delegate
                {
                    lstDataModel.RemoveAt(index);
                }));
            }
        }
    }
}
