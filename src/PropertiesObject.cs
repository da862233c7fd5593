using System.Data;

namespace Grain_Safe_Data_Manager
{
    /// <summary>
    /// Long term storage of the open file: the working copy's name, its header values and its
    /// records.
    /// </summary>
    public class PropertiesObject
    {
        public string filename;
        public FileAttributes properties = new FileAttributes();
        public DataTable dt = new DataTable();
    }
}
