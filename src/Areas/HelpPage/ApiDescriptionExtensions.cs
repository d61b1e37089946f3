/*
 * Turns a Web API action description into an identifier that can sit in a URL segment. It splits
 * the relative path at the query string, flattens the path part, and appends the query parameter
 * names.
 */
using System;
using System.Linq;

namespace HrmsApi.Areas.HelpPage
{
    public static class ApiDescriptionExtensions
    {
        /// <summary>
        /// Generates an URI-friendly ID for the <see cref="ApiDescription"/>. E.g. "Get-Values-id_name" instead of "GetValues/{id}?name={name}".
        /// </summary>
        /// <param name="description">The <see cref="ApiDescription"/>.</param>
        /// <returns>The ID as a string.</returns>
        public static string GetFriendlyId(this System.Web.Http.Description.ApiDescription description)
        {
            string path = description.RelativePath;
            // Only the text before the first '?' becomes the path part; anything after it is
            // parsed as a query string, and only its keys are kept, not its values.
            string[] urlParts = path.Split('?');
            string localPath = urlParts[0];
            string queryKeyString = null;
            if (urlParts.Length > 1)
            {
                string query = urlParts[1];
                string[] queryKeys = System.Web.HttpUtility.ParseQueryString(query).AllKeys;
                queryKeyString = String.Join("_", queryKeys);
            }

            System.Text.StringBuilder friendlyPath = new System.Text.StringBuilder();
            // Worked example: GET with "api/Values/{id}?name={name}" becomes "GET-api-Values-id"
            // here, and the query step then appends "_name".
            friendlyPath.AppendFormat("{0}-{1}",
                description.HttpMethod.Method,
                localPath.Replace("/", "-")
                    .Replace("{", String.Empty)
                    .Replace("}", String.Empty));
            if (queryKeyString != null)
            {
                // Dots in key names become dashes, so a key "filter.name" adds "_filter-name".
                friendlyPath.AppendFormat("_{0}", queryKeyString.Replace('.', '-'));
            }

            return friendlyPath.ToString();
        }
    }
}
