using Newtonsoft.Json;
using System.IO;
using System.Web.Script.Serialization;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A file of the file store with its metadata.
    /// </summary>
    public class FileUploadDS
    {
        public FileUploadDS()
        {
            fileMetaData = new FileMetaData();
        }

        /// <summary>
        /// The file's content as it was read from the store.
        /// </summary>
        [JsonIgnore, ScriptIgnore]
        public Stream Data { get; set; }

        /// <summary>
        /// The file's content as bytes.
        /// </summary>
        public byte[] DataByteArray { get; set; }

        public FileMetaData fileMetaData { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }
    }
}
