/*
 * Shows the history rows of one device type in a WPF grid, sends chosen readings to a chart
 * through a delegate, and exports the rows to .xls or PDF. AddData copies each incoming record
 * into the grid's collection on the UI thread and sends its wdPV reading as a chart point.
 * SwitchDataDisplay resends every stored row using another reading. ExportData fills the column
 * headers and label texts that both writers read, then picks a writer by the file ending. A
 * right-click on the grid asks for confirmation and deletes the selected row.
 */
using CustomControls;

using log4net;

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
using System.Windows.Input;


using iTextSharp.text;
using iTextSharp.text.pdf;

namespace MileVan.ProductView
{
    /// <summary>
    /// P4611HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class P4611HDataView : UserControl
    {

        /// <summary>
        /// Rows in arrival order. The constructor binds this collection as the grid's ItemsSource,
        /// so adds and removals appear at once. Its first and last entries give the start and end
        /// times in both exports.
        /// </summary>
        public ObservableCollection<P4611DataModel> lstDataModel = new ObservableCollection<P4611DataModel>();
        private P4611DataModel mDataConfig = new P4611DataModel();
        public byte iStationID = 0;
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        private string tempUnit = "℃";
        private string lightUnit = "级";
        private string TimeUnit = "min";
        private string HumUnit = "%RH";
        private string strDataDispType = "温度";
        /// <summary>
        /// Receives chart points: each carries a row's parsed UpdateTime and one reading, with 0 as
        /// the second argument. When null, points are built and then dropped.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        public P4611HDataView()
        {
            InitializeComponent();
            dataGrid.ItemsSource = lstDataModel;
        }

        /// <summary>
        /// 切换显示的曲线
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            // Replays every stored row as a point and picks the reading by name. "温度" or
            // "Temperature" gives wdPV, "CO2" gives co2PV and "O2" gives o2PV; any other name
            // falls back to hdPV. No reset is sent before the points, so the receiver gets the
            // whole history again on each call.
            for (int i = 0; i < lstDataModel.Count; i++)
            {
                var mData = new DataModel();
                // DateTime.Parse uses the current culture and throws FormatException on a time
                // string it cannot read, which stops the replay part-way.
                mData.Date = DateTime.Parse(lstDataModel[i].UpdateTime);
                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                {
                    mData.Value1 = Convert.ToDouble(lstDataModel[i].wdPV);
                }
                else if (dataName.Equals("CO2"))
                {
                    mData.Value1 = Convert.ToDouble(lstDataModel[i].co2PV);
                }
                else if (dataName.Equals("O2"))
                {
                    mData.Value1 = Convert.ToDouble(lstDataModel[i].o2PV);
                }
                else
                {
                    mData.Value1 = Convert.ToDouble(lstDataModel[i].hdPV);
                }
                if (dgtDataSource!=null)
                {
                    dgtDataSource(mData,0);
                }
            }
        }
        /// <summary>
        /// 保存历史数据 Excel
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            // Builds the whole workbook in memory and splits the rows into sheets of at most 60000
            // data rows, which keeps each sheet under the 65,536-row limit of the .xls format.
            // Header texts and labels come from fields that ExportData fills. A direct call before
            // any export therefore gets an empty header row and the default labels.
            int dCount = lstDataModel.Count;
            if (dCount <= 0)
            {
                return;
            }
            HSSFWorkbook workBook = new HSSFWorkbook();
            DocumentSummaryInformation info = PropertySetFactory.CreateDocumentSummaryInformation();
            info.Company = "Example Instruments";
            workBook.DocumentSummaryInformation = info;
            SummaryInformation infos = PropertySetFactory.CreateSummaryInformation();
            infos.Subject = devName + "历史数据";
            workBook.SummaryInformation = infos;

