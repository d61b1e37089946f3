/*
 * Provides two static helpers. One turns the screens returned by the Api_TransactionService into
 * dropdown items, using each screen's name as the text and its id as the value. The other resolves
 * a type from namespace, class and assembly names through reflection, creates an instance of it
 * and calls one of its public methods by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;
using Focus.HRMS.DS;
using Focus.HRMS.Infrastructure;

using System.Reflection;

namespace HrmsApi.Common
{
    public static class ApiCommon
    {
        public static IEnumerable<SelectListItem> GetModuleTypes()
        {
            List<SelectListItem> lstDict = new List<SelectListItem>();
            Factory.GetObject<Focus.HRMS.DS.Service.IApi_TransactionService>("Api_TransactionService").GetScreens()
                .ForEach(p => lstDict.Add(new SelectListItem { Text = p.Name, Value = p.Id.ToString() }));

            return lstDict;
        }

        public static object GetMethodInvoke(string sNamespace, string sAssemblyName,  string sClassName,  string sMethodName, string csvParams = null )
        {
            List<object> lstObject = new List<object>();
            if (!string.IsNullOrEmpty(csvParams))
            {
                // Every piece of the split stays a string, so the target method's parameters must
                // accept strings in the same count and order.
                csvParams.Split(',').ToList().ForEach(p => lstObject.Add(p));
            }

            // The type is resolved from "namespace.class,assembly"; if Type.GetType cannot find
            // it, it returns null and the next line throws.
            Type type = Type.GetType(sNamespace + "." + sClassName + "," + sAssemblyName);
            var instance = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, null);
            return type.GetMethod(sMethodName).Invoke(instance, BindingFlags.IgnoreCase | BindingFlags.IgnoreReturn, null, lstObject.ToArray(), null);
        }
    }


}
