using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The file store.
    /// </summary>
    public interface IMongoDB
    {
        /// <summary>
        /// The files whose fields (or metadata fields, with bIsMetaData) hold all the values of Params,
        /// as a List of FileUploadDS in DataObject.
        /// </summary>
        FileSystemDBResponse FindAll(FileSystemDBRequest request);

        /// <summary>
        /// Stores the FileUploadDS of DataObject (its Data, else its DataByteArray) with its fields and metadata;
        /// the answer's DataObject is the stored file's id.
        /// </summary>
        FileSystemDBResponse UploadFile(FileSystemDBRequest request);
    }
}
