using System.Collections.Generic;

namespace HrmsApi.Models
{
    /// <summary>
    /// Base for API responses carrying a count, a status code and any errors.
    /// </summary>
    public class ResponseModel
    {
        public int Count { get; set; }

        public int Status { get; set; }

        public List<ErrorDS> errorDS { get; set; }
    }
}
