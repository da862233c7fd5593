/*
 * Plain container of public fields describing one data file: type, serial and storage identity,
 * firmware version, record sizes and record count.
 */
using System;

namespace Grain_Safe_Data_Manager
{
    public class FileAttributes
    {
        // attributes of the file
        public int fileType;
        public UInt64 serialNumber;
        public float firmwareVersion;
        public int storageNumber;
        public string storageName;
        public int bytesPerRecord;
        public int bytesPerHeader;
        public long numberOfRecords;
    }

}
