using Focus.HRMS.DS.Messages;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Hosting;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The file store, kept in the folder of the setting FileStorePath: each file as {_id}.dat, with its
    /// fields and metadata (fileMetaData) in {_id}.json.
    /// </summary>
    public class FileSysDBService : IMongoDB
    {
        public static string StorePath
        {
            get
            {
                string path = ConfigurationManager.AppSettings["FileStorePath"] ?? "~/App_Data/FileStore";
                return path.StartsWith("~") ? HostingEnvironment.MapPath(path) : path;
            }
        }

        public FileSystemDBResponse FindAll(FileSystemDBRequest request)
        {
            FileSystemDBResponse response = new FileSystemDBResponse();
            try
            {
                List<FileUploadDS> files = new List<FileUploadDS>();
                if (Directory.Exists(StorePath))
                {
                    foreach (string jsonPath in Directory.GetFiles(StorePath, "*.json").OrderBy(p => p, StringComparer.Ordinal))
                    {
                        JObject document = JObject.Parse(File.ReadAllText(jsonPath));
                        JObject fields = request.bIsMetaData ? document["fileMetaData"] as JObject : document;
                        if (fields == null || !request.Params.All(p => Matches(fields[p.Key], p.Value)))
                            continue;
                        FileUploadDS file = document.ToObject<FileUploadDS>();
                        file.Data = new MemoryStream(File.ReadAllBytes(Path.ChangeExtension(jsonPath, ".dat")));
                        files.Add(file);
                    }
                }
                response.DataObject = files;
            }
            catch (Exception ex)
            {
                response.ErrorObject = ex;
            }
            return response;
        }

        private static bool Matches(JToken field, object value)
        {
            return field != null && string.Equals(Convert.ToString(((JValue)field).Value, CultureInfo.InvariantCulture),
                Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }

        public FileSystemDBResponse UploadFile(FileSystemDBRequest request)
        {
            FileSystemDBResponse response = new FileSystemDBResponse();
            try
            {
                FileUploadDS file = (FileUploadDS)request.DataObject;
                string id = Guid.NewGuid().ToString("N");
                byte[] content;
                if (file.Data != null)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        file.Data.CopyTo(memoryStream);
                        content = memoryStream.ToArray();
                    }
                }
                else
                    content = file.DataByteArray ?? new byte[0];
                JObject document = JObject.FromObject(file);
                document.Remove("DataByteArray");
                document.AddFirst(new JProperty("_id", id));
                Directory.CreateDirectory(StorePath);
                File.WriteAllBytes(Path.Combine(StorePath, id + ".dat"), content);
                File.WriteAllText(Path.Combine(StorePath, id + ".json"), document.ToString());
                response.DataObject = id;
            }
            catch (Exception ex)
            {
                response.ErrorObject = ex;
            }
            return response;
        }
    }
}