            //创建带格式的段落样式
            ICellStyle leftstyle = workBook.CreateCellStyle();
            //左对齐、居中等的设置跟ＷＯＲＤ表格一致
            leftstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            // Ceiling division. 125000 rows give (124999 / 60000) + 1 = 3 sheets holding 60000,
            // 60000 and 5000 rows, while exactly 60000 rows give 1 sheet.
            int pageCount = (dCount - 1) / 60000 + 1;
            for (int pointPage = 0; pointPage < pageCount; pointPage++)
            {
                ISheet sheet = workBook.CreateSheet(devName + string.Format("第{0}页", pointPage + 1));
                // The title in row 0 spans columns 0 to 7.
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                int pointLine = 0;
                //设置标题
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(pointLine);
                row.CreateCell(0).SetCellValue(devName);
                row.GetCell(0).CellStyle = leftstyle;
                pointLine++;

                // Row 1 puts the device label and name in columns 0-1, and the operator label with
                // CommonInterface.UserID in columns 4-5.
                row = sheet.CreateRow(pointLine);
                row.CreateCell(0).SetCellValue(sthDevName);
                row.GetCell(0).CellStyle = leftstyle;
                row.CreateCell(1).SetCellValue(devName);
                row.GetCell(1).CellStyle = leftstyle;
                row.CreateCell(4).SetCellValue(sthOperator);
                row.GetCell(4).CellStyle = leftstyle;
                row.CreateCell(5).SetCellValue(CommonInterface.UserID);
                row.GetCell(5).CellStyle = leftstyle;
                pointLine++;

                // Row 2 shows the first and last timestamps of the whole list, not of this sheet's
                // slice, so every sheet shows the same span. The values are merged over columns
                // 1-2 and 5-6.
                row = sheet.CreateRow(pointLine);
                row.CreateCell(0).SetCellValue(startTime);
                row.GetCell(0).CellStyle = leftstyle;
                sheet.AddMergedRegion(new CellRangeAddress(pointLine, pointLine, 1, 2));
                row.CreateCell(1).SetCellValue(this.lstDataModel[0].UpdateTime);
                row.GetCell(1).CellStyle = leftstyle;
                row.CreateCell(4).SetCellValue(endTime);
                row.GetCell(4).CellStyle = leftstyle;
                sheet.AddMergedRegion(new CellRangeAddress(pointLine, pointLine, 5, 6));
                row.CreateCell(5).SetCellValue(lstDataModel[dCount - 1].UpdateTime);
                row.GetCell(5).CellStyle = leftstyle;
                // Stepping by 2 leaves row 3 empty, so the header row is row 4 and the data starts
                // at row 5.
                pointLine += 2;

                row = sheet.CreateRow(pointLine);
                row.CreateCell(0).SetCellValue(rowID);
                row.GetCell(0).CellStyle = leftstyle;
                // Headers start at column 1, after the sequence-number column. The data cells use
                // fixed columns 1-10, so the headers match only when the grid's columns run
                // UpdateTime, wdPV, wdSV, co2PV, co2SV, o2PV, o2SV, hdPV, rts, bjstatus.
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                {
                    row.CreateCell(i + 1).SetCellValue(mColumnHeaderText[i]);
                    row.GetCell(i + 1).CellStyle = leftstyle;
                }
                // Rows left for this sheet, capped at 60000. For the third sheet of 125000 rows
                // this is 125000 - 2 * 60000 = 5000.
                int pointNumber = lstDataModel.Count - pointPage * 60000;
                if (pointNumber > 60000)
                    pointNumber = 60000;
                pointLine++;
                for (int i = 0; i < pointNumber; i++)
                {
                    row = sheet.CreateRow(pointLine);
                    // The sequence number restarts at 1 on each sheet, while the list index is
                    // offset by pointPage * 60000.
                    row.CreateCell(0).SetCellValue((i + 1).ToString());
                    row.GetCell(0).CellStyle = leftstyle;
                    row.CreateCell(1).SetCellValue(lstDataModel[i + pointPage * 60000].UpdateTime);
                    row.GetCell(1).CellStyle = leftstyle;
                    row.CreateCell(2).SetCellValue(lstDataModel[i + pointPage * 60000].wdPV);
                    row.GetCell(2).CellStyle = leftstyle;
                    row.CreateCell(3).SetCellValue(lstDataModel[i + pointPage * 60000].wdSV);
                    row.GetCell(3).CellStyle = leftstyle;
                    row.CreateCell(4).SetCellValue(lstDataModel[i + pointPage * 60000].co2PV);
                    row.GetCell(4).CellStyle = leftstyle;
                    row.CreateCell(5).SetCellValue(this.lstDataModel[i + pointPage * 60000].co2SV);
                    row.GetCell(5).CellStyle = leftstyle;
                    row.CreateCell(6).SetCellValue(this.lstDataModel[i + pointPage * 60000].o2PV);
                    row.GetCell(6).CellStyle = leftstyle;
                    row.CreateCell(7).SetCellValue(this.lstDataModel[i + pointPage * 60000].o2SV);
                    row.GetCell(7).CellStyle = leftstyle;
                    row.CreateCell(8).SetCellValue(this.lstDataModel[i + pointPage * 60000].hdPV);
                    row.GetCell(8).CellStyle = leftstyle;
                    row.CreateCell(9).SetCellValue(this.lstDataModel[i + pointPage * 60000].rts);
                    row.GetCell(9).CellStyle = leftstyle;
                    row.CreateCell(10).SetCellValue(this.lstDataModel[i + pointPage * 60000].bjstatus);
                    row.GetCell(10).CellStyle = leftstyle;
                    pointLine++;
                }
            }
            // File.Create replaces any existing file, and the data reaches disk only here.
            using (FileStream stream = File.Create(filepath))
            {
                workBook.Write(stream);
            }
            workBook = null;
        }
        /// <summary>
        /// Shared by all instances and loaded once from simfang.ttf in the application base
        /// directory, with Identity-H encoding and embedding. If the font cannot be loaded, the
        /// static initializer throws a TypeInitializationException and the class cannot be
        /// constructed.
        /// </summary>
        static BaseFont BF_Light = BaseFont.CreateFont($"{AppDomain.CurrentDomain.SetupInformation.ApplicationBase}/simfang.ttf", BaseFont.IDENTITY_H, true);
        /// <summary>
        /// Nine-point font used for every PDF cell.
        /// </summary>
        iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9f);
        /// <summary>
        /// Wraps text in a Phrase using mFont and centres it both ways when bCenter is true. Every
        /// caller here passes true.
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
        List<string> mColumnHeaderText = new List<string>();
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        /// <summary>
        /// Writes the rows to a PDF on 895 x 1242 point pages with 1-point side margins and
        /// 30-point top and bottom margins. The content is a stack of separate tables: a one-cell
        /// title, a four-cell time span, an 11-column header, and one 11-column table per row. The
        /// columns line up only because every table uses the same widths. The list must be
        /// non-empty, which ExportData checks.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle pageSize = new Rectangle(895, 1242);

                Document doc = new Document(pageSize, 1f, 1f, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                // The writer ties the document to the stream. Open must come after this and before
                // any Add.
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);

                doc.Open();

                PdfPTable table = new PdfPTable(1);
                table.AddCell(GetCell(devName, true));
                doc.Add(table);

                PdfPTable tableTime = new PdfPTable(4);
                float[] widths = new float[] { 20f, 40f, 20f, 40f };
                // Relative widths out of 120: each label takes a sixth of the page width and each
                // timestamp a third.
                tableTime.SetWidths(widths);
                tableTime.AddCell(GetCell(startTime, true));
                tableTime.AddCell(GetCell(lstDataModel[0].UpdateTime, true));
                tableTime.AddCell(GetCell(endTime, true));
                tableTime.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime, true));
                doc.Add(tableTime);

                // Eleven columns means the sequence number plus ten grid headers. With any other
                // header count, the header cells no longer match the data columns below.
                PdfPTable tableData = new PdfPTable(11);
                // Relative widths total 230: 10 for the sequence number, 40 for the time and 20
                // for each of the nine readings.
                float[] widths2 = new float[] { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f};
                tableData.SetWidths(widths2);
                tableData.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    tableData.AddCell(GetCell(mColumnHeaderText[i], true));

                doc.Add(tableData);

                for (int i = 0; i < lstDataModel.Count; i++)
                {
                    // widths3 repeats widths2, so each row's table stays aligned with the header
                    // table.
                    PdfPTable tableContent = new PdfPTable(11);
                    float[] widths3 = new float[] { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                    tableContent.SetWidths(widths3);
                    tableContent.AddCell(GetCell((i + 1).ToString(), true));
                    tableContent.AddCell(GetCell(lstDataModel[i].UpdateTime, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].wdPV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].wdSV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].co2PV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].co2SV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].o2PV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].o2SV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].hdPV, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].rts, true));
                    tableContent.AddCell(GetCell(lstDataModel[i].bjstatus, true));

                    doc.Add(tableContent);
                }
                // Close finishes the document. The finally block closes the stream even when an
                // exception escaped earlier, and the catch rethrows that exception unchanged.
                doc.Close();
            }
            catch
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
        /// Returns at once on an empty list. Otherwise it refreshes the header texts from the grid
        /// and calls the writer whose extension matches the path.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int dCount = lstDataModel.Count;
            if (dCount <= 0)
                return;
            mColumnHeaderText.Clear();
            // When the language is "英文" the labels switch to English. Nothing here switches them
            // back, so later exports from this instance stay English.
            if (CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
            }
            //读取表头
            for (int ColumnNum = 0; ColumnNum < dataGrid.Columns.Count; ColumnNum++)
            {
                // Headers follow the grid's current column order. Header.ToString() throws if a
                // column has no header.
                mColumnHeaderText.Add(dataGrid.Columns[ColumnNum].Header.ToString());
            }

            // Trailing spaces are trimmed, so "a.xls " still matches. Only all-lowercase or
            // all-caps endings match, with no dot required: "a.Xls" exports nothing.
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

        /// <summary>
        /// The object must be a P4611DataModel, or the cast throws. Its fields are copied into a
        /// fresh instance, so later changes to the passed object do not reach the grid row. The
        /// Bits fields are kept but no export writes them.
        /// </summary>
        public void AddData(object _object)
        {
            P4611DataModel mDataModel = new P4611DataModel();
            P4611DataModel addDataModel = (P4611DataModel)_object;


            mDataModel.wdPV = addDataModel.wdPV;
            mDataModel.wdSV = addDataModel.wdSV;
            mDataModel.co2PV = addDataModel.co2PV;
            mDataModel.co2SV = addDataModel.co2SV;
            mDataModel.wdBits = addDataModel.wdBits;
            mDataModel.co2Bits = addDataModel.co2Bits;
            mDataModel.bjstatus = addDataModel.bjstatus;
            mDataModel.o2PV = addDataModel.o2PV;
            mDataModel.o2SV = addDataModel.o2SV;
            mDataModel.hdPV = addDataModel.hdPV;
            mDataModel.o2Bits = addDataModel.o2Bits;
            mDataModel.rts = addDataModel.rts;
            mDataModel.UpdateTime = addDataModel.UpdateTime;
            DataModel mData = new DataModel();
            // The chart point always uses wdPV here, whichever reading SwitchDataDisplay last
            // chose.
            mData.Date = DateTime.Parse(mDataModel.UpdateTime);
            mData.Value1 = Convert.ToDouble(mDataModel.wdPV);
            // The delegate runs on the caller's thread, before the row reaches the grid.
            if (dgtDataSource != null)
            {
                dgtDataSource(mData,0);
            }
            // The bound collection may only change on the UI thread. Invoke blocks the caller
            // until the row is added.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstDataModel.Add(mDataModel);
            }));
        }

        /// <summary>
        /// Removes the selected row only when OK is chosen. Only the grid list changes: nothing is
        /// sent to the chart receiver.
        /// </summary>
        private void dataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

            var result = MessageBox.Show("Do You Delete Data Items?", "Warning", MessageBoxButton.OKCancel);
            if (MessageBoxResult.OK == result)
            {
                // An empty or foreign selection yields null from the as-cast, and IndexOf returns
                // -1 for it when the list holds no null, which ends the handler.
                int index = lstDataModel.IndexOf(dataGrid.SelectedItem as P4611DataModel);
                if (index < 0)
                    return;
                this.dataGrid.Dispatcher.Invoke(new Action(() =>
                {
                    lstDataModel.RemoveAt(index);
                }));
            }

        }
    }
}
