/*
 * Keeps timestamped device readings in an observable collection bound to a WPF data grid, sends
 * each reading's time and wdPV value to a chart delegate, and exports the collection to an .xls
 * workbook through NPOI or to a PDF through iTextSharp. Live readings arrive through AddData,
 * which copies the model, sends the chart point, then appends the row on the UI thread. Exports
 * should go through ExportData, because it fills the header list and labels that both writers
 * read.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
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
using Font = iTextSharp.text.Font;

namespace MileVan.ProductView
{
    /// <summary>
    /// 恒温恒湿设备历史数据表格
    /// </summary>
    public partial class PRHPHDataView : UserControl
    {
        /// <summary>
        /// Bound as the grid's ItemsSource, so its order is both the display order and the export
        /// order; its first and last items give the start and end times in both export formats.
        /// </summary>
        public ObservableCollection<PRHPDataModel> lstDataModel = new ObservableCollection<PRHPDataModel>();
        private PRHPDataModel mDataConfig = new PRHPDataModel();
        public byte iStationID = 0;          //设备ID
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        /// <summary>
        /// Loaded once for the type from simfang.ttf in the application base directory, embedded
        /// with Identity-H encoding so Chinese text renders in the PDF; if the file cannot be read,
        /// the type cannot be initialized.
        /// </summary>
        private static BaseFont BF_Light = iTextSharp.text.pdf.BaseFont.CreateFont(
              AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/simfang.ttf",
              BaseFont.IDENTITY_H, true);
        
        private Font mFont;               //PDF文档字体
        private string tempUnit = "℃";    //温度
        private string lightUnit = "级";
        private string TimeUnit = "min";  //时间
        private string HumUnit = "%RH";   //湿度单位
        private string strDataDispType = "温度";
        public HDataReceiveDelegate dgtDataSource = null;

        /// <summary>
        /// Filled by ExportData from the grid's column headers; it is empty before the first
        /// export, so a direct SafeDataToExcel call at that point writes only the row-number
        /// header.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();
        /// <summary>
        /// Chinese labels by default; ExportData switches them to English when the language setting
        /// is English, and nothing switches them back.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";
        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";

        /// <summary>
        /// 初始化实例化控件
        /// </summary>
        public PRHPHDataView()
        {
            InitializeComponent();
            mFont = new Font(BF_Light, 9);
            dataGrid.ItemsSource = lstDataModel;
        }

        /// <summary>
        /// Builds an .xls workbook with at most 60000 data rows per sheet, which stays under the
        /// format's 65536-row sheet limit even with the five top rows. Does nothing on an empty
        /// list.
        /// </summary>
        public void SafeDataToExcel(string filepath, string devName)
        {
            int count = lstDataModel.Count;
            if (count <= 0)
                return;
            #region 生成EXcel
            var workbook = new HSSFWorkbook();
            //DocumentSummaryInformation：文档摘要信息
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Instruments Ltd.";
            workbook.DocumentSummaryInformation = dsi;
            //SummaryInformation：摘要信息
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = devName + "历史数据";
            workbook.SummaryInformation = si;
            //列标题样式
            ICellStyle cs = workbook.CreateCellStyle();
            cs.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            // Sheet count is ((count - 1) / 60000) + 1: 60000 items give 1 sheet, 60001 give 2,
            // 125000 give 3.
            for (int i = 0; i < ((count - 1) / 60000) + 1; i++)
            {
                var sheet = workbook.CreateSheet(devName + string.Format("第{0}页", i + 1));//创建一个Sheet
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));//合并单元格
                int cellIndex = 0;

                // Every sheet repeats the same top block: row 0 title (merged over columns 0 to
                // 7), row 1 device name and operator, row 2 start and end times, row 3 blank, row
                // 4 headers, and data from row 5.
                var headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(devName);//标题
                headerRow.GetCell(0).CellStyle = cs;
                cellIndex++;

                headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(sthDevName);//设备名称
                headerRow.GetCell(0).CellStyle = cs;
                headerRow.CreateCell(1).SetCellValue(devName);
                headerRow.GetCell(1).CellStyle = cs;
                headerRow.CreateCell(4).SetCellValue(sthOperator);//操作人
                headerRow.GetCell(4).CellStyle = cs;
                headerRow.CreateCell(5).SetCellValue(CommonInterface.UserID);
                headerRow.GetCell(5).CellStyle = cs;
                cellIndex++;

                headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(startTime);//导出开始时间
                headerRow.GetCell(0).CellStyle = cs;
                sheet.AddMergedRegion(new CellRangeAddress(cellIndex, cellIndex, 1, 2));//合并单元格
                // The times come from the whole list, not from this sheet's slice, so every sheet
                // shows the same range.
                headerRow.CreateCell(1).SetCellValue(lstDataModel[0].UpdateTime);
                headerRow.GetCell(1).CellStyle = cs;
                headerRow.CreateCell(4).SetCellValue(endTime);//结束时间
                headerRow.GetCell(4).CellStyle = cs;
                sheet.AddMergedRegion(new CellRangeAddress(cellIndex, cellIndex, 5, 6));//合并单元格
                headerRow.CreateCell(5).SetCellValue(lstDataModel[count - 1].UpdateTime);
                headerRow.GetCell(5).CellStyle = cs;
                cellIndex += 2;

                headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(rowID);//序号
                headerRow.GetCell(0).CellStyle = cs;
                // Headers follow grid order from column 1, but the data columns below are fixed
                // fields, so the grid's columns must run UpdateTime, wdPV, wdSV, tmPV, tmSV,
                // bjstatus, rts, csn for the labels to line up.
                for (int i_ = 0; i_ < this.mColumnHeaderText.Count; i_++)
                {
                    headerRow.CreateCell(i_ + 1).SetCellValue(mColumnHeaderText[i_]);
                    headerRow.GetCell(i_ + 1).CellStyle = cs;
                }
                // Rows left for this sheet, capped at 60000; with 125000 items, sheet i = 2 gets
                // 125000 - 120000 = 5000.
                int _count = lstDataModel.Count - i * 60000;
                if (_count > 60000) _count = 60000;

                cellIndex++;
                //数据行
                for (int i_ = 0; i_ < _count; i_++)
                {
                    var dataRow = sheet.CreateRow(cellIndex);
                    // Numbering restarts at 1 on each sheet, while the item index is offset by i *
                    // 60000.
                    dataRow.CreateCell(0).SetCellValue((i_ + 1).ToString());
                    dataRow.GetCell(0).CellStyle = cs;
                    dataRow.CreateCell(1).SetCellValue(lstDataModel[i_ + i * 60000].UpdateTime);
                    dataRow.GetCell(1).CellStyle = cs;
                    dataRow.CreateCell(2).SetCellValue(lstDataModel[i_ + i * 60000].wdPV);
                    dataRow.GetCell(2).CellStyle = cs;
                    dataRow.CreateCell(3).SetCellValue(lstDataModel[i_ + i * 60000].wdSV);
                    dataRow.GetCell(3).CellStyle = cs;
                    dataRow.CreateCell(4).SetCellValue(lstDataModel[i_ + i * 60000].tmPV);
                    dataRow.GetCell(4).CellStyle = cs;
                    dataRow.CreateCell(5).SetCellValue(lstDataModel[i_ + i * 60000].tmSV);
                    dataRow.GetCell(5).CellStyle = cs;
                    dataRow.CreateCell(6).SetCellValue(lstDataModel[i_ + i * 60000].bjstatus);
                    dataRow.GetCell(6).CellStyle = cs;
                    dataRow.CreateCell(7).SetCellValue(lstDataModel[i_ + i * 60000].rts);
                    dataRow.GetCell(7).CellStyle = cs;
                    dataRow.CreateCell(8).SetCellValue(lstDataModel[i_ + i * 60000].csn);
                    dataRow.GetCell(8).CellStyle = cs;
                    cellIndex++;
                }
            }
            //写入Excel，创建文件流写入
            using (var fs = System.IO.File.Create(filepath))
            {
                workbook.Write(fs);
            }
            workbook = null;
            #endregion
        }
        
        /// <summary>
        /// 向Table追加一个Cell
        /// </summary>
        /// <param name="content"></param>
        /// <param name="bCenter"></param>
        /// <returns></returns>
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
        /// 将数据导出到PDF
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="devName"></param>
        private void SafeDataToPdf(string filepath, string devName)
        {
            FileStream stream = null;
            try
            {
                Rectangle rec = new Rectangle(895, 1242);//设置纸张大小
                //创建并打开文档文件
                Document doc = new Document(rec, 1F, 1F, 30F, 30F);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter write = PdfWriter.GetInstance(doc, stream);
                doc.Open();

                //设置标题
                PdfPTable m_tablename = new PdfPTable(1);
                m_tablename.AddCell(GetCell(devName));
                doc.Add(m_tablename);

                PdfPTable m_table_question = new PdfPTable(4);
                float[] m_widthes = new float[] {20F, 40F, 20F, 40F, };
                m_table_question.SetWidths(m_widthes);
                m_table_question.AddCell(GetCell(startTime)); //添加值到Cell里面
                m_table_question.AddCell(GetCell(lstDataModel[0].UpdateTime));
                m_table_question.AddCell(GetCell(endTime)); //添加值到Cell里面
                m_table_question.AddCell(GetCell(lstDataModel[lstDataModel.Count-1].UpdateTime));
                doc.Add(m_table_question);
                //添加列名
                PdfPTable m_table = new PdfPTable(9);
                // The table takes cells in rows of nine, so rowID plus the headers fills exactly
                // one row only when the grid has eight columns.
                float[] widths = new float[] { 10F, 40F, 20F, 20F, 20F, 20F, 20F, 20F, 20F };
                m_table.SetWidths(widths);
                m_table.AddCell(GetCell(rowID));//序号
                for (int i = 0; i < this.mColumnHeaderText.Count; i++)
                    m_table.AddCell(GetCell(mColumnHeaderText[i])); //添加值到Cell里面

                doc.Add(m_table);

                for (int i = 0; i < lstDataModel.Count; i++)
                {
                    PdfPTable mtable = new PdfPTable(9);
                    float[] mwidths = new float[] { 10F, 40F, 20F, 20F, 20F, 20F, 20F, 20F, 20F };
                    mtable.SetWidths(mwidths);
                    mtable.AddCell(GetCell((i + 1).ToString()));
                    mtable.AddCell(GetCell(lstDataModel[i].UpdateTime));
                    mtable.AddCell(GetCell(lstDataModel[i].wdPV));
                    mtable.AddCell(GetCell(lstDataModel[i].wdSV));
                    mtable.AddCell(GetCell(lstDataModel[i].tmPV));
                    mtable.AddCell(GetCell(lstDataModel[i].tmSV));
                    mtable.AddCell(GetCell(lstDataModel[i].bjstatus));
                    mtable.AddCell(GetCell(lstDataModel[i].rts));
                    mtable.AddCell(GetCell(lstDataModel[i].csn));
                    doc.Add(mtable);
                }
                doc.Close();
            }
            catch { throw; }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="devName"></param>
        public void ExportData(string filepath,string devName)
        {
            int count = lstDataModel.Count;
            if (count <= 0)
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
            for (int i = 0; i < this.dataGrid.Columns.Count; i++)
                mColumnHeaderText.Add(this.dataGrid.Columns[i].Header.ToString());
            filepath = filepath.TrimEnd(" ".ToCharArray());
            if (filepath.EndsWith("xls") || filepath.EndsWith("XLS"))
                SafeDataToExcel(filepath, devName);
            if (filepath.EndsWith("pdf") || filepath.EndsWith("PDF"))
                SafeDataToPdf(filepath, devName);
        }
        /// <summary>
        /// 根据曲线显示温度湿度 切换查看历史数据
        /// </summary>
        /// <param name="dataName"></param>
        public void SwitchDataDisplay(string dataName)
        {
            for (int i = 0; i < lstDataModel.Count; i++)
            {
                DataModel models = new DataModel();
                models.Date = DateTime.Parse(lstDataModel[i].UpdateTime);
                models.Value1 = Convert.ToDouble(lstDataModel[i].wdPV);
                if (dgtDataSource != null)
                    dgtDataSource(models, 0);
            }
        }

        /// <summary>
        /// 动态添加数据
        /// </summary>
        /// <param name="_object"></param>
        public void AddData(object _object)
        {
            PRHPDataModel mDataModel = new PRHPDataModel();
            PRHPDataModel _mDataModel = (PRHPDataModel)_object;
            mDataModel.wdUnit = _mDataModel.wdUnit;
            mDataModel.tmUnit = _mDataModel.tmUnit;
            mDataModel.wdBits = _mDataModel.wdBits;
            mDataModel.wdMax = _mDataModel.wdMax;
            mDataModel.wdiMax = _mDataModel.wdiMax;
            mDataModel.wdMin = _mDataModel.wdMin;
            mDataModel.wdiMin = _mDataModel.wdiMin;
            mDataModel.wdPV = _mDataModel.wdPV;
            mDataModel.wdSV = _mDataModel.wdSV;
            mDataModel.tmPV = _mDataModel.tmPV;
            mDataModel.tmSV = _mDataModel.tmSV;
            mDataModel.TimeSettingVal = _mDataModel.TimeSettingVal;
            mDataModel.crs = _mDataModel.crs;
            mDataModel.crm = _mDataModel.crm;
            mDataModel.csn = _mDataModel.csn;
            mDataModel.rts = _mDataModel.rts;
            mDataModel.tsn = _mDataModel.tsn;
            mDataModel.bjstatus = _mDataModel.bjstatus;
            mDataModel.OrderTime = _mDataModel.OrderTime;
            mDataModel.UpdateTime = _mDataModel.UpdateTime;
            DataModel models = new DataModel();
            // UpdateTime must parse as a date and wdPV as a number; otherwise this throws before
            // the chart point is sent or the row is added.
            models.Date = DateTime.Parse(mDataModel.UpdateTime);
            models.Value1 = Convert.ToDouble(mDataModel.wdPV);
            if (dgtDataSource != null)
                dgtDataSource(models, 0);
            this.dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstDataModel.Add(mDataModel);
            }));
        }
    }
}
