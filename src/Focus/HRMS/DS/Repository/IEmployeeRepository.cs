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
        /// The role assigned to the employee, 0 when there is none.
        /// </summary>
        int GetEmployeeRole(int iEmpId);

        /// <summary>
        /// The first ERP user (by id) who has the role; iDefaultUserId when none has.
        /// </summary>
        int GetUserIdFromRoleId(int iRoleId, int iDefaultUserId);

        /// <summary>
        /// The employee's last working day in the latest revision; 0 when none is set.
        /// </summary>
        long LastWorkingDate(int iEmpId);
    }
}
