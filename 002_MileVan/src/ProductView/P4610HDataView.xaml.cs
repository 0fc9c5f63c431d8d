/*
 * Shows history records in a grid, feeds chart points to a receiver, and writes the records out as
 * .xls or .pdf reports. AddData copies each incoming record, sends its temperature as a point, and
 * appends the copy on the grid's dispatcher. SwitchDataDisplay resends all stored records for a
 * quantity chosen by name. ExportData checks the list, sets label language, snapshots the grid's
 * headers into mColumnHeaderText and calls SafeDataToExcel or SafeDataToPdf, which both depend on
 * that prepared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Timers;
using CustomControls;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using Font = iTextSharp.text.Font;

namespace MileVan.ProductView
{
    /// <summary>
    /// P4610HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class P4610HDataView : UserControl
    {
        #region 公有成员
        /// <summary>
        /// Grid source, bound in the constructor, and the only record store the exports read. Its
        /// first and last entries give the reported time range.
        /// </summary>
        public ObservableCollection<MileVan.Model.P4610DataModel> lstDataModel = new ObservableCollection<MileVan.Model.P4610DataModel>();

        private MileVan.Model.P4610DataModel mDataConfig = new Model.P4610DataModel();//该工站DataConfig配置缓存

        public byte iStationID = 0;//工站号  
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        string tempUnit = "℃";
        string lightUnit = "级";
        string TimeUnit = "min";
        string HumUnit = "%RH";
        string strDataDispType = "温度";
        /// <summary>
        /// Chart receiver, called with a point and 0 by SwitchDataDisplay and AddData, and skipped
        /// while null.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;

        /// <summary>
        /// Shared by all instances and built on first use from simfang.ttf beside the executable,
        /// embedded with Identity-H so Chinese text can be drawn. A failure here stops the type
        /// from initialising.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        /// <summary>
        /// Font applied by GetCell to every PDF cell, at 9 points.
        /// </summary>
        private Font mFont = new Font(BF_Light, 9);
        /// <summary>
        /// Header snapshot that ExportData takes from the grid. The writers place it after the
        /// serial heading, shifting each grid column one to the right.
        /// </summary>
        List<string> mColumnHeaderText = new List<string>();
        /// <summary>
        /// Label texts written into the heading rows of both reports. ExportData overwrites them
        /// with English when the language is English, and they are never restored afterwards.
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        #endregion

        #region 属性

        public P4610HDataView()
        {
            InitializeComponent();
            // Once bound, every Add to the list appears in the grid as a row.
            dataGrid.ItemsSource = lstDataModel;
        }
        #endregion
        #region 切换数据显示
        /// <summary>
        /// Sends each stored record, in order, as a point for the named quantity. "温度" or
        /// "Temperature" picks wdPV, "CO2" picks co2PV, and "O2" picks o2PV. Anything else, for
        /// example "Humidity", picks hdPV.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            for (int iCount = 0; iCount < lstDataModel.Count; iCount++)
            {
                DataModel curDataModel = new DataModel();
                // An unreadable UpdateTime, or a value that is not a number, throws and stops the
                // loop. Points already sent remain with the receiver.
                curDataModel.Date = DateTime.Parse(lstDataModel[iCount].UpdateTime);
                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                    curDataModel.Value1 = Convert.ToDouble(lstDataModel[iCount].wdPV);
                else if (dataName.Equals("CO2"))
                    curDataModel.Value1 = Convert.ToDouble(lstDataModel[iCount].co2PV);
                else if (dataName.Equals("O2"))
                    curDataModel.Value1 = Convert.ToDouble(lstDataModel[iCount].o2PV);
                else
                    curDataModel.Value1 = Convert.ToDouble(lstDataModel[iCount].hdPV);
                if (dgtDataSource != null)
                    dgtDataSource(curDataModel, 0);
            }
        }
        #endregion
        #region 导出数据到EXCEL
        /// <summary>
        /// Writes the records to an .xls workbook, split into sheets of at most 60000 records, each
        /// with its own heading block and header row. It relies on ExportData for headers and
        /// labels, and it saves to disk only once at the end.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int iCount = lstDataModel.Count;
            if (iCount <= 0)
                return;
            var workbook = new HSSFWorkbook();

            DocumentSummaryInformation dsf = PropertySetFactory.CreateDocumentSummaryInformation();
            dsf.Company = "示例仪器厂";
            workbook.DocumentSummaryInformation = dsf;

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;

            ICellStyle style = workbook.CreateCellStyle();
            //水平居中对齐
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;

            // Number of sheets, rounded up. For 180000 records this is 179999 / 60000 + 1 = 3; for
            // 60001 it is 2, and the second sheet gets one row.
            for (int page = 0; page < (iCount - 1) / 60000 + 1; page++)
            {
                ISheet sheet = workbook.CreateSheet(devName + string.Format("第{0}页", page + 1));
                // The device name is centred across columns 0 to 7 of row 0.
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
 
                int offset = 0;

                IRow rowDevName = sheet.CreateRow(offset);
                rowDevName.CreateCell(0).SetCellValue(devName);
                rowDevName.GetCell(0).CellStyle = style;
                offset++;
                rowDevName = sheet.CreateRow(offset);
                rowDevName.CreateCell(0).SetCellValue(sthDevName);
                rowDevName.GetCell(0).CellStyle = style;
                rowDevName.CreateCell(1).SetCellValue(devName);
                rowDevName.GetCell(1).CellStyle = style;   
                rowDevName.CreateCell(4).SetCellValue(sthOperator);
                rowDevName.GetCell(4).CellStyle = style; 
                // Row 1 shows the device-name label and name, then the operator label and the
                // current user ID in columns 4 and 5.
                rowDevName.CreateCell(5).SetCellValue(ValsaZa.CommonInterface.UserID);
                rowDevName.GetCell(5).CellStyle = style;
                offset++;
                rowDevName = sheet.CreateRow(offset);
                rowDevName.CreateCell(0).SetCellValue(startTime);
                rowDevName.GetCell(0).CellStyle = style;
                // Row 2 gives the first and last times of the entire list, repeated unchanged on
                // every sheet.
                sheet.AddMergedRegion(new CellRangeAddress(offset, offset, 1, 2));
                rowDevName.CreateCell(1).SetCellValue(lstDataModel[0].UpdateTime);
                rowDevName.GetCell(1).CellStyle = style;
                rowDevName.CreateCell(4).SetCellValue(endTime);
                rowDevName.GetCell(4).CellStyle = style;
                sheet.AddMergedRegion(new CellRangeAddress(offset, offset, 5, 6));
                rowDevName.CreateCell(5).SetCellValue(lstDataModel[iCount - 1].UpdateTime);
                rowDevName.GetCell(5).CellStyle = style;
                // Row 3 is left blank, the header goes on row 4, and records begin on row 5.
                offset += 2;
                IRow headerRow = sheet.CreateRow(offset);
                headerRow.CreateCell(0).SetCellValue(rowID);
                headerRow.GetCell(0).CellStyle = style;
                for (int j = 0; j < mColumnHeaderText.Count; j++)
                {
                    headerRow.CreateCell(j + 1).SetCellValue(mColumnHeaderText[j]);
                    headerRow.GetCell(j + 1).CellStyle = style;
                }
                // This sheet's share of records. With 180000 records the third sheet gets 180000 -
                // 120000 = 60000, and the cap of 60000 applies only while more remain.
                int curCSV = iCount - page * 60000;
                if (curCSV > 60000)
                    curCSV = 60000;
                offset++;
                for (int i = 0; i < curCSV; i++)
                {
                    IRow dataRow = sheet.CreateRow(offset);

                    // The serial number is per sheet, not global; record i + page * 60000 is the
                    // one shown. For example, the tenth row of sheet 3 holds record 120009.
                    dataRow.CreateCell(0).SetCellValue((i + 1).ToString());
                    dataRow.GetCell(0).CellStyle = style;
                    dataRow.CreateCell(1).SetCellValue(lstDataModel[i + page * 60000].UpdateTime);
                    dataRow.GetCell(1).CellStyle = style;
                    dataRow.CreateCell(2).SetCellValue(lstDataModel[i + page * 60000].wdPV);
                    dataRow.GetCell(2).CellStyle = style;
                    dataRow.CreateCell(3).SetCellValue(lstDataModel[i + page * 60000].wdSV);
                    dataRow.GetCell(3).CellStyle = style;
                    dataRow.CreateCell(4).SetCellValue(lstDataModel[i + page * 60000].co2PV);
                    dataRow.GetCell(4).CellStyle = style;
                    dataRow.CreateCell(5).SetCellValue(lstDataModel[i + page * 60000].co2SV);
                    dataRow.GetCell(5).CellStyle = style;
                    dataRow.CreateCell(6).SetCellValue(lstDataModel[i + page * 60000].o2PV);
                    dataRow.GetCell(6).CellStyle = style;
                    dataRow.CreateCell(7).SetCellValue(lstDataModel[i + page * 60000].o2SV);
                    dataRow.GetCell(7).CellStyle = style;
                    dataRow.CreateCell(8).SetCellValue(lstDataModel[i + page * 60000].hdPV);
                    dataRow.GetCell(8).CellStyle = style;
                    dataRow.CreateCell(9).SetCellValue(lstDataModel[i + page * 60000].rts);
                    dataRow.GetCell(9).CellStyle = style;
                    dataRow.CreateCell(10).SetCellValue(lstDataModel[i + page * 60000].bjState);
                    dataRow.GetCell(10).CellStyle = style; 
                    offset++;
                } 
            }
       
            // Any file already at the path is replaced.
            using (FileStream stream = new FileStream(filepath, FileMode.Create))
            {
                workbook.Write(stream);
            }
            workbook = null;
        }
 
        /// <summary>
        /// Makes a PDF cell in the embedded font. With bCenter left true, as all callers here pass,
        /// the text is centred vertically and horizontally.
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
        /// Draws the report as stacked tables: title, time range, header and then one table per
        /// record. It reads the first record immediately, so it depends on ExportData's empty-list
        /// check.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                // Page of 895 by 1242 points, with 1-point left and right margins and 30-point top
                // and bottom margins.
                Rectangle rec = new Rectangle(895, 1242);
                Document doc = new Document(rec, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, stream);
                doc.Open();
                // A single column lets the device name use the whole page width.
                PdfPTable table = new PdfPTable(1);
                table.AddCell(GetCell(devName, true));
                doc.Add(table);
                PdfPTable table1 = new PdfPTable(4);
                //设置各列单元格宽度
                float[] widths = { 20f, 40f, 20f, 40f };
                // Each time value is given 40 parts, twice the width of its 20-part label.
                table1.SetWidths(widths);
                table1.AddCell(GetCell(startTime, true));
                table1.AddCell(GetCell(lstDataModel[0].UpdateTime, true));
                table1.AddCell(GetCell(endTime, true));
                table1.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime, true));
                doc.Add(table1);
                
                //设置表格为10列
                PdfPTable table2 = new PdfPTable(11);
                //设置各列单元格宽度
                float[] widths1 = { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                // Eleven relative widths: the serial column gets 10, the time column 40, and the
                // nine value columns 20 each. The header row is rowID plus the grid headers; each
                // data row below has exactly 11 cells.
                table2.SetWidths(widths1);
                table2.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    table2.AddCell(GetCell(mColumnHeaderText[i], true));
                doc.Add(table2);
                for (int i = 0; i < lstDataModel.Count; i++)
                {
                    // A separate one-row table per record, with identical widths, keeps the
                    // columns aligned under the header table.
                    PdfPTable table4 = new PdfPTable(11);
                    float[] widths2 = { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                    table4.SetWidths(widths2);
                    table4.AddCell(GetCell((i + 1).ToString(), true));
                    table4.AddCell(GetCell(lstDataModel[i].UpdateTime, true));
                    table4.AddCell(GetCell(lstDataModel[i].wdPV, true));
                    table4.AddCell(GetCell(lstDataModel[i].wdSV, true));
                    table4.AddCell(GetCell(lstDataModel[i].co2PV, true));
                    table4.AddCell(GetCell(lstDataModel[i].co2SV, true));
                    table4.AddCell(GetCell(lstDataModel[i].o2PV, true));
                    table4.AddCell(GetCell(lstDataModel[i].o2SV, true));
                    table4.AddCell(GetCell(lstDataModel[i].hdPV, true));
                    table4.AddCell(GetCell(lstDataModel[i].rts, true));
                    table4.AddCell(GetCell(lstDataModel[i].bjState, true));
                    doc.Add(table4);
                }

                // Closing the document completes the file. The exception is rethrown as is, and
                // the stream is closed in every case.
                doc.Close();
            }
            catch (Exception ex) { throw; }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        #endregion
        #region 导出数据
        /// <summary>
        /// Starts a report. It returns quietly if there are no records, refreshes labels and
        /// headers, and dispatches on the file suffix.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {
            int iCount = lstDataModel.Count;
            if (iCount <= 0)
                return;
            mColumnHeaderText.Clear();
            // English labels are used only when the setting is exactly "英文".
            if (ValsaZa.CommonInterface.language.Equals("英文"))
            {
                startTime = "Start Time";
                endTime = "End Time";
                rowID = "Number";
                sthDevName = "Equipment Name";
                sthOperator = "Operator";
                 
            }
            // The header list is rebuilt from the grid's current columns on each call, after being
            // cleared.
            for (int i = 0; i < dataGrid.Columns.Count; i++)
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());

            // Trailing spaces are stripped so that a suffix such as "data.xls " still matches.
            filepath = filepath.TrimEnd(" ".ToCharArray());
            // Only lower-case or upper-case suffixes match. "data.Pdf" and other suffixes produce
            // no file.
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);

        }
        #endregion

        #region 添加一条新数据
        /// <summary>
        /// Accepts one record and plots its temperature before adding it to the grid. Passing any
        /// other type makes the cast throw.
        /// </summary>
        public void AddData(object _object)
        {
            Model.P4610DataModel mDataModel = new Model.P4610DataModel();
            // Source record. Its fields are copied one by one into the new object, so the list
            // never holds the caller's instance.
            Model.P4610DataModel mDataModel1 = (Model.P4610DataModel)(_object);


            mDataModel.wdUnit = mDataModel1.wdUnit;
            mDataModel.wdBits = mDataModel1.wdBits;
            mDataModel.co2Unit = mDataModel1.co2Unit;
            mDataModel.co2Bits = mDataModel1.co2Bits;
            mDataModel.o2Unit = mDataModel1.o2Unit;
            mDataModel.o2Bits = mDataModel1.o2Bits;
            mDataModel.hdUnit = mDataModel1.hdUnit;
            mDataModel.hdBits = mDataModel1.hdBits;
            mDataModel.wdPV = mDataModel1.wdPV;
            mDataModel.wdSV = mDataModel1.wdSV;
            mDataModel.co2PV = mDataModel1.co2PV;
            mDataModel.co2SV = mDataModel1.co2SV;
            mDataModel.o2PV = mDataModel1.o2PV;
            mDataModel.o2SV = mDataModel1.o2SV;
            mDataModel.hdPV = mDataModel1.hdPV;
            mDataModel.rts = mDataModel1.rts;
            mDataModel.bjState = mDataModel1.bjState;
            mDataModel.UpdateTime = mDataModel1.UpdateTime;
            DataModel curDataModel = new DataModel();
            curDataModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            // The point always carries wdPV, independent of the quantity chosen in
            // SwitchDataDisplay.
            curDataModel.Value1 = Convert.ToDouble(mDataModel.wdPV);
            if (dgtDataSource != null)
                dgtDataSource(curDataModel, 0);
            // Invoke runs the add on the grid's UI thread and waits for it, since a bound
            // collection may only be changed from that thread.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstDataModel.Add(mDataModel);

            }), new object[0]);
        }
        #endregion
    }
}
