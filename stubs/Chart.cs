// Stand-in for the chart library (System.Windows.Forms.DataVisualization), built where that
// library is absent. It holds only the members the program uses, keeps the settings it does not
// act on, and paints plainly: each title's text, and each series as a line through its points in
// its Color. SaveImage writes that same picture to a file.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { Solid }

    public enum DateTimeIntervalType { Days }

    public enum SeriesChartType { Line, Area }

    public enum MarkerStyle { Diamond }

    // In the order of the ImageFormat array in Chart.SaveImage.
    public enum ChartImageFormat { Bmp, Png, Gif, Tiff }

    public class Chart : Control, ISupportInitialize
    {
        /// <summary>
        /// Border settings are only held here, while the library's Chart draws its border line in
        /// this color and dash style.
        /// </summary>
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }
        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
        /// <summary>
        /// Legends are only held; unlike the library, Draw paints no legend for the series.
        /// </summary>
        public Collection<Legend> Legends { get; } = new Collection<Legend>();
        public NamedCollection<Title> Titles { get; }
        public SeriesCollection Series { get; }

        public Chart()
        {
            Titles = new NamedCollection<Title>(this);
            Series = new SeriesCollection(this);
        }

        public void BeginInit() { }

        public void EndInit() { }

        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Width, Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    Draw(graphics);
                }
                bitmap.Save(imageFileName, new[] { ImageFormat.Bmp, ImageFormat.Png, ImageFormat.Gif, ImageFormat.Tiff }[(int)format]);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        private void Draw(Graphics graphics)
        {
            graphics.Clear(BackColor);

            // titles stacked from the top, each centred
            float top = 0;
            foreach (Title title in Titles)
            {
                Font font = title.Font ?? Font;
                SizeF size = graphics.MeasureString(title.Text, font);
                using (Brush brush = new SolidBrush(title.ForeColor))
                {
                    graphics.DrawString(title.Text, font, brush, (Width - size.Width) / 2, top);
                }
                top += size.Height;
            }

            // one scale for all series: x from the first to the last time, y from the lowest to
            // the highest value
            var points = Series.SelectMany(s => s.Points.Values).ToList();
            if (points.Count == 0)
            {
                return;
            }
            // The scale comes from the data alone. Axis.Minimum, scale views, scroll bars and
            // cursors set on a ChartArea have no effect in this stub, whereas the library applies
            // them and lets the user zoom and scroll.
            double xMin = points.Min(p => p.X), xMax = points.Max(p => p.X);
            double yMin = points.Min(p => p.Y), yMax = points.Max(p => p.Y);
            RectangleF area = new RectangleF(10, top + 10, Width - 20, Height - top - 20);
            Func<DataPoint, PointF> place = p => new PointF(
                area.Left + (float)((p.X - xMin) / (xMax > xMin ? xMax - xMin : 1) * area.Width),
                area.Bottom - (float)((p.Y - yMin) / (yMax > yMin ? yMax - yMin : 1) * area.Height));

            // Every series is drawn as a bare line, whatever its ChartType or MarkerStyle, and no
            // axes or labels are drawn; the library fills Area series and draws markers and axes.
            foreach (Series series in Series.Where(s => s.Points.Values.Count > 1))
            {
                using (Pen pen = new Pen(series.Color))
                {
                    graphics.DrawLines(pen, series.Points.Values.Select(place).ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Elements found by name; any change repaints the chart.
    /// </summary>
    public class NamedCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart chart;

        internal NamedCollection(Chart chart)
        {
            this.chart = chart;
        }

        public T this[string name] => this.First(element => element.Name == name);

        protected override void InsertItem(int index, T item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            chart.Invalidate();
        }
    }

    public class SeriesCollection : NamedCollection<Series>
    {
        internal SeriesCollection(Chart chart) : base(chart) { }

        public Series Add(string name)
        {
            Series series = new Series { Name = name };
            Add(series);
            return series;
        }
    }

    public class ChartNamedElement
    {
        public string Name { get; set; }
        internal Chart Chart { get; set; }
    }

    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
    }

    public class Axis
    {
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public double Minimum { get; set; }
    }

    public class AxisScaleView
    {
        public double MinSize { get; set; }
        public DateTimeIntervalType MinSizeType { get; set; }
    }

    public class AxisScrollBar
    {
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
        public double Size { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public Color LineColor { get; set; }
        public double Position { get; set; }
        public Color SelectionColor { get; set; }
    }

    public class Legend : ChartNamedElement { }

    public class Title : ChartNamedElement
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
    }

    public class Series : ChartNamedElement
    {
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public string ToolTip { get; set; }
        public DataPointCollection Points { get; }

        public Series()
        {
            Points = new DataPointCollection(this);
        }
    }

    public struct DataPoint
    {
        public double X, Y;
    }

    public class DataPointCollection
    {
        private readonly Series series;
        internal readonly Collection<DataPoint> Values = new Collection<DataPoint>();

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        /// <summary>
        /// Adds a point; a DateTime x is placed by its OLE Automation date.
        /// </summary>
        public void AddXY(object xValue, object yValue)
        {
            double x = xValue is DateTime time ? time.ToOADate() : Convert.ToDouble(xValue);
            Values.Add(new DataPoint { X = x, Y = Convert.ToDouble(yValue) });
            series.Chart?.Invalidate();
        }
    }
}
