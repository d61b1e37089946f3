using Focus.DashBoard.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.DashBoard.BL
{
    /// <summary>
    /// The dashboards of a company (cCore_DashBoard), the dashlets placed on them (cCore_DashBoardCustomization) and
    /// the dashlets' definitions (cCore_Dashlets).
    /// </summary>
    public class DashBoard
    {
        private readonly string sCompanyCode;

        public DashBoard(int iCompanyId)
        {
            sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
        }

        /// <summary>
        /// The user's own dashboards and, when bIncludeShared, those of every user (iUserId 0).
        /// </summary>
        public DashboardInfo[] GetAllDashBoard(int iUserId, bool bIncludeShared)
        {
            return CommonMethodsRepository.Query(sCompanyCode,
                @"select iDashBoardId, sName, bSetAsDefault from cCore_DashBoard
                where iUserId = @p0 or (@p1 = 1 and isnull(iUserId, 0) = 0) order by iDashBoardId", iUserId, bIncludeShared ? 1 : 0)
                .Select(row => new DashboardInfo
                {
                    DashBoardId = Helper.GetIntValue(row["iDashBoardId"]),
                    Name = Helper.GetStringValue(row["sName"]),
                    bSetAsDefault = Helper.GetIntValue(row["bSetAsDefault"]) == 1
                }).ToArray();
        }

        /// <summary>
        /// The dashlets placed on the dashboard for the user or for every user (iUserId 0), in their order; null
        /// with the error in sError when they cannot be read.
        /// </summary>
        public DashBoardCustomization[] GetDashBoardCustomization(int iDashBoardId, ref string sError, int iUserId)
        {
            try
            {
                return CommonMethodsRepository.Query(sCompanyCode,
                    @"select c.iDashBoardId, d.sName, c.iDashletId from cCore_DashBoardCustomization c
                    inner join cCore_DashBoard d on d.iDashBoardId = c.iDashBoardId
                    where c.iDashBoardId = @p0 and (c.iUserId = @p1 or isnull(c.iUserId, 0) = 0) order by c.iSequence, c.iDashletId",
                    iDashBoardId, iUserId)
                    .Select(row => new DashBoardCustomization
                    {
                        DashBoardId = Helper.GetIntValue(row["iDashBoardId"]),
                        DashBoardName = Helper.GetStringValue(row["sName"]),
                        DashletId = Helper.GetIntValue(row["iDashletId"])
                    }).ToArray();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// The dashboard's definition when the user may open it (when bOwnOnly, only when it is the user's own); an
        /// unnamed one when not.
        /// </summary>
        public DashBoardDef GetDashBoard(int iDashBoardId, int iUserId, bool bOwnOnly)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(sCompanyCode,
                "select sName from cCore_DashBoard where iDashBoardId = @p0 and (iUserId = @p1 or (@p2 = 0 and isnull(iUserId, 0) = 0))",
                iDashBoardId, iUserId, bOwnOnly ? 1 : 0);
            return new DashBoardDef { DashBoardId = iDashBoardId, Name = rows.Count > 0 ? Helper.GetStringValue(rows[0]["sName"]) : string.Empty };
        }

        /// <summary>
        /// The dashlet's definition, of the module when iModuleId is not 0; null when there is none.
        /// </summary>
        public Dashlets GetDashletDetail(int iDashletId, int iModuleId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(sCompanyCode,
                "select iDashletId, iModuleId, iDashletType, sQuery from cCore_Dashlets where iDashletId = @p0 and (@p1 = 0 or iModuleId = @p1)",
                iDashletId, iModuleId);
            if (rows.Count == 0)
                return null;
            return new Dashlets
            {
                DashletId = iDashletId,
                ModuleId = Helper.GetIntValue(rows[0]["iModuleId"]),
                DashletType = Helper.GetIntValue(rows[0]["iDashletType"]),
                Query = Helper.GetStringValue(rows[0]["sQuery"])
            };
        }
    }
}
