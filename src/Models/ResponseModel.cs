/*
 * Plain data shapes exchanged by the API. ResponseDS and ResponseModel wrap a count, a status code
 * and an error list around returned data. ErrorDS holds one message with a numeric code.
 * TransactionParams and MasterParams carry request parameters. TokenDS pairs a login result with
 * the submitted credentials so that Authenticate.GenerateToken can build a token from both.
 */
namespace HrmsApi.Models
{
    using System.Collections.Generic;
    using System.Web;
    using Newtonsoft.Json;
    using System.Net.Http;
    using System.Web.Http;
    using Focus.HRMS.DS;

    public class ResponseDS
    {
        /// <summary>
        /// Starts with an empty, non-null errors list and status 0, so a response that is never
        /// updated reads as the exception state described on status.
        /// </summary>
        public ResponseDS()
        {
            errors = new List<ErrorDS>();
            status = 0;
        }
        public int count { get; set; }
        /// <summary>
        /// Required while querying healthcheck service.
        /// </summary>
        public object records { get; set; }
        /// <summary>
        /// Status indicates the response status. Error states are as specified below.
        /// 0 - In case of any exception
        /// 1 - In case the operation is successfull
        /// 205 - Failed validations
        /// 401 - User unauthorized.
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// Errors is a key value pair which contains all the the error responses.
        /// In case of success, instance of error will not be created, and will return null.
        /// In case of failed validations, an error created for each failed validation.
        /// Key indicates the Property Name in the payload request in case of failed validation, in case of other errors it may indicate an
        /// exception. 
        ///    Key                             Value
        /// `MonthOfBirth` - `"The field MonthOfBirth is not valid."`
        /// `EmailAddress` - `"The field EmailAddress is not valid."`
        /// `FirstName` - `"The field FirstName can't be empty."`
        /// `LastName` - `"The field LastName can't be empty."`
        /// </summary>
        public List<ErrorDS> errors { get; set; }
        /// <summary>
        /// Message returns the status code reason. If in case of unhandled toxic exception, return the exception message.
        /// </summary>
        public string Message { get; set; }
        public List<ApiValidation> Validations { get; set; }
        public object DataSource { get; set; }
    }
    /// <summary>
    /// Identifies one record by module type and record id; DataSource is an untyped object that
    /// callers interpret for that module.
    /// </summary>
    public class TransactionParams
    {
        public int ModuleType { get; set; }
        public int RecordId { get; set; }
        public object DataSource { get; set; }
    }
    /// <summary>
    /// Addresses a master record by type, id and revision.
    /// </summary>
    public class MasterParams
    {
        public int MasterType { get; set; }
        public int MasterId { get; set; }
        public int RevisionId { get; set; }
        public string csvFields { get; set; }
    }
    public class ErrorDS
    {
        /// <summary>
        /// Message
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// errorCode
        /// </summary>
        public int errorCode { get; set; }
    }
    public class TokenDS
    {
        /// <summary>
        /// Filled from the login result; GenerateToken reads SessionId from it, and reads
        /// companycode, username and password from _authorizeDS.
        /// </summary>
        public Focus.Security.DataStructs.LoginStruct _loginStruct { get; set; }

        public AuthorizeDS _authorizeDS { get; set; }
    }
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
