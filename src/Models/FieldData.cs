/*
 * Describes one field: its ids, data type, display and column names, table and group flags,
 * whether it is body data, owning module, mandatory flag and view name.
 */
namespace HrmsApi.Models
{
    public class FieldData
    {
        public int iFieldId { get; set; }
        public int iDataTypeId { get; set; }
        public string sDisplayName { get; set; }
        public string sFieldName { get; set; }
        public int bTableType { get; set; }
        public int iGroupID { get; set; }
        public bool IsBodyData { get; set; }
        public string iComponentID { get; set; }
        public int iERPModuleId { get; set; }
        public int bMandatory { get; set; }
        public string ViewName { get; set; }
    }
}
