/*
 * Exports a loaded record table to CSV text, with one writer for each of file types 0, 2 and 4,
 * plus small helpers that turn mode, sub-mode and flag values into labels. Each writer appends to
 * the named file in three steps: a serial and storage banner, then a column header, then one line
 * per DataRow of PO.dt, taking values by position from the row's ItemArray. The accessLevel flag
 * picks between the full column set with second-resolution timestamps and a reduced set with
 * minute-resolution timestamps. The writers only read PO.properties and PO.dt, so the table's
 * column order must match the header the chosen writer prints.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace Grain_Safe_Data_Manager
{
    class FileData
    {

        /// <summary>
        /// Writes type 0 records, which have 21 values per row (indexes 0 to 20), one for each
        /// column of the full header. Returns false when the table is empty and true after every
        /// row is written.
        /// </summary>
        public static bool writeCSVDataFileType0(string filename, bool accessLevel, ref PropertiesObject PO)
        {
            StringBuilder strBuilder = new StringBuilder();
            // FileMode.Append creates the file if it is absent and otherwise writes after its
            // existing content, so exporting twice to the same name leaves two banner, header and
            // data blocks in one file.
            FileStream fileStream = new FileStream(filename, FileMode.Append);
            using StreamWriter wr = new StreamWriter(fileStream);

            //print serial and storage number
            strBuilder.AppendFormat("SN: {0:00000000000},Storage No. {1:00}\r\n\r\n", PO.properties.serialNumber, PO.properties.storageNumber);
            wr.Write(strBuilder);
            strBuilder.Clear();

            // True is the master mode named further down: every value column is printed, whereas
            // false prints only nine chosen columns.
            if (accessLevel)
            {
                //print the header
                strBuilder.Append("Date Time,Mode,DB C,RH %,WB C,SP Auto Purge,SP Auto Protect,");
                strBuilder.Append("RH Override,SP RH Drying,Flow Cooling,Flow Drying,");
                strBuilder.Append("Purge Ramp Up,Purge Ramp Down,Protect Ramp Up,Protect Ramp Down,");
                strBuilder.Append("Stagger Start,Gen Prestart,Gen Cool,");
                strBuilder.Append("Alarm,Fan,Digital Inputs\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            else
            {
                //print the header
                strBuilder.Append("Date Time,Mode,DB C,RH %,WB C,");
                strBuilder.Append("RH Override,SP RH Drying,Alarm,Fan\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            //check to see that record set has records
            if (PO.dt.Rows.Count <= 0)
            {
                wr.Close();
                wr.Dispose();
                // Banner and header are already written at this point, so an empty table still
                // leaves those lines in the file even though false is returned.
                return false;
            }

            //if in master mode
            if (accessLevel)
            {
                //iterate through the table
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm:ss,"));
                    // Mode is printed as the raw cell value with no formatting.
                    strBuilder.Append(arr[1] + ",");
                    // The "00.0" pattern keeps at least two integer digits and one decimal, for
                    // example 7.4 becomes "07.4".
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[2], arr[3], arr[4]);
                    // The two auto set points get five decimals (1.5 becomes "01.50000"), while RH
                    // Override and SP RH Drying are padded to two digits.
                    strBuilder.AppendFormat("{0:00.00000},{1:00.00000},{2:00},{3:00},", arr[5], arr[6], arr[7], arr[8]);
                    strBuilder.AppendFormat("{0:00},{1:00},{2:0.0000},{3:0.0000},{4:0.0000},{5:0.0000},", arr[9], arr[10], arr[11], arr[12], arr[13], arr[14]);
                    // Stagger Start and the two Gen timings are zero-padded to three digits, for
                    // example 7 becomes "007".
                    strBuilder.AppendFormat("{0:000},{1:000},{2:000},", arr[15], arr[16], arr[17]);
                    strBuilder.Append(arr[18] + "," + arr[19] + ",");
                    // The X6 specifier prints the digital inputs as six upper-case hex digits, for
                    // example 255 becomes "0x0000FF".
                    strBuilder.AppendFormat("0x{0:X6}", arr[20]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            else
            {
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm,"));
                    // The reduced layout uses minute resolution, so two records within the same
                    // minute share one printed timestamp.
                    strBuilder.Append(arr[1] + ",");
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[2], arr[3], arr[4]);
                    // Picks indexes 7 and 8 (RH Override and SP RH Drying) and then 18 and 19
                    // (Alarm and Fan), skipping the set points, flows, ramps and generator columns
                    // to match the short header.
                    strBuilder.AppendFormat("{0:00},{1:00},", arr[7], arr[8]);
                    // No trailing comma here, unlike the master layout, because the short header
                    // ends at Fan with no Digital Inputs column.
                    strBuilder.Append(arr[18] + "," + arr[19]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            wr.Close();
            wr.Dispose();
            return true;
        }

        /// <summary>
        /// Writes type 2 records, which add outlet readings, specific humidity and grain moisture
        /// columns, giving 31 values per row (indexes 0 to 30). The banner, empty-table handling
        /// and return values follow the same pattern as the type 0 writer.
        /// </summary>
        public static bool writeCSVDataFileType2(string filename, bool accessLevel, ref PropertiesObject PO)
        {
            StringBuilder strBuilder = new StringBuilder();
            FileStream fileStream = new FileStream(filename, FileMode.Append);
            using StreamWriter wr = new StreamWriter(fileStream);

            //print serial and storage number
            strBuilder.AppendFormat("SN: {0:00000000000},Storage No. {1:00}\r\n\r\n", PO.properties.serialNumber, PO.properties.storageNumber);
            wr.Write(strBuilder);
            strBuilder.Clear();

            if (accessLevel)
            {
                //print the header
                strBuilder.Append("Date Time,Mode,In DB C,IN RH %,In WB C,In SH g/kg,Out DB C,Out RH%,Out SH g/kg,");
                // Together with the line above, the full header names 31 columns, and the master
                // loop below prints arr[0] to arr[30] in that order.
                strBuilder.Append("SP Auto Purge,SP Auto Protect,RH Override,SP RH Drying,");
                strBuilder.Append("Grain,Start Weight t,Est Moisture %WB,SP Moisture %WB,In EMC %WB,Out EMC %WB,");
                strBuilder.Append("Flow Cooling,Flow Drying,Purge Ramp Up,Purge Ramp Down,Protect Ramp Up,Protect Ramp Down,");
                strBuilder.Append("Stagger Start,Gen Prestart,Gen Cool,Alarm,Fan,Digital Inputs\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            else
            {
                //print the header
                strBuilder.Append("Date Time,Mode,DB C,RH %,WB C,");
                strBuilder.Append("RH Override,SP RH Drying,Alarm,Fan\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            //check to see that record set has records
            if (PO.dt.Rows.Count <= 0)
            {
                wr.Close();
                wr.Dispose();
                return false;
            }

            //if in master mode
            if (accessLevel)
            {
                //iterate through the table
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm:ss,"));
                    strBuilder.Append(arr[1] + ",");
                    // Inlet dry bulb, RH, wet bulb and specific humidity occupy indexes 2 to 5,
                    // with the outlet triple following at 6 to 8.
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},{3:00.0},", arr[2], arr[3], arr[4], arr[5]);
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[6], arr[7], arr[8]);
                    strBuilder.AppendFormat("{0:00.00000},{1:00.00000},{2:00},{3:00},", arr[9], arr[10], arr[11], arr[12]);
                    // Grain is printed as the raw cell value, as Mode is.
                    strBuilder.Append(arr[13] + ",");
                    strBuilder.AppendFormat("{0:D},{1:00.0},{2:00.0},{3:00.0},{4:00.0},", arr[14], arr[15], arr[16], arr[17], arr[18], arr[19]);
                    // From Flow Cooling onward every index sits ten places above the matching type
                    // 0 column, for example Alarm moves from 18 to 28.
                    strBuilder.AppendFormat("{0:00},{1:00},{2:0.0000},{3:0.0000},{4:0.0000},{5:0.0000},", arr[19], arr[20], arr[21], arr[22], arr[23], arr[24]);
                    strBuilder.AppendFormat("{0:000},{1:000},{2:000},", arr[25], arr[26], arr[27]);
                    strBuilder.Append(arr[28] + "," + arr[29] + ",");
                    strBuilder.AppendFormat("0x{0:X6}", arr[30]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            else
            {
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm,"));
                    strBuilder.Append(arr[1] + ",");
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[2], arr[3], arr[4]);
                    // The short layout reuses the type 0 header, so the inlet readings at indexes
                    // 2 to 4 are printed under DB, RH and WB, and the override and drying set
                    // points are taken from 11 and 12.
                    strBuilder.AppendFormat("{0:00},{1:00},", arr[11], arr[12]);
                    strBuilder.Append(arr[28] + "," + arr[29]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            wr.Close();
            wr.Dispose();
            return true;
        }

        /// <summary>
        /// Writes type 4 records, which insert a Name value at index 1 and shift every later type 2
        /// column up by one, giving 32 values per row (indexes 0 to 31).
        /// </summary>
        public static bool writeCSVDataFileType4(string filename, bool accessLevel, ref PropertiesObject PO)
        {
            StringBuilder strBuilder = new StringBuilder();
            FileStream fileStream = new FileStream(filename, FileMode.Append);
            using StreamWriter wr = new StreamWriter(fileStream);

            //print serial and storage number
            strBuilder.AppendFormat("SN: {0:00000000000},Storage No. {1:00},", PO.properties.serialNumber, PO.properties.storageNumber);
            // Unlike the other two writers, the banner line ends with the storage name after a
            // third comma.
            strBuilder.Append(PO.properties.storageName + "\r\n\r\n");
            wr.Write(strBuilder);
            strBuilder.Clear();

            if (accessLevel)
            {
                //print the header
                strBuilder.Append("Date Time,Name,Mode,In DB C,IN RH %,In WB C,In SH g/kg,Out DB C,Out RH%,Out SH g/kg,");
                // The header above adds a Name column after Date Time, matching arr[1] in the
                // master loop.
                strBuilder.Append("SP Auto Purge,SP Auto Protect,RH Override,SP RH Drying,");
                strBuilder.Append("Grain,Start Weight t,Est Moisture %WB,SP Moisture %WB,In EMC %WB,Out EMC %WB,");
                strBuilder.Append("Flow Cooling,Flow Drying,Purge Ramp Up,Purge Ramp Down,Protect Ramp Up,Protect Ramp Down,");
                strBuilder.Append("Stagger Start,Gen Prestart,Gen Cool,Alarm,Fan,Digital Inputs\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            else
            {
                //print the header
                strBuilder.Append("Date Time,Mode,DB C,RH %,WB C,");
                strBuilder.Append("RH Override,SP RH Drying,Alarm,Fan\r\n\r\n");
                wr.Write(strBuilder);
                strBuilder.Clear();
            }
            //check to see that record set has records
            if (PO.dt.Rows.Count <= 0)
            {
                wr.Close();
                wr.Dispose();
                return false;
            }

            //if in master mode
            if (accessLevel)
            {
                //iterate through the table
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm:ss,"));
                    // Name and Mode are both printed raw, so the master line carries one more
                    // field than the type 2 layout.
                    strBuilder.Append(arr[1] + "," + arr[2] + ",");
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},{3:00.0},", arr[3], arr[4], arr[5], arr[6]);
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[7], arr[8], arr[9]);
                    strBuilder.AppendFormat("{0:00.00000},{1:00.00000},{2:00},{3:00},", arr[10], arr[11], arr[12], arr[13]);
                    strBuilder.Append(arr[14] + ",");
                    // Start Weight through Out EMC now come from indexes 15 to 19, one above their
                    // type 2 positions.
                    strBuilder.AppendFormat("{0:D},{1:00.0},{2:00.0},{3:00.0},{4:00.0},", arr[15], arr[16], arr[17], arr[18], arr[19]);
                    strBuilder.AppendFormat("{0:00},{1:00},{2:0.0000},{3:0.0000},{4:0.0000},{5:0.0000},", arr[20], arr[21], arr[22], arr[23], arr[24], arr[25]);
                    strBuilder.AppendFormat("{0:000},{1:000},{2:000},", arr[26], arr[27], arr[28]);
                    strBuilder.Append(arr[29] + "," + arr[30] + ",");
                    strBuilder.AppendFormat("0x{0:X6}", arr[31]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            else
            {
                foreach (DataRow dr in PO.dt.Rows)
                {
                    //store values in an array
                    object[] arr = dr.ItemArray;
                    //manipulate the data into correct format for the output file
                    strBuilder.Append(((DateTime)arr[0]).ToString("dd/MM/yyyy HH:mm,"));
                    // The short layout leaves out Name, so Mode is read from index 2 and the line
                    // still fits the nine-column short header.
                    strBuilder.Append(arr[2] + ",");
                    strBuilder.AppendFormat("{0:00.0},{1:00.0},{2:00.0},", arr[3], arr[4], arr[5]);
                    // Override and drying set points sit at 12 and 13, and Alarm and Fan at 29 and
                    // 30 on the next line.
                    strBuilder.AppendFormat("{0:00},{1:00},", arr[12], arr[13]);
                    strBuilder.Append(arr[29] + "," + arr[30]);
                    strBuilder.Append("\r\n");
                    wr.Write(strBuilder);
                    strBuilder.Clear();
                }
            }
            wr.Close();
            wr.Dispose();
            return true;
        }



        /// <summary>
        /// Maps a numeric mode to its label; only mode 5 uses subMode, for example mode 5 with
        /// subMode 1 gives "Auto(-Auto Purge)".
        /// </summary>
        public static string GetModeString(int mode, int subMode)
        {
            string Return;
            switch(mode)
            {
                case 0:
                    Return = "Off";
                    break;
                case 1:
                    Return = "Continuous";
                    break;
                case 2:
                    Return = "Auto Continuous";
                    break;
                case 3:
                    Return = "Auto Purge";
                    break;
                case 4:
                    Return = "Auto Protect";
                    break;
                case 5:
                    Return = "Auto(" + GetSubModeString(subMode) + ")";
                    break;
                case 6:
                    Return = "Set Point Drying";
                    break;
                case 7:
                    Return = "Differential Drying";
                    break;
                // Any mode outside 0 to 7, including negatives, yields "Error" rather than
                // throwing.
                default:
                    Return = "Error";
                    break;
            }
            return Return;
        }
        /// <summary>
        /// The leading dash in each label is part of the text that GetModeString places inside the
        /// parentheses; codes other than 0 to 2 give "-Error".
        /// </summary>
        public static string GetSubModeString(int subMode)
        {
            string Return;
            switch (subMode)
            {
                case 0:
                    Return = "-Auto Continuous";
                    break;
                case 1:
                    Return = "-Auto Purge";
                    break;
                case 2:
                    Return = "-Auto Protect";
                    break;
                default:
                    Return = "-Error";
                    break;
            }
            return Return;
        }
        /// <summary>
        /// Turns a flag into "On" or "Off".
        /// </summary>
        public static string GetBoolString(bool value)
        {
            string Return;
            if (value)
                Return = "On";
            else
                Return = "Off";
            return Return;
        }
    }
}
