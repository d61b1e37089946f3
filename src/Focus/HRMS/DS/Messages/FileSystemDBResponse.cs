using System;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The file store's answer: the files found in DataObject, or the failure in ErrorObject.
    /// </summary>
    public class FileSystemDBResponse
    {
        public object DataObject { get; set; }

        public Exception ErrorObject { get; set; }
    }
}
