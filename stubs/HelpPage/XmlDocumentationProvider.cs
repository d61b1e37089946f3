// Replaces the XmlDocumentationProvider of the Web API help-page template (Microsoft.AspNet.WebApi.HelpPage),
// which no registry serves here: the documentation of controllers, actions and parameters, read from the
// XML documentation file of the build, for Web API's ApiExplorer.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;

namespace HrmsApi.Areas.HelpPage
{
    public class XmlDocumentationProvider : IDocumentationProvider
    {
        private readonly XDocument document;

        public XmlDocumentationProvider(string documentPath)
        {
            document = XDocument.Load(documentPath);
        }

        public string GetDocumentation(HttpControllerDescriptor controllerDescriptor) =>
            Text(Member("T:" + TypeName(controllerDescriptor.ControllerType)), "summary");

        public string GetDocumentation(HttpActionDescriptor actionDescriptor) => Text(Member(actionDescriptor), "summary");

        public string GetResponseDocumentation(HttpActionDescriptor actionDescriptor) => Text(Member(actionDescriptor), "returns");

        public string GetDocumentation(HttpParameterDescriptor parameterDescriptor) =>
            Text(Member(parameterDescriptor.ActionDescriptor)?.Elements("param")
                .FirstOrDefault(p => (string)p.Attribute("name") == parameterDescriptor.ParameterName));

        private XElement Member(HttpActionDescriptor action)
        {
            MethodInfo method = (action as ReflectedHttpActionDescriptor)?.MethodInfo;
            if (method == null)
                return null;
            var parameters = method.GetParameters().Select(p => TypeName(p.ParameterType)).ToArray();
            return Member("M:" + TypeName(method.DeclaringType) + "." + method.Name
                + (parameters.Length == 0 ? "" : "(" + string.Join(",", parameters) + ")"));
        }

        private XElement Member(string name) =>
            document.Descendants("member").FirstOrDefault(m => (string)m.Attribute("name") == name);

        // The documentation file's type names: nested types with '.', generic arguments in braces, by-ref with '@'.
        private static string TypeName(Type type) => type.IsGenericType
            ? type.GetGenericTypeDefinition().FullName.Split('`')[0].Replace('+', '.')
                + "{" + string.Join(",", type.GetGenericArguments().Select(TypeName)) + "}"
            : type.FullName.Replace('+', '.').Replace('&', '@');

        private static string Text(XElement member, string tag) => Text(member?.Element(tag));

        /// <summary>
        /// This stub collapses each run of whitespace to one space, while the template's provider
        /// only trims the tag's text.
        /// </summary>
        private static string Text(XElement element) =>
            element == null ? null : Regex.Replace(element.Value.Trim(), @"\s+", " ");
    }
}
