using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MileVan
{
    /// <summary>
    /// 历史数据曲线：横轴为时间(Date)，纵轴为数值(Value1)
    /// </summary>
    public class SCIDataDisplayControl : UserControl
    {
        private readonly TextBlock mTitle = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(4) };
        private readonly Canvas mCanvas = new Canvas { ClipToBounds = true, Margin = new Thickness(50, 10, 20, 30) };
        private List<DataModel> mData = new List<DataModel>();

        public SCIDataDisplayControl()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(mTitle, Dock.Top);
            panel.Children.Add(mTitle);
            panel.Children.Add(mCanvas);
            Content = panel;
            // Points are computed from the canvas's actual size, which is zero until layout, so
            // the plot is redrawn on every resize.
            mCanvas.SizeChanged += (s, e) => Draw();
        }

        /// <summary>
        /// 更新曲线数据及显示项名称
        /// </summary>
        public void UpdateDataSource(ObservableCollection<DataModel> data, string dataName)
        {
            // A snapshot is plotted, so later changes to the collection show only after the next
            // call. A null collection throws here.
            mData = data.ToList();
            mTitle.Text = dataName;
            Draw();
        }

        private void Draw()
        {
            mCanvas.Children.Clear();
            double width = mCanvas.ActualWidth, height = mCanvas.ActualHeight;
            mCanvas.Children.Add(new Line { X1 = 0, Y1 = height, X2 = width, Y2 = height, Stroke = Brushes.Gray });
            mCanvas.Children.Add(new Line { X1 = 0, Y1 = 0, X2 = 0, Y2 = height, Stroke = Brushes.Gray });
            if (mData.Count == 0 || width <= 0 || height <= 0)
                return;

            DateTime begin = mData.Min(d => d.Date), end = mData.Max(d => d.Date);
            double min = mData.Min(d => d.Value1), max = mData.Max(d => d.Value1);
            // Floors keep the divisions finite: a single timestamp uses a 1 s span, and equal
            // values use a tiny range that puts the flat line on the bottom axis.
            double timeSpan = Math.Max((end - begin).TotalSeconds, 1), valueSpan = Math.Max(max - min, 1e-9);

            Polyline line = new Polyline { Stroke = Brushes.SteelBlue, StrokeThickness = 1.5 };
            // Sorted so the line runs left to right. With a 100 s span and a width of 500, a point
            // 50 s after begin gets x = 250. y is flipped because canvas y grows downward.
            foreach (DataModel d in mData.OrderBy(d => d.Date))
                line.Points.Add(new Point((d.Date - begin).TotalSeconds / timeSpan * width, height - (d.Value1 - min) / valueSpan * height));
            mCanvas.Children.Add(line);

            AddLabel(max.ToString("0.##"), -48, -8);
            AddLabel(min.ToString("0.##"), -48, height - 8);
            AddLabel(begin.ToString("yyyy-MM-dd HH:mm:ss"), 0, height + 4);
            AddLabel(end.ToString("yyyy-MM-dd HH:mm:ss"), width - 120, height + 4);
        }

        private void AddLabel(string text, double left, double top)
        {
            TextBlock label = new TextBlock { Text = text, FontSize = 10 };
            Canvas.SetLeft(label, left);
            Canvas.SetTop(label, top);
            mCanvas.Children.Add(label);
        }
    }
}
