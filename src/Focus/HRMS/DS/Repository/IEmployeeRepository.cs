using Focus.Common.DataStructs;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    public interface IEmployeeRepository
    {
        /// <summary>
        /// The columns of the employee-information report, in column order: ID the data-type id, Name the caption
        /// in the given language, Tag the field name.
        /// </summary>
        List<IdNamePair> LoadEmployeeInformationColumns(int iLanguageId, bool bIncludeHidden);

        /// <summary>
        /// The employee's latest revision with its salary components; null when the employee has none.
        /// </summary>
        EmployeeRevisionDS GetLatestRevision(int iEmployeeId);

        /// <summary>
        /// Adds the revision with its salary components.
        /// </summary>
        void SaveRevision(EmployeeRevisionDS revision);

        /// <summary>
        /// Records an increment, transfer or promotion and the revision it made; returns the record's id.
        /// </summary>
        int SaveTranPromoIncrement(EmployeeTranPromoIncreamentDS change, int iRevisionId, int iCreatedBy);

        /// <summary>
        /// The ids among the given ones that are no payroll component.
        /// </summary>
        List<int> GetUnknownComponents(IEnumerable<int> componentIds);
    }
}
