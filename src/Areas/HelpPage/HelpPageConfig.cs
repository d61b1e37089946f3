using System.Net.Http.Headers;
using System.Xml.XPath;

using System.Web;
using System.Web.Http;


namespace HrmsApi.Areas.HelpPage
{
    /// <summary>
    /// Use this class to customize the Help Page.
    /// For example you can set a custom <see cref="System.Web.Http.Description.IDocumentationProvider"/> to supply the documentation
    /// or you can provide the samples for the requests/responses.
    /// </summary>
    public static class HelpPageConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // HttpContext.Current must be non-null here. MapPath resolves the XML documentation
            // file under App_Data.
            config.SetDocumentationProvider(new XmlDocumentationProvider(HttpContext.Current.Server.MapPath("~/App_Data/XmlDocument.xml")));
            // BSON gets this fixed text sample in place of a generated one.
            config.SetSampleForMediaType(
               new TextSample("Binary JSON content. See http://bsonspec.org for details."),
               new MediaTypeHeaderValue("application/bson"));
        }
    }
}
