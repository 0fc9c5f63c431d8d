/*
 * Keeps timestamped readings with temperature, CO2, SD, setpoint, running and warning fields in an
 * observable collection bound to a WPF data grid, feeds chart points to a delegate, and exports
 * the collection to .xls through NPOI or to PDF through iTextSharp. AddData brings in live
 * readings and appends them on the UI thread, and SwitchDataDisplay replays all stored readings
 * for the chosen series. ExportData must come before the writers, since it fills the header list
 * and labels they read.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using ValsaZa;
using ValsaZa.Model;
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
    public partial class TCRHPHDataView : UserControl
    {
        /// <summary>
        /// The grid's ItemsSource, so its order is both the display order and the export order; its
        /// first and last items supply the start and end times.
        /// </summary>
        public ObservableCollection<TCRHPDataModel> lstModelData = new ObservableCollection<TCRHPDataModel>();
        private TCRHPDataModel mCO2HWDataModel = new TCRHPDataModel();
        public byte iStationID = 0;          //设备ID
        private List<DataModel> mDataSource = new List<DataModel>();
        private string mBeginTime = "";
        private string mEndTime = "";
        /// <summary>
        /// Loaded once for the type from simfang.ttf in the application base directory with
        /// Identity-H embedding so Chinese labels render; an unreadable file makes the type fail to
        /// initialize.
        /// </summary>
        private static BaseFont BF_Light = iTextSharp.text.pdf.BaseFont.CreateFont(
              AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/simfang.ttf",
              BaseFont.IDENTITY_H, true);
        private Font mFont;               //PDF文档字体
        private string tempUnit = "℃";    //温度
        private string CO2Unit = "级";    //气体浓度
        private string TimeUnit = "min";  //时间
        private string strDataDispType = "温度";
        /// <summary>
        /// Rebuilt from the grid's column headers on each export of a non-empty list; both writers
        /// read it.
        /// </summary>
        private List<string> mColumnHeaderText = new List<string>();
        /// <summary>
        /// Chinese by default; ExportData switches these to English for the English language
        /// setting and never switches them back.
        /// </summary>
        private string startTime = "起始时间";
        private string endTime = "终止时间";
        private string rowID = "序号";
        private string sthDevName = "设备名称";
        private string sthOperator = "操作人";
        public HDataReceiveDelegate dgtDataSource = null;

        /// <summary>
        /// 初始化实例化控件
        /// </summary>
        public TCRHPHDataView()
        {
            InitializeComponent();
            mFont = new Font(BF_Light, 9);
            this.dataGrid.ItemsSource = lstModelData;
        }
        //导出数据
        public void ExportData(string filepath,string devName) 
        {
            int count = lstModelData.Count;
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

        // 导出Excel
        public void SafeDataToExcel(string filepath,string devName)
        {
            int count = lstModelData.Count;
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
            for (int i = 0; i < ((count - 1) / 60000) + 1; i++)
            {
                var sheet = workbook.CreateSheet(devName + string.Format("第{0}页", i + 1));//创建一个Sheet
                sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 7));//合并单元格
                int cellIndex = 0;

                // The top block on each sheet is row 0 title merged over columns 0 to 7, row 1
                // start and end times, row 2 left blank by the skip of two, row 3 headers, and
                // data from row 4.
                var headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(devName);//标题
                headerRow.GetCell(0).CellStyle = cs;
                cellIndex++;

                headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(startTime);//导出开始时间
                headerRow.GetCell(0).CellStyle = cs;
                sheet.AddMergedRegion(new CellRangeAddress(cellIndex, cellIndex, 1, 2));//合并单元格
                // The times span the whole list, so every sheet repeats the same range.
                headerRow.CreateCell(1).SetCellValue(lstModelData[0].UpdateTime);
                headerRow.GetCell(1).CellStyle = cs;
                headerRow.CreateCell(4).SetCellValue(endTime);
                headerRow.GetCell(4).CellStyle = cs;
                sheet.AddMergedRegion(new CellRangeAddress(cellIndex, cellIndex, 5, 6));//合并单元格
                headerRow.CreateCell(5).SetCellValue(lstModelData[count - 1].UpdateTime);
                headerRow.GetCell(5).CellStyle = cs;
                cellIndex += 2;

                headerRow = sheet.CreateRow(cellIndex);
                headerRow.CreateCell(0).SetCellValue(rowID);//序号
                headerRow.GetCell(0).CellStyle = cs;
                // Headers follow grid order, but the data columns are fixed fields, so the grid's
                // columns must run UpdateTime, TempVal, CO2Val, SDVal, TempSettingVal,
                // CO2SettingVal, Running, WarnState.
                for (int i_ = 0; i_ < this.mColumnHeaderText.Count; i_++)
                {
                    headerRow.CreateCell(i_ + 1).SetCellValue(mColumnHeaderText[i_]);
                    headerRow.GetCell(i_ + 1).CellStyle = cs;
                }
                // Remaining items, capped at 60000: with 70000 items, sheet 0 gets 60000 and sheet
                // 1 gets 10000.
                int _count=lstModelData.Count-i*60000;
                if (_count > 60000)
                    _count = 60000;
                cellIndex++;
                for (int i_ = 0; i_ < _count; i_++)//数据行
                {
                    var dataRow = sheet.CreateRow(cellIndex);
                    // Numbering continues across sheets, so the first row of sheet 1 is 60001.
                    dataRow.CreateCell(0).SetCellValue((i_ + 1 + i * 60000).ToString());
                    dataRow.GetCell(0).CellStyle = cs;
                    dataRow.CreateCell(1).SetCellValue(lstModelData[i_+i*60000].UpdateTime);
                    dataRow.GetCell(1).CellStyle = cs;
                    dataRow.CreateCell(2).SetCellValue(lstModelData[i_+i*60000].TempVal);
                    dataRow.GetCell(2).CellStyle = cs;
                    dataRow.CreateCell(3).SetCellValue(lstModelData[i_+i*60000].CO2Val);
                    dataRow.GetCell(3).CellStyle = cs;
                    dataRow.CreateCell(4).SetCellValue(lstModelData[i_+i*60000].SDVal);
                    dataRow.GetCell(4).CellStyle = cs;
                    dataRow.CreateCell(5).SetCellValue(lstModelData[i_+i*60000].TempSettingVal);
                    dataRow.GetCell(5).CellStyle = cs;
                    dataRow.CreateCell(6).SetCellValue(lstModelData[i_+i*60000].CO2SettingVal);
                    dataRow.GetCell(6).CellStyle = cs;
                    dataRow.CreateCell(7).SetCellValue(lstModelData[i_+i*60000].Running);
                    dataRow.GetCell(7).CellStyle = cs;
                    dataRow.CreateCell(8).SetCellValue(lstModelData[i_+i*60000].WarnState);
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
        /// 根据曲线显示温度湿度 切换查看历史数据
        /// </summary>
        /// <param name="dataName"></param>
        public void SwitchDataDisplay(string dataName)
        {
            for (int i = 0; i < lstModelData.Count; i++)
            {
                DataModel models = new DataModel();
                models.Date = DateTime.Parse(lstModelData[i].UpdateTime);
                if (dataName.Equals("温度") || dataName.Equals("Temperature"))
                    models.Value1 = Convert.ToDouble(lstModelData[i].TempVal);
                else 
                    models.Value1 = Convert.ToDouble(lstModelData[i].SDVal);
                if (dgtDataSource != null)
                    dgtDataSource(models, 0);
            }
        }
        /// <summary>
        /// 向Table追加一个Cell
        /// </summary>
        /// <param name="content">数据内容</param>
        /// <param name="bCenter">居中与否</param>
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
                float[] m_widthes = new float[] { 20F, 40F, 20F, 40F, };
                m_table_question.SetWidths(m_widthes);
                m_table_question.AddCell(GetCell(startTime)); //添加值到Cell里面
                m_table_question.AddCell(GetCell(lstModelData[0].UpdateTime));
                m_table_question.AddCell(GetCell(endTime)); //添加值到Cell里面
                m_table_question.AddCell(GetCell(lstModelData[lstModelData.Count-1].UpdateTime));
                doc.Add(m_table_question);
                //添加列名
                PdfPTable m_table = new PdfPTable(9);
                // Rows hold nine cells, so rowID plus the headers completes the header row only
                // when the grid has eight columns.
                float[] widths = new float[] { 10F, 40F, 20F, 20F, 20F, 20F, 20F, 20F, 20F };
                m_table.SetWidths(widths);
                m_table.AddCell(GetCell(rowID));//序号
                for (int i = 0; i < this.mColumnHeaderText.Count; i++)
                    m_table.AddCell(GetCell(mColumnHeaderText[i])); //添加值到Cell里面

                doc.Add(m_table);

                // Each item is added as its own one-row table, numbered from 1 without a break.
                for (int i = 0; i < lstModelData.Count; i++)
                {
                    PdfPTable mtable = new PdfPTable(9);
                    float[] mwidths = new float[] { 10F, 40F, 20F, 20F, 20F, 20F, 20F, 20F, 20F };
                    mtable.SetWidths(mwidths);
                    mtable.AddCell(GetCell((i + 1).ToString()));
                    mtable.AddCell(GetCell(lstModelData[i].UpdateTime));
                    mtable.AddCell(GetCell(lstModelData[i].TempVal));
                    mtable.AddCell(GetCell(lstModelData[i].CO2Val));
                    mtable.AddCell(GetCell(lstModelData[i].SDVal));
                    mtable.AddCell(GetCell(lstModelData[i].TempSettingVal));
                    mtable.AddCell(GetCell(lstModelData[i].CO2SettingVal));
                    mtable.AddCell(GetCell(lstModelData[i].Running));
                    mtable.AddCell(GetCell(lstModelData[i].WarnState));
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
        /// 动态添加设备数据
        /// </summary>
        /// <param name="_objectData">设备数据对象</param>
        public void AddData(object _objectData)
        {
            TCRHPDataModel mDataModel = new TCRHPDataModel();
            TCRHPDataModel _mDataModel = (TCRHPDataModel)_objectData;
            mDataModel.TempUnit = _mDataModel.TempUnit;
            mDataModel.CO2Unit = _mDataModel.CO2Unit;
            mDataModel.SDUnit = _mDataModel.SDUnit;
            mDataModel.TempDigtalBit = _mDataModel.TempDigtalBit;
            mDataModel.CO2DigtalBit = _mDataModel.CO2DigtalBit;
            mDataModel.SDVal = _mDataModel.SDVal;
            mDataModel.MinTemp = _mDataModel.MinTemp;
            mDataModel.MaxCO2 = _mDataModel.MaxCO2;
            mDataModel.MinCO2 = _mDataModel.MinCO2;
            mDataModel.TempVal = _mDataModel.TempVal;
            mDataModel.CO2Val = _mDataModel.CO2Val;
            mDataModel.TempSettingVal = _mDataModel.TempSettingVal;
            mDataModel.CO2SettingVal = _mDataModel.CO2SettingVal;
            mDataModel.Running = _mDataModel.Running;
            mDataModel.WarnState = _mDataModel.WarnState;
            mDataModel.UpdateTime = _mDataModel.UpdateTime;
            DataModel models = new DataModel();
            // UpdateTime must parse as a date and TempVal as a number, or this throws before the
            // chart or the grid is updated.
            models.Date = DateTime.Parse(mDataModel.UpdateTime);
            models.Value1 = Convert.ToDouble(mDataModel.TempVal);
            if (dgtDataSource != null)
                dgtDataSource(models, 0);
            this.dataGrid.Dispatcher.Invoke(new Action(() =>
            {
                lstModelData.Add(mDataModel);
            }));
        }
    }
}
