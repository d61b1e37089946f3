using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The templates of the payroll components (cPay_Templates), by component type, and the revisions of their
    /// components (cPay_Template_Details), each revision's details kept as the XML of its DS.
    /// </summary>
    public class TemplateRepository
    {
        /// <summary>
        /// The templates of the type (iTemplateId, sName, sDescription, bDefault), the default ones only when
        /// bDefaultOnly, the default first.
        /// </summary>
        public List<RowValue> Templates(ComponentType type, bool bDefaultOnly)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iTemplateId, sName, sDescription, bDefault from cPay_Templates where iType = @p0 and (@p1 = 0 or bDefault = 1) order by bDefault desc, iTemplateId",
                (int)type, Helper.GetBoolToInt(bDefaultOnly));
        }

        /// <summary>
        /// The latest revision on or before dDate (0: any) of each component of the template (only iComponentId's when
        /// it is above 0), or the revision iDetailsId when it is above 0: iDetailsId, iTemplateId, iComponentId,
        /// dDateOfRevision, dDateOfApplicable and sData.
        /// </summary>
        public List<RowValue> Details(int iTemplateId, int iComponentId, int iDetailsId, long dDate)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select d.* from cPay_Template_Details d where d.iTemplateId = @p0 and (@p1 = 0 or d.iComponentId = @p1)
                  and ((@p2 > 0 and d.iDetailsId = @p2) or (@p2 = 0 and d.iDetailsId = (select max(x.iDetailsId) from cPay_Template_Details x
                      where x.iTemplateId = d.iTemplateId and x.iComponentId = d.iComponentId and (@p3 = 0 or x.dDateOfRevision <= @p3))))
                  order by d.iComponentId", iTemplateId, iComponentId, iDetailsId, dDate);
        }

        /// <summary>
        /// Adds a revision of the component to the template and returns its id.
        /// </summary>
        public int SaveDetails(int iTemplateId, int iComponentId, int dDateOfRevision, int dDateOfApplicable, object details)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"insert into cPay_Template_Details (iTemplateId, iComponentId, dDateOfRevision, dDateOfApplicable, sData) values (@p0, @p1, @p2, @p3, @p4);
                  select scope_identity() as iDetailsId", iTemplateId, iComponentId, dDateOfRevision, dDateOfApplicable, ToXml(details))[0]["iDetailsId"]);
        }

        /// <summary>
        /// The details of a revision row, with the row's iTemplateId, iComponentId, dDateOfRevision and
        /// dDateOfApplicable set on the properties of those names (ignoring case) and its iDetailsId on sIdProperty.
        /// </summary>
        public static T Read<T>(RowValue row, string sIdProperty)
        {
            T details = FromXml<T>(Helper.GetStringValue(row["sData"]));
            foreach (string sColumn in new[] { "iTemplateId", "iComponentId", "dDateOfRevision", "dDateOfApplicable", "iDetailsId" })
            {
                PropertyInfo property = typeof(T).GetProperty(sColumn == "iDetailsId" ? sIdProperty : sColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                property.SetValue(details, Helper.GetIntValue(row[sColumn]));
            }
            return details;
        }

        public static string ToXml(object data)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(data.GetType()).Serialize(writer, data);
                return writer.ToString();
            }
        }

        public static T FromXml<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
