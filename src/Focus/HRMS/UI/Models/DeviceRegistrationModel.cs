using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The mobile devices registered to employees (tPay_DeviceRegistration).
    /// </summary>
    public class DeviceRegistrationModel
    {
        public List<DeviceRegistrationDS> lstDeviceRegistrationDS { get; set; }

        /// <summary>
        /// The employee's registrations; a new, unsaved one of the employee when there is none.
        /// </summary>
        public List<DeviceRegistrationDS> FindBy(int iEmpId)
        {
            List<DeviceRegistrationDS> lstDevices = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iTransId, sMachineId, iEmpId from tPay_DeviceRegistration where iEmpId = @p0", iEmpId)
                .Select(p => new DeviceRegistrationDS
                {
                    iTransId = Helper.GetIntValue(p["iTransId"]),
                    sMachineId = Helper.GetStringValue(p["sMachineId"]),
                    iEmpId = Helper.GetIntValue(p["iEmpId"]),
                }).ToList();
            if (lstDevices.Count == 0)
                lstDevices.Add(new DeviceRegistrationDS { iEmpId = iEmpId });
            return lstDevices;
        }

        /// <summary>
        /// Stores the registration: its row updated, or a new row when it has no iTransId yet. Returns its iTransId.
        /// </summary>
        public int Save(DeviceRegistrationDS device)
        {
            if (device.iTransId > 0)
                CommonMethodsRepository.Query(Helper.LoginCompanyCode, "update tPay_DeviceRegistration set sMachineId = @p0, iEmpId = @p1 where iTransId = @p2",
                    device.sMachineId, device.iEmpId, device.iTransId);
            else
                device.iTransId = Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    "insert into tPay_DeviceRegistration (sMachineId, iEmpId) values (@p0, @p1); select scope_identity() iTransId",
                    device.sMachineId, device.iEmpId)[0]["iTransId"]);
            return device.iTransId;
        }
    }
}
