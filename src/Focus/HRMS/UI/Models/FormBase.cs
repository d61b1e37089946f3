using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System.Collections.Generic;
using System.IO;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The base of the screens' models: what every posted record carries besides its own fields.
    /// </summary>
    public abstract class FormBase
    {
        public List<HeaderExtraFieldsDS> lstHeaderExtraFieldsDS { get; set; }

        public List<BodyExtraFieldsDS> lstBodyExtraFieldsDS { get; set; }

        /// <summary>
        /// The grid rows by the payload key that names their table: List&lt;List&lt;ValueNamePair&gt;&gt;.
        /// </summary>
        public Dictionary<string, object> lstGridData { get; set; }

        public int ScreenId { get; set; }

        public int RecordId { get; set; }

        public List<FileUploadDS> fileUploadDS { get; set; }

        public bool IsValidate { get; set; }

        /// <summary>
        /// The record to update; 0 for a new record.
        /// </summary>
        public int iTransId { get; set; }

        /// <summary>
        /// Saves the record and its files; 1 when it is saved.
        /// </summary>
        public abstract int Save();

        /// <summary>
        /// Puts the posted files (base64 content) in the file store, linked to the module and the saved record.
        /// </summary>
        protected void SaveFiles(int iModuleId, int iSavedTransId)
        {
            if (fileUploadDS == null)
                return;
            IMongoDB fileStore = Factory.GetObject<IMongoDB>("FileSysDBService");
            foreach (FileUploadDS file in fileUploadDS)
            {
                FileUploadDS stored = new FileUploadDS { Id = file.Id, Name = file.Name, ContentType = file.ContentType };
                stored.Data = new MemoryStream(Helper.FromBase64String(file.sDataByteArray));
                stored.fileMetaData.Id = file.Id;
                stored.fileMetaData.CreatedBy = Helper.LoginUserId.ToString();
                stored.fileMetaData.CreatedDate = FPayDate.GetCurrentDate().ToString();
                stored.fileMetaData.iModuleId = iModuleId;
                stored.fileMetaData.TransId = iSavedTransId;
                stored.fileMetaData.iType = file.fileMetaData.iType;
                stored.fileMetaData.ContentType = file.ContentType;
                stored.fileMetaData.iFieldId = file.fileMetaData.iFieldId;
                FileSystemDBResponse response = fileStore.UploadFile(new FileSystemDBRequest { DataObject = stored });
                if (response.ErrorObject != null)
                    throw response.ErrorObject;
            }
        }
    }
}
