// Replaces Swashbuckle.Core's SwaggerDocsConfig, which no registry serves here: the Swagger 2.0 document of the
// API, built from Web API's ApiExplorer and the XML comments of the build.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    public class SwaggerDocsConfig
    {
        private string version, title;
        private readonly List<string> xmlCommentsPaths = new List<string>();
        private Func<IEnumerable<ApiDescription>, ApiDescription> conflictingActionsResolver;

        public void SingleApiVersion(string version, string title)
        {
            this.version = version;
            this.title = title;
        }

        public void IncludeXmlComments(string filePath)
        {
            xmlCommentsPaths.Add(filePath);
        }

        public void ResolveConflictingActions(Func<IEnumerable<ApiDescription>, ApiDescription> conflictingActionsResolver)
        {
            this.conflictingActionsResolver = conflictingActionsResolver;
        }

        internal HttpResponseMessage Document(HttpConfiguration config, HttpRequestMessage request)
        {
            if ((string)request.GetRouteData().Values["apiVersion"] != version)
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            var members = xmlCommentsPaths.SelectMany(path => XDocument.Load(path).Descendants("member"))
                .GroupBy(m => (string)m.Attribute("name")).ToDictionary(g => g.Key, g => g.First());
            var paths = new JObject();
            foreach (var group in config.Services.GetApiExplorer().ApiDescriptions
                .GroupBy(api => new { Path = "/" + api.RelativePath.Split('?')[0], api.HttpMethod.Method }))
            {
                ApiDescription api = group.Count() > 1 ? conflictingActionsResolver(group) : group.First();
                XElement member;
                members.TryGetValue(MemberName(api.ActionDescriptor), out member);
                // Every operation here lists only a 200 response without a schema, and a body
                // parameter gets only a bare object schema; Swashbuckle derives these schemas from
                // the action's types and fills a definitions section, which this stub never
                // writes.
                var operation = new JObject
                {
                    ["tags"] = new JArray(api.ActionDescriptor.ControllerDescriptor.ControllerName),
                    ["operationId"] = api.ActionDescriptor.ControllerDescriptor.ControllerName + "_" + api.ActionDescriptor.ActionName,
                    ["parameters"] = new JArray(api.ParameterDescriptions.Where(p => p.Source != ApiParameterSource.Unknown)
                        .Select(p => Parameter(p, group.Key.Path, member))),
                    ["responses"] = new JObject { ["200"] = new JObject { ["description"] = "OK" } }
                };
                AddText(operation, "summary", member?.Element("summary"));
                var path = (JObject)paths[group.Key.Path] ?? (JObject)(paths[group.Key.Path] = new JObject());
                path[group.Key.Method.ToLowerInvariant()] = operation;
            }
            var document = new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = version, ["title"] = title },
                ["host"] = request.RequestUri.Authority,
                ["basePath"] = request.GetRequestContext().VirtualPathRoot,
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths
            };
            return new HttpResponseMessage { Content = new StringContent(document.ToString(), Encoding.UTF8, "application/json") };
        }

        private static JObject Parameter(ApiParameterDescription parameter, string path, XElement member)
        {
            string where = parameter.Source == ApiParameterSource.FromBody ? "body"
                : path.Contains("{" + parameter.Name + "}") ? "path" : "query";
            var result = new JObject
            {
                ["name"] = parameter.Name,
                ["in"] = where,
                ["required"] = where == "path" || !parameter.ParameterDescriptor.IsOptional
            };
            AddText(result, "description", member?.Elements("param").FirstOrDefault(p => (string)p.Attribute("name") == parameter.Name));
            if (where == "body")
                result["schema"] = new JObject { ["type"] = "object" };
            else
                result["type"] = SwaggerType(Nullable.GetUnderlyingType(parameter.ParameterDescriptor.ParameterType) ?? parameter.ParameterDescriptor.ParameterType);
            return result;
        }

        /// <summary>
        /// Anything but bool, a numeric primitive or decimal becomes string here, with no format,
        /// enum values or array items; Swashbuckle gives arrays their items, enums their values and
        /// numbers and dates a format.
        /// </summary>
        private static string SwaggerType(Type type)
        {
            if (type == typeof(bool))
                return "boolean";
            if (type.IsPrimitive && type != typeof(char))
                return type == typeof(float) || type == typeof(double) ? "number" : "integer";
            return type == typeof(decimal) ? "number" : "string";
        }

        private static void AddText(JObject target, string property, XElement comment)
        {
            if (comment != null)
                target[property] = Regex.Replace(comment.Value.Trim(), @"\s+", " ");
        }

        // An action's name in the XML comments: M:Namespace.Type.Method(ParameterTypes).
        private static string MemberName(HttpActionDescriptor action)
        {
            MethodInfo method = ((ReflectedHttpActionDescriptor)action).MethodInfo;
            string parameters = string.Join(",", method.GetParameters().Select(p => CommentTypeName(p.ParameterType)));
            return "M:" + CommentTypeName(method.DeclaringType) + "." + method.Name + (parameters == "" ? "" : "(" + parameters + ")");
        }

        private static string CommentTypeName(Type type)
        {
            if (!type.IsGenericType)
                return type.FullName.Replace('+', '.').Replace('&', '@');
            string name = type.GetGenericTypeDefinition().FullName.Replace('+', '.');
            return name.Substring(0, name.IndexOf('`')) + "{" + string.Join(",", type.GetGenericArguments().Select(CommentTypeName)) + "}";
        }
    }
}
