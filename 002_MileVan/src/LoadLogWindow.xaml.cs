/*
 * Parses a binary log file on a worker thread into a list of log records shown in the window's
 * grid, and exports that list to an .xls workbook or a PDF table. The constructor stores the path,
 * binds the shared ObservableCollection to the view, and starts loadDataTask, which scans the file
 * for packets framed by two 0xFC bytes. Each complete type-3 packet is turned into a record by a
 * protocol object chosen from the first packet's gauge code, and is added to the collection
 * through the dispatcher. The export button picks SafeDataToExcel or SafeDataToPdf by file suffix,
 * and both read the same collection.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using HandyControl.Controls;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ValsaZa;
using MileVan.Model;

namespace MileVan
{
    public partial class LoadLogWindow : MetroWindow
    {
        /// <summary>
        /// Static, so it is created once for all windows when the class is first used, and embedded
        /// with Identity-H encoding; the font file must be present in the application base
        /// directory.
        /// </summary>
        private static BaseFont BF_Light = BaseFont.CreateFont((string.Format("{0}/simfang.ttf", AppDomain.CurrentDomain.SetupInformation.ApplicationBase)), BaseFont.IDENTITY_H, true);
        private string m_filePath = "";
        /// <summary>
        /// 9-point font built from BF_Light, used for every PDF cell.
        /// </summary>
        private Font mFont = new Font(BF_Light, 9);
        /// <summary>
        /// Filled only on the UI thread by loadDataTask and read by both exporters; bound as the
        /// view's ItemsSource in the constructor.
        /// </summary>
        private ObservableCollection<LogDataModel> logDataView = new ObservableCollection<LogDataModel>();

        /// <summary>
        /// The binding is set before the loader thread starts, so each record appears as soon as it
        /// is added; the thread is a foreground thread and keeps the process alive until parsing
        /// ends.
        /// </summary>
        public LoadLogWindow(string filePath)
        {
            InitializeComponent();
            m_filePath=filePath;
            logView.ItemsSource = logDataView;            
            Thread thread_loadData = new Thread(new ThreadStart(loadDataTask));
            thread_loadData.Start();
        }

        /// <summary>
        /// Formats the first iLen bytes as two-digit uppercase hex, each followed by a space;
        /// {0x0A, 0xFF} with iLen 2 gives "0A FF ", and null gives "". iLen must not exceed the
        /// array length.
        /// </summary>
        public String byteToHexStr(byte[] bytes, int iLen)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < iLen; i++)
                {
                    returnStr += bytes[i].ToString("X2") + " ";
                }
            }
            return returnStr;
        }

        /// <summary>
        /// Byte-by-byte state machine: while not receiving, a 4-byte window looks for a header;
        /// once found, bytes go into data until the packet type's length rule is met. The parser
        /// state lives outside the read loop, so a packet split across two 1 MiB reads is still
        /// assembled.
        /// </summary>
        public void loadDataTask()
        {
            bool bHasGetInfo = false;
            IProductProtocol iprotocol = null;
            BinaryReader binReader = null;

            try
            {
                binReader = new BinaryReader(new FileStream(m_filePath, FileMode.Open, FileAccess.Read, FileShare.Read));
                binReader.BaseStream.Seek(0, SeekOrigin.Begin);             //将文件指针设置到文件开始位置

                // data holds one packet after the two 0xFC bytes; the largest type-3 packet is 255
                // + 13 bytes, which fits in 1024.
                byte[] buf = new byte[1048576];
                byte[] data = new byte[1024];
                byte[] recBytes = new byte[4];
                int stime = 0;
                int recCount = 0;
                string txtstr = "";
                bool bReceivingData = false;
                int index = 0;
                byte cmdtype = 0, iCmd = 0;
                bool isOldVer = false;
                bool hasRealData = false;
                bool isFirstLine = false;
                short ch32_id=0;
                string strGaugeCode="0000";
                string sMeterType = "温度";
                int iRecordNum = 0;

                while (true)
                {
                    int n = binReader.Read(buf, 0, 1048576);
                    for (int i = 0; i < n; i++)     //读取根据每个字节解析
                    {
                        if (bReceivingData == false)
                        {
                            recBytes[stime] = buf[i];
                            stime++;

                            // A header is 0xFC, 0xFC, a byte below 32 and a type byte of 3, 68 or
                            // 1; the last two are kept as data[0] and data[1], so packet lengths
                            // below count from the third header byte.
                            if (stime == 4)
                            {
                                if (((recBytes[0] == 0xFC) && (recBytes[1] == 0xFC) && (recBytes[2] < 32)
                                    && (recBytes[3] == 3)))

                                {
                                    stime = 0;
                                    bReceivingData = true;
                                    
                                    data[0] = recBytes[2];
                                    data[1] = recBytes[3];
                                    index = 2;
                                }
                                else if (((recBytes[0] == 0xFC) && (recBytes[1] == 0xFC) && (recBytes[2] < 32)
                                   && (recBytes[3] == 68)))     //0144实时数据

                                {
                                    stime = 0;
                                    bReceivingData = true;                                    
                                    data[0] = recBytes[2];
                                    data[1] = recBytes[3];
                                    index = 2;
                                }
                                else if (((recBytes[0] == 0xFC) && (recBytes[1] == 0xFC) && (recBytes[2] < 32)
                                      && (recBytes[3] == 1)))     //0101
                                {
                                    stime = 0;
                                    bReceivingData = true;                                    
                                    data[0] = recBytes[2];
                                    data[1] = recBytes[3];
                                    index = 2;
                                }
                                else
                                {
                                    // No match: drop the oldest byte and keep three, so the next
                                    // byte completes a new window and sync is retried at every
                                    // offset.
                                    recBytes[0] = recBytes[1];
                                    recBytes[1] = recBytes[2];
                                    recBytes[2] = recBytes[3];
                                    recBytes[3] = 0;
                                    stime = 3;
                                    index = 0;
                                }
                            }
                        }
                        else
                        {
                            data[index] = buf[i];
                            index++;

                            // Type 3 has a variable length held in data[10]; with data[10] = 20
                            // the packet ends when index reaches 33.
                            if ((data[1] == 3) && (index > 11))
                            {
                                if (index == (data[10] + 13))   //判断是否接收一个完整的数据包
                                {
                                    // Only the first packet sets the gauge id and label, so a file
                                    // is treated as coming from one device.
                                    if (bHasGetInfo == false)
                                    {
                                        // Big-endian id from data[6] and data[7]; bytes 0x01, 0x2C
                                        // give 300, so the code is "0300" and the label becomes
                                        // "0300-...-05" when data[0] is 5.
                                        ch32_id = (short)((data[6] << 8) + data[7]);
                                        txtstr =string.Format("{0}-{1}-{2}",ch32_id.ToString("0000"),"MAC32BD3C8A",data[0].ToString("00"));
                                        strGaugeCode = ch32_id.ToString("0000");
                                        bHasGetInfo = true;
                                    }

                                    // The protocol object is looked up once and reused for every
                                    // later packet.
                                    if (iprotocol == null)
                                        iprotocol = CGlobalVar.GetProtocolTypeFromGaugeCode(ch32_id.ToString("0000"));
                                    object logmodel = iprotocol.GetLogDataFromFile(data, index, txtstr);
                                    // The collection is bound to the view, so it is changed on the
                                    // UI thread; Invoke blocks until the add finishes, which keeps
                                    // records in file order and numbers them 1, 2, 3 in arrival
                                    // order.
                                    this.logView.Dispatcher.Invoke(new Action(() =>
                                    {
                                        iRecordNum++;
                                        LogDataModel model = new LogDataModel();
                                        model.content = (logmodel as LogDataModel).content;
                                        model.recordTime = (logmodel as LogDataModel).recordTime;
                                        model.ItemID = iRecordNum.ToString();
                                        logDataView.Add(model);
                                    }));
                                    // Reset so the next byte goes back into header search.
                                    index = 0;
                                    bReceivingData = false;
                                }
                                // end of if recv count == recv one packet finished
                            }                           
                            else if ((data[1] == 68) && (index == 18))
                            {
                                if (bHasGetInfo == false)
                                {
                                    ch32_id = (short)((data[6] << 8) + data[7]);
                                    txtstr = string.Format("{0}-{1}-{2}", ch32_id.ToString("0000"), "MAC32BD3C8A", data[0].ToString("00"));
                                    strGaugeCode = ch32_id.ToString("0000");
                                    bHasGetInfo = true;
                                }
                                if (iprotocol == null)
                                    iprotocol = CGlobalVar.GetProtocolTypeFromGaugeCode(ch32_id.ToString("0000"));
                                object recsql = iprotocol.GetRealDataSQLFromData(data, index, txtstr);  //对数据进行解析

                                index = 0;
                                bReceivingData = false;
                            }
                            // end of if read real data 
                            else if ((data[1] == 1) && (index >3))
                            {
                                if (index == (data[2] + 5))   //判断是否接收一个完整的数据包
                                {
                                    string str = byteToHexStr(data, index);
                                    CommonUtils.log.Debug(str);
                                    index = 0;
                                    bReceivingData = false;
                                }
                            }
                        }
                        // end of if (bReceivingData == false);
                    }
                    // end of for (int i=0;i<n;i++)
                    if (n <= 0)      //文件读取完毕!
                        break;
                }
                // end while (true);
            }
            catch (Exception ex)
            {
                // The handler runs on the worker thread, so the message box is raised through the
                // dispatcher.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    System.Windows.MessageBox.Show("日志加载失败: " + ex.Message, "提示");
                }));
            }
            finally
            {
                // Closing the reader also closes the FileStream it wraps.
                if (binReader != null)
                    binReader.Close();
            }
        }

        /// <summary>
        /// Wraps text in a phrase using mFont so CJK text renders; centered both ways unless
        /// bCenter is false.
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

        private void SafeDataToPdf(string filepath)
        {
            FileStream stream = null;
            try
            {
                // Page size is in points, with 1-point side margins and 30-point top and bottom
                // margins.
                Rectangle rectPageSize = new Rectangle(895, 1242);//自定义大小

                Document document = new Document(rectPageSize, 1, 1, 30, 30);
                stream = new FileStream(filepath, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, stream);
                document.Open();

                int recordNum = 0;

                PdfPTable table = new PdfPTable(3);                                  //创建一个列数为3的表格
                // Widths are relative, so the columns take 10%, 20% and 70% of the table width.
                float[] colWidth = { 10f, 20f, 70f };                         //表格每列所占宽度(加上表格宽度的总和就是文档的宽度)
                table.SetWidths(colWidth);

                table.AddCell(GetCell("编号"));
                table.AddCell(GetCell("记录时间"));
                table.AddCell(GetCell("日志内容"));
                // The header is its own table; each record below is added as a separate one-row
                // table with the same widths, so the columns line up.
                document.Add(table);

                for (int i = 0; i < logDataView.Count; i++)
                {
                    table = new PdfPTable(3);                                  //创建一个列数为3的表格
                    colWidth = new float[] { 10f, 20f, 70f };                 //表格每列所占宽度(加上表格宽度的总和就是文档的宽度)
                    table.SetWidths(colWidth);
                    // The number column is the 1-based position in the list, not the stored
                    // ItemID.
                    table.AddCell(GetCell((i + 1).ToString()));

                    PdfPCell cell = new PdfPCell(new Phrase(logDataView[i].recordTime, mFont));
                    cell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                    cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table.AddCell(cell);

                    cell = new PdfPCell(new Phrase(logDataView[i].content, mFont));
                    cell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                    cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table.AddCell(cell);

                    document.Add(table);
                }
                // Closing the document writes the remaining PDF content before the finally block
                // closes the stream.
                document.Close();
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

        public void SafeDataToExcel(string filepath)
        {
            int recordCount = logDataView.Count;
            // With no records, nothing is written and no file is created.
            if (recordCount <= 0)
                return;
            // HSSF writes the binary .xls format, whose sheets hold at most 65536 rows, so records
            // are split into sheets of 60000.
            HSSFWorkbook workbook = new HSSFWorkbook();

            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "NORMEVEX.corp";
            workbook.DocumentSummaryInformation = dsi;

            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Subject = "logfiles";
            workbook.SummaryInformation = si;

            NPOI.SS.UserModel.ICellStyle styleh = workbook.CreateCellStyle();
            styleh.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;   //设定字体对其方式 

            // Sheet count is (recordCount - 1) / 60000 + 1: 125000 records give 124999 / 60000 =
            // 2, plus 1, so 3 sheets of 60000, 60000 and 5000.
            for (int page = 0; page < ((recordCount - 1) / 60000 + 1); page++)
            {
                NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet(string.Format("第{0}页", page + 1));
                // Row 0 holds the header, so data rows start at 1.
                int rowIndex = 0; //表示行号，相同的行号只能有一个，多次覆盖之前的

                NPOI.SS.UserModel.IRow row = sheet.CreateRow(rowIndex);   //创建行对象
                row.CreateCell(0).SetCellValue("编号");
                // 取得格子的Style并且設定其value
                row.GetCell(0).CellStyle = styleh;
                row.CreateCell(1).SetCellValue("记录时间");
                row.GetCell(1).CellStyle = styleh;
                row.CreateCell(2).SetCellValue("日志内容");
                row.GetCell(2).CellStyle = styleh;

                rowIndex++;

                // Records left from this sheet's offset, capped at 60000; the offset page * 60000
                // maps row i back to its list entry.
                int count = logDataView.Count - page * 60000;
                if (count > 60000)
                    count = 60000;
                for (int i = 0; i < count; i++)
                {
                    NPOI.SS.UserModel.IRow row1 = sheet.CreateRow(rowIndex);
                    // Numbering restarts at 1 on each sheet.
                    row1.CreateCell(0).SetCellValue((i + 1).ToString());
                    row1.GetCell(0).CellStyle = styleh;
                    row1.CreateCell(1).SetCellValue(logDataView[i + page * 60000].recordTime);
                    row1.GetCell(1).CellStyle = styleh;
                    row1.CreateCell(2).SetCellValue(logDataView[i + page * 60000].content);
                    row1.GetCell(2).CellStyle = styleh;
                    rowIndex++;
                }
            }
            // File.Create overwrites an existing file, and the whole workbook is written in one
            // pass after all sheets are built.
            using (FileStream stream = File.Create(filepath))
            {
                workbook.Write(stream);
            }
            workbook = null;
            return;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = @"D:\";
            saveFileDialog.Filter = "Excel|*.xls|PDF|*.pdf";
            if (saveFileDialog.ShowDialog() == false)
            {

            }
            else
            {
                string fileName = saveFileDialog.FileName;
                if (fileName == "")
                {
                    return;
                }

                // Trailing spaces are removed so the suffix test below sees the real extension.
                fileName = fileName.TrimEnd(" ".ToCharArray());

                try
                {
                    // Only all-lowercase or all-uppercase suffixes are matched; both exporters
                    // throw to the catch below, which shows the failure message.
                    if (fileName.EndsWith("xls") || fileName.EndsWith("XLS"))
                        SafeDataToExcel(fileName);

                    if (fileName.EndsWith("pdf") || fileName.EndsWith("PDF"))
                        SafeDataToPdf(fileName);

                    HandyControl.Controls.MessageBox.Success("数据导出成功", "提示");
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("数据导出失败: " + ex.Message, "提示");
                }

            }
        }
    }
}
