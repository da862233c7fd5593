/*
 * Drives FormMain the way a user would: menu clicks through ToolStripMenuItem.PerformClick, file
 * names preset on its dialogs, and timers that accept whatever dialog or message box appears. Test
 * files are written by WriteBin in the binary layout the loader reads, and the results are read
 * back from FormMain's private fields by reflection. Open waits on backgroundWorker1 by pumping
 * messages until RunWorkerCompleted fires, so table and chart assertions only run once a load has
 * ended. xUnit builds a new instance for each test, so each test gets its own directory and
 * culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Grain_Safe_Data_Manager.Tests
{
    /// <summary>
    /// Each job run through FormMain's menu, its dialogs and its BackgroundWorker, in a fresh
    /// working directory where the program keeps temp.bin and temp.csv.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// Record length in bytes for each file type, matching what WriteBin writes. Type 0 is 24
        /// bytes of date ints, 2 bools, 3 ints or uints, 9 doubles, 4 ints and 3 more ints or
        /// uints, giving 138. Type 2 adds 4 doubles, a 20-byte name, a uint and 4 doubles, giving
        /// 226. Type 4 adds a 10-byte name and 28 padding bytes, giving 264.
        /// </summary>
        static readonly Dictionary<int, int> RecordSize = new Dictionary<int, int> { { 0, 138 }, { 2, 226 }, { 4, 264 } };
        /// <summary>
        /// Column line of the short export layout, followed by the blank line the export writes
        /// after it.
        /// </summary>
        const string UserHeader = "Date Time,Mode,DB C,RH %,WB C,RH Override,SP RH Drying,Alarm,Fan\r\n\r\n";

        readonly string startDirectory = Directory.GetCurrentDirectory();
        readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public FormMainTests()
        {
            Directory.CreateDirectory(directory);
            // Each test works in its own empty directory, so the program's temp.bin and temp.csv
            // and the test's own files never meet those of another test.
            Directory.SetCurrentDirectory(directory);
            // The invariant culture fixes '.' as the decimal separator, which the expected CSV
            // text and values rely on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // The current directory is restored first, because Windows will not delete a directory
            // that is still current.
            Directory.SetCurrentDirectory(startDirectory);
            Directory.Delete(directory, true);
        }

        [Fact]
        public void Start_opens_the_main_window_as_manager()
        {
            string title = null;
            RunProgram(form => { title = form.Text; form.Close(); });
            Assert.EndsWith(" Manager", title);
        }

        [Theory]
        [InlineData(0, "Storage No. 7")]
        [InlineData(2, "Storage No. 7")]
        [InlineData(4, "No.7 Silo 2")]
        public void Open_fills_the_table_and_the_chart(int type, string storageTitle)
        {
            using (FormMain form = Start())
            {
                Open(form, WriteBin(type, RecordSize[type]));

                DataTable dt = Get<PropertiesObject>(form, "PO").dt;
                Assert.Equal(3, dt.Rows.Count);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(Row(type, i), dt.Rows[i].ItemArray);
                }

                Chart chart = Get<Chart>(form, "chart1");
                Assert.Equal("Grain Safe SN: 12345678901", chart.Titles["TitleSerialNumber"].Text);
                Assert.Equal(storageTitle, chart.Titles["TitleStorageNumber"].Text);
                // The Fan series plots 99.9 when the fan flag is set and 0 when it is not;
                // WriteBin clears it only for record 1.
                Assert.Equal(new[] { 99.9, 0, 99.9 }, Values(chart, "Fan"));
                Assert.Equal(new[] { 21.5, 22.5, 23.5 }, Values(chart, "DB C"));
                Assert.Equal(new[] { 65.5, 64.5, 63.5 }, Values(chart, "RH %"));
                Assert.Equal(new[] { 15.7, 15.7, 15.7 }, Values(chart, "WB C"));
            }
        }

        [Fact]
        public void Open_with_a_record_size_not_of_its_type_leaves_an_empty_table()
        {
            using (FormMain form = Start())
            {
                Open(form, WriteBin(0, 138));
                // The first Open fills three rows, so an empty table here shows that the
                // mismatched second file cleared them, not that the table was never filled.
                Open(form, WriteBin(0, 226));
                Assert.Equal(0, Get<PropertiesObject>(form, "PO").dt.Rows.Count);
            }
        }

        [Fact]
        public void Open_after_a_failed_load_loads_the_next_file()
        {
            using (FormMain form = Start())
            {
                string path = WriteBin(0, 138);
                byte[] bytes = File.ReadAllBytes(path);
                // The header is 24 bytes and one type-0 record is 138 bytes, so 24 + 138 is the
                // start of record 1, and its month int follows the 4-byte day; 13 is not a valid
                // month, so building the date fails and the load reports an error.
                bytes[24 + 138 + 4] = 13;                       // month of the second record
                File.WriteAllBytes("bad.bin", bytes);

                Open(form, "bad.bin", fails: true);
                Open(form, path);
                Assert.Equal(3, Get<PropertiesObject>(form, "PO").dt.Rows.Count);
            }
        }

        [Fact]
        public void Open_while_a_load_runs_takes_no_second_file()
        {
            using (FormMain form = Start())
            {
                ManualResetEvent loading = new ManualResetEvent(false);
                // The extra DoWork handler keeps the worker busy until the event is set, so the
                // second menu click below happens while the first load is still running.
                Get<BackgroundWorker>(form, "backgroundWorker1").DoWork += (s, e) => loading.WaitOne();
                Open(form, WriteBin(0, 138), whileLoading: () =>
                {
                    Choose(form, "openFileDialog1", WriteBin(2, 226), "openFileToolStripMenuItem");
                    loading.Set();
                });

                PropertiesObject PO = Get<PropertiesObject>(form, "PO");
                // fileType 0 and three rows show that the table still holds the first file, not
                // the type-2 file chosen during the load.
                Assert.Equal(0, PO.properties.fileType);
                Assert.Equal(3, PO.dt.Rows.Count);
            }
        }

        [Theory]
        [InlineData(0, "SN: 12345678901,Storage No. 07")]
        [InlineData(2, "SN: 12345678901,Storage No. 07")]
        [InlineData(4, "SN: 12345678901,Storage No. 07,Silo 2")]
        public void Export_writes_the_user_layout(int type, string serialLine)
        {
            using (FormMain form = Start())
            {
                Open(form, WriteBin(type, RecordSize[type]));
                Choose(form, "saveFileDialog1", "export.csv", "saveAsToolStripMenuItem");

                // The storage number 7 is written with two digits as 07, and the dates are day
                // first, with seconds dropped (record 0 is 5 March at 10:30:15).
                Assert.Equal(serialLine + "\r\n\r\n" + UserHeader
                    + "05/03/2025 10:30,Auto(-Auto Continuous),21.5,65.5,15.7,03,70,Off,On\r\n"
                    + "06/03/2025 10:30,Auto(-Auto Purge),22.5,64.5,15.7,03,70,On,Off\r\n"
                    + "07/03/2025 10:30,Auto(-Auto Protect),23.5,63.5,15.7,03,70,Off,On\r\n",
                    File.ReadAllText("export.csv"));
            }
        }

        [Fact]
        public void Export_of_an_empty_table_writes_only_the_header_and_returns_false()
        {
            PropertiesObject PO = new PropertiesObject();
            // With an empty table the export still writes the serial line and header, and returns
            // false; a fresh PropertiesObject gives a zero serial and storage number.
            Assert.False(FileData.writeCSVDataFileType0("empty.csv", false, ref PO));
            Assert.Equal("SN: 00000000000,Storage No. 00\r\n\r\n" + UserHeader, File.ReadAllText("empty.csv"));
        }

        [Theory]
        [InlineData(0, "05/03/2025 10:30:15,Auto(-Auto Continuous),21.5,65.5,15.7,01.12500,02.37500,03,70,"
            + "12,14,0.1000,0.2000,0.3000,0.4000,007,060,120,Off,On,0x0000AB")]
        [InlineData(2, "05/03/2025 10:30:15,Auto(-Auto Continuous),21.5,65.5,15.7,08.5,25.5,50.5,09.5,01.12500,02.37500,03,70,"
            + "Wheat,500,13.5,12.5,14.8,11.5,12,14,0.1000,0.2000,0.3000,0.4000,007,060,120,Off,On,0x0000AB")]
        [InlineData(4, "05/03/2025 10:30:15,Silo 0,Auto(-Auto Continuous),21.5,65.5,15.7,08.5,25.5,50.5,09.5,01.12500,02.37500,03,70,"
            + "Wheat,500,13.5,12.5,14.8,11.5,12,14,0.1000,0.2000,0.3000,0.4000,007,060,120,Off,On,0x0000AB")]
        public void Export_full_layout_puts_each_value_under_its_header(int type, string firstRow)
        {
            using (FormMain form = Start())
            {
                Open(form, WriteBin(type, RecordSize[type]));
                PropertiesObject PO = Get<PropertiesObject>(form, "PO");

                bool written = type == 0 ? FileData.writeCSVDataFileType0("full.csv", true, ref PO)
                    : type == 2 ? FileData.writeCSVDataFileType2("full.csv", true, ref PO)
                    : FileData.writeCSVDataFileType4("full.csv", true, ref PO);

                Assert.True(written);
                string[] lines = File.ReadAllLines("full.csv");
                // lines[4] is the first record: serial line, blank, column header, blank, then
                // data. 1.125 is written as 01.12500, and the uint 0xAB is written as 0x0000AB.
                Assert.Equal(firstRow, lines[4]);
                // The same comma count in header and row shows that no column was added or
                // skipped.
                Assert.Equal(lines[2].Split(',').Length, lines[4].Split(',').Length);
            }
        }

        [Fact]
        public void Save_chart_writes_png_for_png_names_and_bmp_for_others()
        {
            using (FormMain form = Start())
            {
                Open(form, WriteBin(0, 138));
                Choose(form, "saveFileDialog2", "chart.png", "saveChartAsImageFileToolStripMenuItem");
                // The name chart.jpg is not a png name, so the file should hold a bitmap even
                // though its extension says jpeg.
                Choose(form, "saveFileDialog2", "chart.jpg", "saveChartAsImageFileToolStripMenuItem");

                using (Image png = Image.FromFile("chart.png"))
                using (Image bmp = Image.FromFile("chart.jpg"))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, png.RawFormat);
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp, bmp.RawFormat);
                    // The saved image has the size of the chart control.
                    Assert.Equal(Get<Chart>(form, "chart1").Size, png.Size);
                }
            }
        }

        [Fact]
        public void Exit_removes_the_working_files()
        {
            File.WriteAllText("temp.bin", "");
            File.WriteAllText("temp.csv", "");
            // The program is run through its own entry point so that Exit goes through the normal
            // close path.
            RunProgram(form => Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick());
            Assert.False(File.Exists("temp.bin"));
            Assert.False(File.Exists("temp.csv"));
        }

        // Runs the program's entry point and acts on its main window once the window is up.
        static void RunProgram(Action<Form> whileRunning)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The WinForms timer only ticks once Application.Run has started the message loop,
                // so OpenForms[0] is the main window by then. It is stopped first so that the
                // action runs once.
                timer.Tick += (s, e) => { timer.Stop(); whileRunning(Application.OpenForms[0]); };
                timer.Start();
                // Main takes no parameters, hence the null arguments. Invoke blocks until the main
                // window closes, so whileRunning has to close it or the test never returns.
                typeof(FormMain).Assembly.EntryPoint.Invoke(null, null);
            }
        }

        static FormMain Start()
        {
            FormMain form = new FormMain();
            // Show starts no message loop of its own; Open pumps messages with
            // Application.DoEvents while it waits.
            form.Show();
            return form;
        }

        // Presets the dialog's file name, clicks the menu item and accepts the dialog it shows.
        static void Choose(FormMain form, string dialog, string fileName, string menuItem)
        {
            // The full path ties the file to this test's directory rather than to whatever folder
            // the dialog starts in.
            Get<FileDialog>(form, dialog).FileName = Path.GetFullPath(fileName);
            // The timer has to be running before the click, because the dialog shown by the menu
            // item blocks PerformClick until it is closed.
            using (Accepting())
            {
                Get<ToolStripMenuItem>(form, menuItem).PerformClick();
            }
        }

        // A started timer that accepts the next dialog or message box shown.
        static System.Windows.Forms.Timer Accepting()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // A modal dialog runs its own message loop, so this tick still fires while the
                // dialog is up. It clicks the AcceptButton of the first open form that has one,
                // and keeps polling every 50 ms until such a form appears.
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                if (shown != null)
                {
                    timer.Stop();
                    shown.AcceptButton.PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        // Opens the file from the menu, runs whileLoading and waits for the load to complete,
        // accepting the message that a failed load shows.
        static void Open(FormMain form, string path, bool fails = false, Action whileLoading = null)
        {
            RunWorkerCompletedEventArgs completed = null;
            // The handler is attached before the click so that a fast load cannot finish unseen.
            // Each call adds one more handler, and each sets only its own local.
            Get<BackgroundWorker>(form, "backgroundWorker1").RunWorkerCompleted += (s, e) => completed = e;
            Choose(form, "openFileDialog1", path, "openFileToolStripMenuItem");
            whileLoading?.Invoke();
            using (Accepting())
            {
                // RunWorkerCompleted is raised on the UI thread, so it only arrives while DoEvents
                // pumps messages. The 10-second limit stops a hung load from blocking the test,
                // and the Assert.NotNull below then fails it.
                for (DateTime end = DateTime.Now.AddSeconds(10); completed == null && DateTime.Now < end; Thread.Sleep(10))
                {
                    Application.DoEvents();
                }
            }
            Assert.NotNull(completed);
            // A failed load must end with an Error, and any other load must end without one.
            Assert.Equal(fails, completed.Error != null);
        }

        static T Get<T>(object owner, string field)
        {
            // Only instance fields declared non-public on the form's own type are found; a wrong
            // name gives null, and the call then throws.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static double[] Values(Chart chart, string series)
        {
            // Returns the Y values in the order the points were added.
            return chart.Series[series].Points.Values.Select(p => p.Y).ToArray();
        }

        // Three records in the layout backgroundWorker1_DoWork reads, fan on, off, on.
        static string WriteBin(int type, int recordSize)
        {
            string path = Path.GetFullPath("type" + type + "_" + recordSize + ".bin");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // Header: type, 11-digit serial, a float, storage number 7 and the record size, 24
                // bytes in all; type 4 adds 40 zero bytes.
                w.Write(type);
                w.Write(12345678901UL);
                w.Write(1.5f);
                w.Write(7);
                w.Write(recordSize);
                if (type == 4) w.Write(new byte[40]);

                for (int i = 0; i < 3; i++)
                {
                    foreach (int v in new[] { 5 + i, 3, 2025, 10, 30, 15 }) w.Write(v);
                    if (type == 4) w.Write(Text("Silo " + i, 10));
                    // Bool pair: the first is set only for record 1 and the second for the other
                    // records; Row maps them to the last "On"/"Off" columns.
                    w.Write(i == 1);
                    w.Write(i != 1);
                    w.Write(0xABu + (uint)i);
                    w.Write(5);
                    // Record i passes 5 and i as the mode values, so Row expects GetModeString(5,
                    // i).
                    w.Write(i);
                    w.Write(21.5 + i);
                    w.Write(65.5 - i);
                    w.Write(15.7);
                    if (type != 0) foreach (double v in new[] { 8.5, 25.5, 50.5, 9.5 }) w.Write(v);
                    w.Write(1.125);
                    w.Write(2.375);
                    foreach (int v in new[] { 3, 70, 12, 14 }) w.Write(v);
                    foreach (double v in new[] { 0.1, 0.2, 0.3, 0.4 }) w.Write(v);
                    w.Write(7);
                    w.Write(60u);
                    w.Write(120u);
                    if (type != 0)
                    {
                        w.Write(Text("Wheat", 20));
                        w.Write(500u);
                        foreach (double v in new[] { 13.5, 12.5, 14.8, 11.5 }) w.Write(v);
                    }
                    if (type == 4) w.Write(new byte[28]);
                }
            }
            return path;
        }

        /// <summary>
        /// Pads the ASCII text with zero bytes to a fixed width. Text longer than the width makes
        /// CopyTo throw.
        /// </summary>
        static byte[] Text(string text, int length)
        {
            byte[] bytes = new byte[length];
            System.Text.Encoding.ASCII.GetBytes(text).CopyTo(bytes, 0);
            return bytes;
        }

        // The row the program should make of record i, in the table's column order.
        static object[] Row(int type, int i)
        {
            List<object> row = new List<object> { new DateTime(2025, 3, 5 + i, 10, 30, 15) };
            if (type == 4) row.Add("Silo " + i);
            row.AddRange(new object[] { FileData.GetModeString(5, i), 21.5 + i, 65.5 - i, 15.7 });
            if (type != 0) row.AddRange(new object[] { 8.5, 25.5, 50.5, 9.5 });
            row.AddRange(new object[] { 1.125, 2.375, 3, 70 });
            // The exact value types matter, because ItemArray is compared element by element with
            // object equality, so 500u, 60u and 120u must stay uint and 3, 70 must stay int.
            if (type != 0) row.AddRange(new object[] { "Wheat", 500u, 13.5, 12.5, 14.8, 11.5 });
            row.AddRange(new object[] { 12, 14, 0.1, 0.2, 0.3, 0.4, 7, 60u, 120u });
            row.AddRange(new object[] { i == 1 ? "On" : "Off", i == 1 ? "Off" : "On", 0xABu + (uint)i });
            return row.ToArray();
        }
    }
}
