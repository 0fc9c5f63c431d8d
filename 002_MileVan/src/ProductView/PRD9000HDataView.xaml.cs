/*
 * Backs a WPF view that lists PRD9000 history records in a data grid and exports them as an .xls
 * workbook or a PDF. Records enter lstDataModel through AddData, which also sends each record's
 * time and wdPV value to the dgtDataSource callback; SwitchDataDisplay replays the whole list into
 * that callback. ExportData fills mColumnHeaderText from the grid headers and sets the label
 * language before calling either writer, so the writers depend on it running first.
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
    /// PRD9000HDataView.xaml 的交互逻辑
    /// </summary>
    public partial class PRD9000HDataView : UserControl
    {
        /// <summary>
        /// Static and shared by all instances: simfang.ttf from the application base folder,
        /// embedded with Identity-H encoding for Chinese glyphs. A missing file makes the type
        /// initializer throw.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont(string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
        /// <summary>
        /// Grid source. Exports write rows in this order and take the first and last items as the
        /// start and end times.
        /// </summary>
        public ObservableCollection<PRD9000DataModel> lstDataModel = new ObservableCollection<PRD9000DataModel>();
        PRD9000DataModel mDataConfig = new PRD9000DataModel();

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
        /// Callback given a DataModel (time and wdPV) and series index 0. It is skipped when null.
        /// </summary>
        public HDataReceiveDelegate dgtDataSource = null;
        private iTextSharp.text.Font mFont = new iTextSharp.text.Font(BF_Light, 9);

        /// <summary>
        /// Filled by ExportData from the grid headers. The list is cleared first so repeated
        /// exports do not stack headers.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();

        /// <summary>
        /// Chinese header labels, which ExportData replaces with English when the language setting
        /// is "英文". Nothing switches them back.
        /// </summary>
        string startTime = "起始时间";
        string endTime = "终止时间";
        string rowID = "序号";
        string sthDevName = "设备名称";
        string sthOperator = "操作人";

        public PRD9000HDataView()
        {
            InitializeComponent();
            // Items added to lstDataModel appear in the grid with no extra refresh.
            dataGrid.ItemsSource = lstDataModel;
        }


        /// <summary>
        /// The argument is unused. Each stored record goes to the callback in list order, with wdPV
        /// as its value. A record whose time or wdPV text will not parse throws and stops the loop.
        /// </summary>
        public void SwitchDataDisplay(string dataName)
        {
            for (int i = 0; i < lstDataModel.Count; i++)
            {
                DataModel dataModel = new DataModel();
                dataModel.Date = DateTime.Parse(lstDataModel[i].UpdateTime);
                dataModel.Value1 = Convert.ToDouble(lstDataModel[i].wdPV);
                if (dgtDataSource != null) dgtDataSource(dataModel, 0);

            }
        }



        /// <summary>
        /// Builds an .xls workbook with up to 60000 data rows per sheet and writes it to filepath,
        /// overwriting any existing file. It returns without writing when the list is empty.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int maxrow = lstDataModel.Count;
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

            // Sheet count by ceiling division: 1 to 60000 records give 1 sheet, and 60001 to
            // 120000 give 2.
            int sheetsize = (maxrow - 1) / 60000 + 1;

            int i, j;
            int irow;
            int startrow;
            ISheet sheet;

            for (i = 0; i < sheetsize; i++)
            {

                // Sheet names join the device name with a 1-based page number.
                sheet = workbook.CreateSheet(devName + string.Format("第{0}页", i + 1));

                // 标题栏合并单元格
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));
                #region 创建标题栏
                // Fixed header block: row 0 holds the device name, row 1 the device and operator
                // labels, row 2 the start and end times, row 3 is blank and row 4 holds the column
                // headers.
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
                // These merges make the time values span columns 1–2 and 5–6. Both times come from
                // the whole list, so every sheet repeats the same range.
                sheet.AddMergedRegion(new CellRangeAddress(irow, irow, 1, 2));
                headerRow.CreateCell(1).SetCellValue(lstDataModel[0].UpdateTime);
                headerRow.GetCell(1).CellStyle = cstyle;

                headerRow.CreateCell(4).SetCellValue(endTime);
                headerRow.GetCell(4).CellStyle = cstyle;
                sheet.AddMergedRegion(new CellRangeAddress(irow, irow, 5, 6));
                headerRow.CreateCell(5).SetCellValue(lstDataModel[maxrow - 1].UpdateTime);
                headerRow.GetCell(5).CellStyle = cstyle;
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

                // Remaining records, capped at 60000. With 70000 records, sheet 2 (i = 1) gets
                // 70000 - 60000 = 10000.
                startrow = maxrow - i * 60000;
                if (startrow > 60000) startrow = 60000;

                irow++;

                for (j = 0; j < startrow; j++)
                {

                    headerRow = sheet.CreateRow(irow);
                    // The number shown is the position within the sheet, so it restarts at 1 on
                    // each sheet, while the record index is j + i * 60000.
                    headerRow.CreateCell(0).SetCellValue((j + 1).ToString());
                    headerRow.GetCell(0).CellStyle = cstyle;

                    // Data cells follow a fixed field order from UpdateTime to csn across columns
                    // 1 to 8, while the header row uses grid header order. The two match only if
                    // the grid columns use the same order.
                    headerRow.CreateCell(1).SetCellValue(lstDataModel[j + i * 60000].UpdateTime);
                    headerRow.GetCell(1).CellStyle = cstyle;

                    headerRow.CreateCell(2).SetCellValue(lstDataModel[j + i * 60000].wdPV);
                    headerRow.GetCell(2).CellStyle = cstyle;
                    headerRow.CreateCell(3).SetCellValue(lstDataModel[j + i * 60000].wdSV);
                    headerRow.GetCell(3).CellStyle = cstyle;
                    headerRow.CreateCell(4).SetCellValue(lstDataModel[j + i * 60000].tmPV);
                    headerRow.GetCell(4).CellStyle = cstyle;
                    headerRow.CreateCell(5).SetCellValue(lstDataModel[j + i * 60000].tmSV);
                    headerRow.GetCell(5).CellStyle = cstyle;
                    headerRow.CreateCell(6).SetCellValue(lstDataModel[j + i * 60000].rts);
                    headerRow.GetCell(6).CellStyle = cstyle;
                    headerRow.CreateCell(7).SetCellValue(lstDataModel[j + i * 60000].ctsn);
                    headerRow.GetCell(7).CellStyle = cstyle;
                    headerRow.CreateCell(8).SetCellValue(lstDataModel[j + i * 60000].csn);
                    headerRow.GetCell(8).CellStyle = cstyle;
                    irow++;
                }


            }

            // File.Create replaces any existing file, and disposing the stream closes it even when
            // Write fails.
            using (var file = File.Create(filepath))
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
            // Wraps the text in a Phrase with the shared 9-point font. With bCenter true, the cell
            // is centered both ways.
            PdfPCell cell = new PdfPCell(new Phrase(content, mFont));
            if (bCenter)
            {
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
            }
            return cell;
        }

        /// <summary>
        /// Writes a PDF on an 895×1242-point page with 1-point side margins and 30-point top and
        /// bottom margins. The page holds a one-cell title, a time-range table, a header table and
        /// one table per record. lstDataModel[0] is read without an empty check, so it relies on
        /// ExportData's early return.
        /// </summary>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle rect = new Rectangle(895, 1242);

                // 创建
                iTextSharp.text.Document doc = new iTextSharp.text.Document(rect, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter write = PdfWriter.GetInstance(doc, stream);
                doc.Open();


                PdfPTable title = new PdfPTable(1);
                title.AddCell(GetCell(devName, true));
                doc.Add(title);
                #region 边缘
                // The widths 20:40:20:40 are ratios across the page. Cells fill left to right:
                // start label, first time, end label, last time.
                PdfPTable head = new PdfPTable(4);

                float[] wh = new float[] { 20f, 40f, 20f, 40f };
                head.SetWidths(wh);//列数组
                head.AddCell(GetCell(startTime, true));
                head.AddCell(GetCell(lstDataModel[0].UpdateTime, true));


                head.AddCell(GetCell(endTime, true));
                head.AddCell(GetCell(lstDataModel[lstDataModel.Count - 1].UpdateTime, true));


                doc.Add(head);
                #endregion



                // Nine columns: the row number plus eight grid headers. The time column gets a
                // share of 40 against 20 for each of the others.
                PdfPTable pt = new PdfPTable(9);

                float[] widths = new float[] { 10f, 40f, 20f, 20f ,20f ,20f ,20f ,20f ,20f };//用来设置列宽比
                pt.SetWidths(widths);//列数组
                pt.AddCell(GetCell(rowID, true));
                for (int i = 0; i < mColumnHeaderText.Count; i++)
                    pt.AddCell(GetCell(mColumnHeaderText[i], true));

                doc.Add(pt);

                for (int i = 0; i < lstDataModel.Count; i++)
                {
                    // Each record gets a separate single-row table with the header's widths, which
                    // keeps the columns aligned across the document.
                    PdfPTable pt1 = new PdfPTable(9);

                    float[] widths1 = new float[] { 10f, 40f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };//用来设置列宽比
                    pt1.SetWidths(widths1);//列数组
                    pt1.AddCell(GetCell((i + 1).ToString(), true));

                    pt1.AddCell(GetCell(lstDataModel[i].UpdateTime, true));

                    pt1.AddCell(GetCell(lstDataModel[i].wdPV, true));

                    pt1.AddCell(GetCell(lstDataModel[i].wdSV, true));
                    pt1.AddCell(GetCell(lstDataModel[i].tmPV, true));
                    pt1.AddCell(GetCell(lstDataModel[i].tmSV, true));
                    pt1.AddCell(GetCell(lstDataModel[i].rts, true));
                    pt1.AddCell(GetCell(lstDataModel[i].ctsn, true));
                    pt1.AddCell(GetCell(lstDataModel[i].csn, true));
                    doc.Add(pt1);
                }
                doc.Close();
            }
            catch
            {
                // Rethrows the original exception. The finally block closes the file stream either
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
        /// Returns without doing anything when there are no records. Otherwise it refreshes the
        /// labels and headers, trims trailing spaces from filepath and chooses the writer by
        /// suffix. Only "xls", "XLS", "pdf" and "PDF" are matched, so other casings or endings
        /// produce no file.
        /// </summary>
        public void ExportData(string filepath, string devName)
        {


            int maxrow = lstDataModel.Count;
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

            // Header.ToString() is called on every grid column, so a column with a null header
            // throws here.
            for (int i = 0; i < dataGrid.Columns.Count; i++)
                mColumnHeaderText.Add(dataGrid.Columns[i].Header.ToString());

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
            // Makes a new PRD9000DataModel holding a field-by-field copy of the incoming record.
            // The record must be a PRD9000DataModel, or the cast throws.
            PRD9000DataModel mDataModel = new PRD9000DataModel();

            PRD9000DataModel model = (PRD9000DataModel)_object;

            mDataModel.wdUnit = model.wdUnit;
            mDataModel.tmUnit = model.tmUnit;
            mDataModel.wdBits = model.wdBits;
            mDataModel.wdMax = model.wdMax;
            mDataModel.wdMin = model.wdMin;
            mDataModel.csn = model.csn;
            mDataModel.ctsn = model.ctsn;
            mDataModel.wdPV = model.wdPV;
            mDataModel.wdSV = model.wdSV;
            mDataModel.tmPV = model.tmPV;
            mDataModel.tmSV = model.tmSV;
            mDataModel.rts = model.rts;
            mDataModel.wdyc = model.wdyc;
            mDataModel.cwbj = model.cwbj;
            mDataModel.qwbj = model.qwbj;
            mDataModel.dswbj = model.dswbj;
            mDataModel.gswbj = model.gswbj;
            mDataModel.mzt = model.mzt;
            mDataModel.jrsc = model.jrsc;
            mDataModel.UpdateTime = model.UpdateTime;


            // Time and wdPV are parsed before the record is stored. An unparsable value throws, so
            // the record reaches neither the callback nor the grid.
            DataModel dataModel = new DataModel();
            dataModel.Date = DateTime.Parse(mDataModel.UpdateTime);
            dataModel.Value1 = Convert.ToDouble(mDataModel.wdPV);
            if (dgtDataSource != null) dgtDataSource(dataModel, 0);

            // The bound collection is changed through the grid's Dispatcher so that callers on
            // other threads can use AddData. Invoke waits until the item is added.
            dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstDataModel.Add(mDataModel);
            }));
        }
    }
}
