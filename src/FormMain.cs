/*
 * Loads a binary log of timestamped records into a DataTable on a background worker, charts fan
 * state and three air readings over time, and exports the table to CSV or the chart to an image.
 * Opening a .bin file copies it to temp.bin, clears PO.dt and starts backgroundWorker1. DoWork
 * then reads the header and records into PO, ProgressChanged moves the bar, and RunWorkerCompleted
 * calls displayChart, which picks a layout by fileType. PO is the state shared by all of these:
 * the worker fills its properties and table, and the chart, the CSV writers and the titles read
 * them. Exit deletes the temporary files.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Grain_Safe_Data_Manager
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Passed to every FileData CSV writer below and read once in FormMain_Load, where true
        /// adds " Administrator" to the caption and false adds " Manager"; it starts false here.
        /// </summary>
        static bool accessLevel = false;    // 0 = user, 1 = administrator

        // file properties
                // file properties object - long term storage of file properties
        PropertiesObject PO = new PropertiesObject();        

        // file properties data - temporary used when reading data from the file
        private static int day;
        /// <summary>
        /// With day above, these statics are scratch space for a single record. Each DoWork loop
        /// overwrites them field by field and then copies them into a new DataRow, so after a load
        /// they hold the last record read. Only the worker thread writes them.
        /// </summary>
        private static int month;
        private static int year;
        private static int hour;
        private static int minute;
        private static int second;
        private static bool alarmState;
        private static bool fanState;
        private static uint digitalInputs;
        private static int mode;
        private static int subMode;
        private static double ambientDryBulbTemp;
        private static double ambientRH;
        /// <summary>
        /// ambientSpecificHumidity, the exhaust fields and startWeight through exhaustEMC are read
        /// only by the type 2 and type 4 loops, so a type 0 load leaves them as they were.
        /// </summary>
        private static double ambientWetBulbTemp;
        private static double ambientSpecificHumidity;
        private static double exhaustDryBulbTemp;
        private static double exhaustRH;
        private static double exhaustSpecificHumidity;
        private static double setPointAutoPurge;
        private static double setPointAutoProtect;
        private static int RHOverride;
        private static int setPointRH;
        private static int flowRateCooling;
        private static int flowRateDrying;
        private static double autoPurgeRampUpRate;
        private static double rampDownPurgeRate;
        private static double autoProtectRampUpRate;
        private static double rampDownProtectRate;
        private static int staggerStartTime;
        private static uint genPrestartTime;
        private static uint genCoolTime;
        private static uint startWeight;
        private static double estimatedMoisture;
        private static double setPointMoisture;
        private static double ambientEMC;
        private static double exhaustEMC;

        public FormMain()
        {
            // Creates the menu, dialogs, chart, progress bar and worker and hooks up their
            // handlers, so it has to run before any handler in this class touches those controls.
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The designer caption gains its role suffix here, once, before the form is first
            // shown.
            if (accessLevel == true)
            {
                this.Text = this.Text + " Administrator";
            }
            else
            {
                this.Text = this.Text + " Manager";
            }
        }

        // open a file
        public void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A load still running reads temp.bin and fills PO.dt, so no new file is taken until
            // it completes.
            if (backgroundWorker1.IsBusy)
            {
                return;
            }

            // DoWork opens whatever PO.filename names, so this fixed relative name, resolved
            // against the working directory, is both what the worker reads and what Exit deletes.
            // It is set even when the dialog is then cancelled.
            PO.filename = "temp.bin";

            // Cancel leaves everything as it was. FileName starts as "open" from the designer, so
            // nothing happens until a .bin file has been chosen.
            // EndsWith here is case-sensitive, so a name ending in ".BIN" is ignored.
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.EndsWith("bin"))    // if the file is binary
            {
                // Passing true overwrites a temp.bin left by an earlier load; the chosen file
                // itself is only read.
                File.Copy(openFileDialog1.FileName, "temp.bin", true);              // move it to a temporary file
                // The copy keeps a read-only attribute, which would stop the worker opening it and
                // the next copy over it.
                File.SetAttributes("temp.bin", System.IO.FileAttributes.Normal);

                // Clear removes the rows but keeps the previous file type's columns, which DoWork
                // later drops with Reset. If DoWork returns early on a wrong record size, this
                // empty table is what the chart shows.
                PO.dt.Clear();                                                      // clear the data table

                // RunWorkerAsync throws InvalidOperationException when the worker is already busy,
                // and the IsBusy check at the top rules that out.
                backgroundWorker1.RunWorkerAsync();                               // process that file
            }
            else
            {
            }
        }

        // refresh the chart
        private void displayChart()
        {
            // fileType is the first Int32 of the file, read in DoWork. Any value other than 0, 2
            // or 4 leaves the chart and its titles as the previous load drew them.
            switch(PO.properties.fileType)
            {
                case 0:                 
                    displayChartType0();
                    break;

                case 2:
                    displayChartType2();
                    break;

                case 4:
                    displayChartType4();
                    break;
            }
        }

        /// <summary>
        /// Draws a type 0 table. Here Date Time is column 0, DB C, RH % and WB C are columns 2 to
        /// 4, and Fan is column 19, following the order of Columns.Add in DoWork, so any change to
        /// that order must be mirrored here.
        /// </summary>
        private void displayChartType0()
        {
            // Titles are looked up by the names the designer gave them, "TitleSerialNumber" and
            // "TitleStorageNumber", so those names must stay in step.
            chart1.Titles["TitleSerialNumber"].Text = "Grain Safe SN: " + PO.properties.serialNumber;
            chart1.Titles["TitleStorageNumber"].Text = "Storage No. " + PO.properties.storageNumber;

            // clear all series
            chart1.Series.Clear();

            // add all series
            chart1.Series.Add("Fan");
            // Series are found by name through the indexer, so each name used below must match the
            // one just added. The Clear above matters because adding a second series with a name
            // already in the collection throws.
            chart1.Series["Fan"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Area;
            // An alpha of 50 out of 255 makes the fan area translucent, so the three lines stay
            // visible over it.
            chart1.Series["Fan"].Color = Color.FromArgb(50, 0, 127, 255);

            chart1.Series.Add("DB C");
            chart1.Series["DB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["DB C"].Color = Color.FromArgb(255, 0, 0);
            chart1.Series["DB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("RH %");
            chart1.Series["RH %"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["RH %"].Color = Color.FromArgb(0, 127, 0);
            chart1.Series["RH %"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("WB C");
            chart1.Series["WB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["WB C"].Color = Color.FromArgb(0, 127, 255);
            chart1.Series["WB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            // add all data points
            foreach (DataRow row in PO.dt.Rows)
            {
                object[] array = row.ItemArray;

                double fan;

                // fan state
                if ((string)array[19] == "On")
                {
                    // The Fan column holds the text FileData.GetBoolString made from fanState, and
                    // only the exact string "On" counts as running. The area therefore steps
                    // between 0 and 99.9, and any other text plots as 0.
                    fan = 99.9;
                }
                else
                {
                    fan = 0;
                }

                // Date Time is stored as DateTime, so the X values are dates, and the designer's
                // ScaleView minimum of 5 days limits how far the X axis can zoom in. The line Y
                // values are taken straight from the row as boxed doubles.
                chart1.Series["Fan"].Points.AddXY( ((DateTime)array[0]), fan );
                chart1.Series["DB C"].Points.AddXY( ((DateTime)array[0]), array[2] );
                chart1.Series["RH %"].Points.AddXY( ((DateTime)array[0]), array[3]);
                chart1.Series["WB C"].Points.AddXY( ((DateTime)array[0]), array[4] );
            }

            // #VALX and #VALY are chart keywords for each point's X and Y, formatted here as
            // day/month/year hours:minutes and one decimal place, so a reading of 21.47 shows as
            // 21.5 C. The Fan series gets no tooltip.
            chart1.Series["DB C"].ToolTip = "DB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
            chart1.Series["RH %"].ToolTip = "RH #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} %";
            chart1.Series["WB C"].ToolTip = "WB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
        }

        /// <summary>
        /// Draws the same way as the type 0 layout, but Fan sits at index 29, because type 2 rows
        /// carry ten more columns (specific humidity, exhaust, grain and moisture values) ahead of
        /// it.
        /// </summary>
        private void displayChartType2()
        {
            chart1.Titles["TitleSerialNumber"].Text = "Grain Safe SN: " + PO.properties.serialNumber;
            chart1.Titles["TitleStorageNumber"].Text = "Storage No. " + PO.properties.storageNumber;

            // clear all series
            chart1.Series.Clear();

            // add all series
            chart1.Series.Add("Fan");
            chart1.Series["Fan"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Area;
            chart1.Series["Fan"].Color = Color.FromArgb(50, 0, 127, 255);

            chart1.Series.Add("DB C");
            chart1.Series["DB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["DB C"].Color = Color.FromArgb(255, 0, 0);
            chart1.Series["DB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("RH %");
            chart1.Series["RH %"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["RH %"].Color = Color.FromArgb(0, 127, 0);
            chart1.Series["RH %"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("WB C");
            chart1.Series["WB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["WB C"].Color = Color.FromArgb(0, 127, 255);
            chart1.Series["WB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            // add all data points
            foreach (DataRow row in PO.dt.Rows)
            {
                object[] array = row.ItemArray;

                double fan;

                // fan state
                if ((string)array[29] == "On")
                {
                    fan = 99.9;
                }
                else
                {
                    fan = 0;
                }

                chart1.Series["Fan"].Points.AddXY(((DateTime)array[0]), fan);
                chart1.Series["DB C"].Points.AddXY(((DateTime)array[0]), array[2]);
                chart1.Series["RH %"].Points.AddXY(((DateTime)array[0]), array[3]);
                chart1.Series["WB C"].Points.AddXY(((DateTime)array[0]), array[4]);
            }

            chart1.Series["DB C"].ToolTip = "DB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
            chart1.Series["RH %"].ToolTip = "RH #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} %";
            chart1.Series["WB C"].ToolTip = "WB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
        }

        /// <summary>
        /// In the type 4 layout, Storage Name occupies column 1, so every later column moves up by
        /// one: the readings are at 3 to 5 and Fan is at 30.
        /// </summary>
        private void displayChartType4()
        {
            chart1.Titles["TitleSerialNumber"].Text = "Grain Safe SN: " + PO.properties.serialNumber;
            // storageName is the name from the file's last record, which DoWork stores, and it
            // appears after the storage number, as in "No.3 North".
            chart1.Titles["TitleStorageNumber"].Text = "No." + PO.properties.storageNumber + " " + PO.properties.storageName;

            // clear all series
            chart1.Series.Clear();

            // add all series
            chart1.Series.Add("Fan");
            chart1.Series["Fan"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Area;
            chart1.Series["Fan"].Color = Color.FromArgb(50, 0, 127, 255);

            chart1.Series.Add("DB C");
            chart1.Series["DB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["DB C"].Color = Color.FromArgb(255, 0, 0);
            chart1.Series["DB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("RH %");
            chart1.Series["RH %"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["RH %"].Color = Color.FromArgb(0, 127, 0);
            chart1.Series["RH %"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            chart1.Series.Add("WB C");
            chart1.Series["WB C"].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            chart1.Series["WB C"].Color = Color.FromArgb(0, 127, 255);
            chart1.Series["WB C"].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Diamond;

            // add all data points
            foreach (DataRow row in PO.dt.Rows)
            {
                object[] array = row.ItemArray;

                double fan;

                // fan state
                if ((string)array[30] == "On")
                {
                    fan = 99.9;
                }
                else
                {
                    fan = 0;
                }

                chart1.Series["Fan"].Points.AddXY(((DateTime)array[0]), fan);
                chart1.Series["DB C"].Points.AddXY(((DateTime)array[0]), array[3]);
                chart1.Series["RH %"].Points.AddXY(((DateTime)array[0]), array[4]);
                chart1.Series["WB C"].Points.AddXY(((DateTime)array[0]), array[5]);
            }

            chart1.Series["DB C"].ToolTip = "DB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
            chart1.Series["RH %"].ToolTip = "RH #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} %";
            chart1.Series["WB C"].ToolTip = "WB #VALX{dd/MM/yyyy HH:mm}, #VALY{.0} C";
        }

        // save the recorded data to a data file and ask for the file name
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The export follows the fileType of the last loaded file, and the chosen path is not
            // written for any other type. accessLevel and PO go to whichever writer matches.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if(PO.properties.fileType == 0)
                {
                    FileData.writeCSVDataFileType0(saveFileDialog1.FileName, accessLevel, ref PO);
                }

                if(PO.properties.fileType == 2)
                {
                    FileData.writeCSVDataFileType2(saveFileDialog1.FileName, accessLevel, ref PO);
                }

                if(PO.properties.fileType == 4)
                {
                    FileData.writeCSVDataFileType4(saveFileDialog1.FileName, accessLevel, ref PO);
                }
            }
        }

        // clean up and exit
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both names are relative, so these remove files in the current working directory, the
            // same place openFileToolStripMenuItem_Click copied temp.bin to.
            if (File.Exists("temp.csv"))
            {
                File.Delete("temp.csv");
            }

            if (File.Exists("temp.bin"))
            {
                File.Delete("temp.bin");
            }

            backgroundWorker1.Dispose();
            Application.Exit();
        }

        // save a chart image to a png, gif, tif, or bmp file
        private void saveChartAsImageFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DataVisualization.Charting.ChartImageFormat fileType;

             if (saveFileDialog2.ShowDialog() == DialogResult.OK)
            {
                // Bmp is the default, and EndsWith is case-sensitive, so only names ending in
                // lower-case "png", "gif" or "tif" change the format. For example, "chart.PNG" is
                // written as a bitmap under that name.
                fileType = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp;

                if(saveFileDialog2.FileName.EndsWith("png"))
                {
                    fileType = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png;   
                }
                else if(saveFileDialog2.FileName.EndsWith("gif"))
                {
                    fileType = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Gif;   
                }
                else if(saveFileDialog2.FileName.EndsWith("tif"))
                {
                    fileType = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Tiff;
                }

                chart1.SaveImage(saveFileDialog2.FileName, fileType);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread started by RunWorkerAsync, and it fills PO.properties and
        /// rebuilds PO.dt from the file. Any exception it throws ends the load and reaches
        /// RunWorkerCompleted as e.Error. When the file is missing, nothing in PO changes.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] b;
            string grainType;
            // progressInterval is the number of records per percent step, and it stays 0 when
            // there are too few records to report.
            long progressInterval = 0;
            int progressValue = 0;

            if (!File.Exists(PO.filename))                      // file does not exist...
            {
            }
            else
            {
                // The file is opened with the default ReadWrite access. A file shorter than the
                // header makes the reads below throw EndOfStreamException, which BackgroundWorker
                // passes to RunWorkerCompleted; the using closes the file then too.
                FileStream fs = new FileStream(PO.filename, FileMode.Open);
                using BinaryReader br = new BinaryReader(fs);

                // The fixed header is 24 bytes, read little-endian in this order: file type (4),
                // serial number (8), firmware version (4), storage number (4) and bytes per record
                // (4). The stored record size is then checked against the layout each type's loop
                // reads.
                PO.properties.fileType = br.ReadInt32();
                PO.properties.serialNumber = br.ReadUInt64();
                PO.properties.firmwareVersion = br.ReadSingle();
                PO.properties.storageNumber = br.ReadInt32();
                PO.properties.bytesPerRecord = br.ReadInt32();

                // file type C
                if (PO.properties.fileType == 4)
                {
                    // 264 is the type 4 record length: 236 bytes of fields, the 24+10+2+44+136+20
                    // of the reads below, plus 28 bytes skipped at the end. A mismatch ends the
                    // load, and the caller has already emptied PO.dt.
                    if (PO.properties.bytesPerRecord != 264)
                    {
                        br.Close();
                        br.Dispose();
                        return;
                    }

                    // Type 4 headers are 64 bytes long, so the 40 bytes after the 24 already read
                    // are skipped to put the stream at the first record. i counts byte offsets,
                    // not iterations from zero.
                    for (int i = 24; i < 64; i++)
                    {
                        br.ReadByte();
                    }

                    PO.properties.bytesPerHeader = 64;
                }

                // file type B
                if (PO.properties.fileType == 2)
                {
                    // 226 is exactly what the type 2 loop reads: six Int32 date-time parts (24),
                    // two Booleans (2), eleven other 4-byte values (44), seventeen doubles (136)
                    // and the 20-byte grain type.
                    if (PO.properties.bytesPerRecord != 226)
                    {
                        br.Close();
                        br.Dispose();
                        return;
                    }

                    PO.properties.bytesPerHeader = 24;
                }

                if (PO.properties.fileType == 0)
                {
                    // 138 is what the type 0 loop reads: 24 date-time bytes, two Booleans, ten
                    // 4-byte values (40) and nine doubles (72).
                    if (PO.properties.bytesPerRecord != 138)
                    {
                        br.Close();
                        br.Dispose();
                        return;
                    }

                    PO.properties.bytesPerHeader = 24;
                }

                // Integer division drops any partial trailing record. For example, a type 0 file
                // of 138,074 bytes gives (138,074 - 24) / 138 = 1000 records, and its last 50
                // bytes are never read. For an unrecognised type, bytesPerHeader keeps whatever
                // value PO held before.
                PO.properties.numberOfRecords = (fs.Length - PO.properties.bytesPerHeader) / PO.properties.bytesPerRecord;

                // With 1000 records the interval is 10, and reports at i = 0, 10, …, 990 give 0 to
                // 99. With 250 records the interval is 2, and i/2 reaches 124, which the clamp
                // below cuts to 100.
                progressInterval = PO.properties.numberOfRecords / 100;

                PO.dt.Clear();
                // Reset also drops the previous load's columns, which Clear alone keeps. Without
                // it, re-adding a column named "Date Time" to the old schema would throw, so each
                // load builds the schema of its own file type.
                PO.dt.Reset();

                // file type A
                if (PO.properties.fileType == 0)
                {
                    // Rows.Add fills values by position, and displayChartType0 reads them by
                    // index, so this column order, Fan at 19, is shared by both and by the
                    // Rows.Add call below.
                    PO.dt.Columns.Add("Date Time", typeof(DateTime));
                    PO.dt.Columns.Add("Mode", typeof(string));
                    PO.dt.Columns.Add("DB C", typeof(double));
                    PO.dt.Columns.Add("RH %", typeof(double));
                    PO.dt.Columns.Add("WB C", typeof(double));
                    PO.dt.Columns.Add("SP Auto Purge", typeof(double));
                    PO.dt.Columns.Add("SP Auto Protect", typeof(double));
                    PO.dt.Columns.Add("RH Override", typeof(int));
                    PO.dt.Columns.Add("SP RH Drying", typeof(int));
                    PO.dt.Columns.Add("Flow Cooling", typeof(int));
                    PO.dt.Columns.Add("Flow Drying", typeof(int));
                    PO.dt.Columns.Add("Ramp Up Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Up Protect", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Protect", typeof(double));
                    PO.dt.Columns.Add("Stagger Start", typeof(int));
                    PO.dt.Columns.Add("Gen Prestart", typeof(UInt32));
                    PO.dt.Columns.Add("Gen Cool", typeof(UInt32));
                    PO.dt.Columns.Add("Alarm", typeof(string));
                    PO.dt.Columns.Add("Fan", typeof(string));
                    PO.dt.Columns.Add("Digital Inputs", typeof(UInt32));

                    for (long i = 0; i < PO.properties.numberOfRecords; i++)
                    {
                        // progressInterval > 0 is tested first, so the modulo never runs with a
                        // zero divisor, which would throw DivideByZeroException.
                        if (progressInterval > 0 && i % progressInterval == 0)
                        {
                            Thread.Sleep(1);
                            progressValue = (int)(i / progressInterval);
                            if (progressValue > 100)
                            {
                                progressValue = 100;
                            }

                            // ReportProgress passes the value to backgroundWorker1_ProgressChanged
                            // on the UI thread. It relies on WorkerReportsProgress, which the
                            // designer sets to true; without it the call throws
                            // InvalidOperationException.
                            backgroundWorker1.ReportProgress(progressValue);
                        }

                        // These reads follow the on-disk record field by field, because
                        // BinaryReader reads sequentially: one misplaced or resized read shifts
                        // every later field and every later record. ReadBoolean consumes one byte
                        // each.
                        day = br.ReadInt32();
                        month = br.ReadInt32();
                        year = br.ReadInt32();
                        hour = br.ReadInt32();
                        minute = br.ReadInt32();
                        second = br.ReadInt32();
                        alarmState = br.ReadBoolean();
                        fanState = br.ReadBoolean();
                        digitalInputs = br.ReadUInt32();
                        mode = br.ReadInt32();
                        subMode = br.ReadInt32();
                        ambientDryBulbTemp = br.ReadDouble();
                        ambientRH = br.ReadDouble();
                        ambientWetBulbTemp = br.ReadDouble();
                        setPointAutoPurge = br.ReadDouble();
                        setPointAutoProtect = br.ReadDouble();
                        RHOverride = br.ReadInt32();
                        setPointRH = br.ReadInt32();
                        flowRateCooling = br.ReadInt32();
                        flowRateDrying = br.ReadInt32();
                        autoPurgeRampUpRate = br.ReadDouble();
                        rampDownPurgeRate = br.ReadDouble();
                        autoProtectRampUpRate = br.ReadDouble();
                        rampDownProtectRate = br.ReadDouble();
                        staggerStartTime = br.ReadInt32();
                        genPrestartTime = br.ReadUInt32();
                        genCoolTime = br.ReadUInt32();

                        // DateTime throws ArgumentOutOfRangeException for impossible parts such as
                        // month 0 or day 31 in April. The load then stops at that record, and the
                        // rows already added stay in PO.dt and are charted.
                        DateTime dateTime = new DateTime(year, month, day, hour, minute, second);

                        // mode and subMode merge into one Mode string through
                        // FileData.GetModeString, and the two flags become text through
                        // GetBoolString; the Fan text is later compared with "On" by the chart.
                        PO.dt.Rows.Add(dateTime,
                                    FileData.GetModeString(mode, subMode),
                                    ambientDryBulbTemp,
                                    ambientRH,
                                    ambientWetBulbTemp,
                                    setPointAutoPurge,
                                    setPointAutoProtect,
                                    RHOverride,
                                    setPointRH,
                                    flowRateCooling,
                                    flowRateDrying,
                                    autoPurgeRampUpRate,
                                    rampDownPurgeRate,
                                    autoProtectRampUpRate,
                                    rampDownProtectRate,
                                    staggerStartTime,
                                    genPrestartTime,
                                    genCoolTime,
                                    FileData.GetBoolString(alarmState),
                                    FileData.GetBoolString(fanState),
                                    digitalInputs
                        );
                    }
                }

                // file type B
                if (PO.properties.fileType == 2)
                {
                    // The type 2 schema has 31 columns with Fan at 29. Its order differs from the
                    // read order: the grain and moisture columns come before the flow rates here,
                    // although the file stores them after gen cool.
                    PO.dt.Columns.Add("Date Time", typeof(DateTime));
                    PO.dt.Columns.Add("Mode", typeof(string));
                    PO.dt.Columns.Add("In DB C", typeof(double));
                    PO.dt.Columns.Add("In RH %", typeof(double));
                    PO.dt.Columns.Add("In WB C", typeof(double));
                    PO.dt.Columns.Add("In SH g/kg", typeof(double));
                    PO.dt.Columns.Add("Out DB C", typeof(double));
                    PO.dt.Columns.Add("Out RH %", typeof(double));
                    PO.dt.Columns.Add("Out SH g/kg", typeof(double));
                    PO.dt.Columns.Add("SP Auto Purge", typeof(double));
                    PO.dt.Columns.Add("SP Auto Protect", typeof(double));
                    PO.dt.Columns.Add("RH Override", typeof(int));
                    PO.dt.Columns.Add("SP RH Drying", typeof(int));
                    PO.dt.Columns.Add("Grain Type", typeof(string));
                    PO.dt.Columns.Add("Start Weight", typeof(UInt32));
                    PO.dt.Columns.Add("Est Moisture %", typeof(double));
                    PO.dt.Columns.Add("SP Moisture %", typeof(double));
                    PO.dt.Columns.Add("In EMC %", typeof(double));
                    PO.dt.Columns.Add("Out EMC %", typeof(double));
                    PO.dt.Columns.Add("Flow Cooling", typeof(int));
                    PO.dt.Columns.Add("Flow Drying", typeof(int));
                    PO.dt.Columns.Add("Ramp Up Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Up Protect", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Protect", typeof(double));
                    PO.dt.Columns.Add("Stagger Start", typeof(int));
                    PO.dt.Columns.Add("Gen Prestart", typeof(UInt32));
                    PO.dt.Columns.Add("Gen Cool", typeof(UInt32));
                    PO.dt.Columns.Add("Alarm", typeof(string));
                    PO.dt.Columns.Add("Fan", typeof(string));
                    PO.dt.Columns.Add("Digital Inputs", typeof(UInt32));

                    // Unlike the type 0 loop, this loop makes no ReportProgress call, so the bar
                    // stays at 0 during a type 2 load.
                    for (long i = 0; i < PO.properties.numberOfRecords; i++)
                    {
                        day = br.ReadInt32();
                        month = br.ReadInt32();
                        year = br.ReadInt32();
                        hour = br.ReadInt32();
                        minute = br.ReadInt32();
                        second = br.ReadInt32();
                        alarmState = br.ReadBoolean();
                        fanState = br.ReadBoolean();
                        digitalInputs = br.ReadUInt32();
                        mode = br.ReadInt32();
                        subMode = br.ReadInt32();
                        ambientDryBulbTemp = br.ReadDouble();
                        ambientRH = br.ReadDouble();
                        ambientWetBulbTemp = br.ReadDouble();
                        ambientSpecificHumidity = br.ReadDouble();
                        exhaustDryBulbTemp = br.ReadDouble();
                        exhaustRH = br.ReadDouble();
                        exhaustSpecificHumidity = br.ReadDouble();
                        setPointAutoPurge = br.ReadDouble();
                        setPointAutoProtect = br.ReadDouble();
                        RHOverride = br.ReadInt32();
                        setPointRH = br.ReadInt32();
                        flowRateCooling = br.ReadInt32();
                        flowRateDrying = br.ReadInt32();
                        autoPurgeRampUpRate = br.ReadDouble();
                        rampDownPurgeRate = br.ReadDouble();
                        autoProtectRampUpRate = br.ReadDouble();
                        rampDownProtectRate = br.ReadDouble();
                        staggerStartTime = br.ReadInt32();
                        genPrestartTime = br.ReadUInt32();
                        genCoolTime = br.ReadUInt32();

                        // Grain type is a fixed 20-byte field decoded with the platform default
                        // encoding. Trim('\0') strips NUL padding from both ends only, so "Wheat"
                        // followed by 15 NULs becomes "Wheat".
                        b = br.ReadBytes(20);
                        grainType = System.Text.Encoding.Default.GetString(b);
                        grainType = grainType.Trim('\0');

                        startWeight = br.ReadUInt32();
                        estimatedMoisture = br.ReadDouble();
                        setPointMoisture = br.ReadDouble();
                        ambientEMC = br.ReadDouble();
                        exhaustEMC = br.ReadDouble();

                        // As in the type 0 loop, an impossible date part ends the load at this
                        // record.
                        DateTime dateTime = new DateTime(year, month, day, hour, minute, second);

                        PO.dt.Rows.Add(dateTime,
                                    FileData.GetModeString(mode, subMode),
                                    ambientDryBulbTemp,
                                    ambientRH,
                                    ambientWetBulbTemp,
                                    ambientSpecificHumidity,
                                    exhaustDryBulbTemp,
                                    exhaustRH,
                                    exhaustSpecificHumidity,
                                    setPointAutoPurge,
                                    setPointAutoProtect,
                                    RHOverride,
                                    setPointRH,
                                    grainType,
                                    startWeight,
                                    estimatedMoisture,
                                    setPointMoisture,
                                    ambientEMC,
                                    exhaustEMC,
                                    flowRateCooling,
                                    flowRateDrying,
                                    autoPurgeRampUpRate,
                                    rampDownPurgeRate,
                                    autoProtectRampUpRate,
                                    rampDownProtectRate,
                                    staggerStartTime,
                                    genPrestartTime,
                                    genCoolTime,
                                    FileData.GetBoolString(alarmState),
                                    FileData.GetBoolString(fanState),
                                    digitalInputs
                        );
                    }
                }

                // file type C
                if (PO.properties.fileType == 4)
                {
                    // The type 4 schema is the type 2 schema with Storage Name inserted at column
                    // 1, giving 32 columns with Fan at 30, as displayChartType4 expects.
                    PO.dt.Columns.Add("Date Time", typeof(DateTime));
                    PO.dt.Columns.Add("Storage Name", typeof(string));
                    PO.dt.Columns.Add("Mode", typeof(string));
                    PO.dt.Columns.Add("In DB C", typeof(double));
                    PO.dt.Columns.Add("In RH %", typeof(double));
                    PO.dt.Columns.Add("In WB C", typeof(double));
                    PO.dt.Columns.Add("In SH g/kg", typeof(double));
                    PO.dt.Columns.Add("Out DB C", typeof(double));
                    PO.dt.Columns.Add("Out RH %", typeof(double));
                    PO.dt.Columns.Add("Out SH g/kg", typeof(double));
                    PO.dt.Columns.Add("SP Auto Purge", typeof(double));
                    PO.dt.Columns.Add("SP Auto Protect", typeof(double));
                    PO.dt.Columns.Add("RH Override", typeof(int));
                    PO.dt.Columns.Add("SP RH Drying", typeof(int));
                    PO.dt.Columns.Add("Grain Type", typeof(string));
                    PO.dt.Columns.Add("Start Weight", typeof(UInt32));
                    PO.dt.Columns.Add("Est Moisture %", typeof(double));
                    PO.dt.Columns.Add("SP Moisture %", typeof(double));
                    PO.dt.Columns.Add("In EMC %", typeof(double));
                    PO.dt.Columns.Add("Out EMC %", typeof(double));
                    PO.dt.Columns.Add("Flow Cooling", typeof(int));
                    PO.dt.Columns.Add("Flow Drying", typeof(int));
                    PO.dt.Columns.Add("Ramp Up Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Purge", typeof(double));
                    PO.dt.Columns.Add("Ramp Up Protect", typeof(double));
                    PO.dt.Columns.Add("Ramp Down Protect", typeof(double));
                    PO.dt.Columns.Add("Stagger Start", typeof(int));
                    PO.dt.Columns.Add("Gen Prestart", typeof(UInt32));
                    PO.dt.Columns.Add("Gen Cool", typeof(UInt32));
                    PO.dt.Columns.Add("Alarm", typeof(string));
                    PO.dt.Columns.Add("Fan", typeof(string));
                    PO.dt.Columns.Add("Digital Inputs", typeof(UInt32));

                    // This loop makes no ReportProgress call either, so the bar stays at 0 during
                    // a type 4 load.
                    for (long i = 0; i < PO.properties.numberOfRecords; i++)
                    {
                        day = br.ReadInt32();
                        month = br.ReadInt32();
                        year = br.ReadInt32();
                        hour = br.ReadInt32();
                        minute = br.ReadInt32();
                        second = br.ReadInt32();

                        // The 10-byte storage name lies between the date-time parts and the alarm
                        // flag, so it is read at this point. Its NUL padding is trimmed the same
                        // way as the grain type.
                        b = br.ReadBytes(10);
                        string storageName = System.Text.Encoding.Default.GetString(b);
                        storageName = storageName.Trim('\0');

                        alarmState = br.ReadBoolean();
                        fanState = br.ReadBoolean();
                        digitalInputs = br.ReadUInt32();
                        mode = br.ReadInt32();
                        subMode = br.ReadInt32();
                        ambientDryBulbTemp = br.ReadDouble();
                        ambientRH = br.ReadDouble();
                        ambientWetBulbTemp = br.ReadDouble();
                        ambientSpecificHumidity = br.ReadDouble();
                        exhaustDryBulbTemp = br.ReadDouble();
                        exhaustRH = br.ReadDouble();
                        exhaustSpecificHumidity = br.ReadDouble();
                        setPointAutoPurge = br.ReadDouble();
                        setPointAutoProtect = br.ReadDouble();
                        RHOverride = br.ReadInt32();
                        setPointRH = br.ReadInt32();
                        flowRateCooling = br.ReadInt32();
                        flowRateDrying = br.ReadInt32();
                        autoPurgeRampUpRate = br.ReadDouble();
                        rampDownPurgeRate = br.ReadDouble();
                        autoProtectRampUpRate = br.ReadDouble();
                        rampDownProtectRate = br.ReadDouble();
                        staggerStartTime = br.ReadInt32();
                        genPrestartTime = br.ReadUInt32();
                        genCoolTime = br.ReadUInt32();

                        b = br.ReadBytes(20);
                        grainType = System.Text.Encoding.Default.GetString(b);
                        grainType = grainType.Trim('\0');

                        startWeight = br.ReadUInt32();
                        estimatedMoisture = br.ReadDouble();
                        setPointMoisture = br.ReadDouble();
                        ambientEMC = br.ReadDouble();
                        exhaustEMC = br.ReadDouble();

                        // j runs over the record's byte offsets 236 to 263, skipping the 28 bytes
                        // after the last field so the next read starts at the next record. If
                        // fields are added, the 236 must move with them.
                        for (int j = 236; j < 264; j++)
                        {
                            br.ReadByte();
                        }

                        DateTime dateTime = new DateTime(year, month, day, hour, minute, second);

                        PO.dt.Rows.Add(dateTime,
                                    storageName,
                                    FileData.GetModeString(mode, subMode),
                                    ambientDryBulbTemp,
                                    ambientRH,
                                    ambientWetBulbTemp,
                                    ambientSpecificHumidity,
                                    exhaustDryBulbTemp,
                                    exhaustRH,
                                    exhaustSpecificHumidity,
                                    setPointAutoPurge,
                                    setPointAutoProtect,
                                    RHOverride,
                                    setPointRH,
                                    grainType,
                                    startWeight,
                                    estimatedMoisture,
                                    setPointMoisture,
                                    ambientEMC,
                                    exhaustEMC,
                                    flowRateCooling,
                                    flowRateDrying,
                                    autoPurgeRampUpRate,
                                    rampDownPurgeRate,
                                    autoProtectRampUpRate,
                                    rampDownProtectRate,
                                    staggerStartTime,
                                    genPrestartTime,
                                    genCoolTime,
                                    FileData.GetBoolString(alarmState),
                                    FileData.GetBoolString(fanState),
                                    digitalInputs
                        );

                        // Only the last record's storage name is kept in PO.properties, for the
                        // chart title. With zero records the loop never runs, and the name from
                        // the previous load stays.
                        if(i == PO.properties.numberOfRecords-1)
                        {
                            PO.properties.storageName = storageName;
                        }

                    }
                }

                // Closing here releases temp.bin, so the next Open can copy over it; the using
                // declaration would close the reader at the end of the method as well.
                br.Close();
                br.Dispose();
            }
        }

        /// <summary>
        /// Disposes the designer's component container only on an explicit Dispose, then lets Form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The setter throws unless the value lies within the bar's Minimum and Maximum, which
            // the designer leaves at 0 and 100; the clamp in DoWork keeps reports in that range.
            // Update repaints the bar at once.
            progressBar1.Value = e.ProgressPercentage;
            progressBar1.Update();
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after every end of DoWork, including an early return or an exception, so the
            // chart is rebuilt from whatever PO holds at that point. An exception is then shown.
            displayChart();
            // Returns the bar to empty, ready for the next load.
            progressBar1.Value = 0;

            if (e.Error != null)
            {
                // Only the exception's message is shown; for example, a file cut short inside a
                // record reports the EndOfStreamException text.
                MessageBox.Show(e.Error.Message);
            }
        }
    }
}
