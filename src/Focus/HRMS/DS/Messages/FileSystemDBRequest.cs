using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A request to the file store: the values to look for in Params, or the file in DataObject.
    /// </summary>
    public class FileSystemDBRequest
    {
        public FileSystemDBRequest()
        {
            Params = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Params { get; set; }

        public object DataObject { get; set; }

        /// <summary>
        /// True when Params name fields of the files' metadata rather than of the files themselves.
        /// </summary>
        public bool bIsMetaData { get; set; }
    }
}
