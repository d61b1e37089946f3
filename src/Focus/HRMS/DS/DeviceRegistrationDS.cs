namespace Focus.HRMS.DS
{
    /// <summary>
    /// A mobile device registered to an employee (tPay_DeviceRegistration).
    /// </summary>
    public class DeviceRegistrationDS
    {
        public int iTransId { get; set; }

        public string sMachineId { get; set; }

        public int iEmpId { get; set; }
    }
}
