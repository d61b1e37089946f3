namespace Focus.HRMS.DS
{
    /// <summary>
    /// A master type (iTypeId, sModuleName) of a list screen, in the application it belongs to.
    /// </summary>
    public class ModuleTypesDS
    {
        public int iTypeId { get; set; }

        public string sModuleName { get; set; }

        public int iModuleId { get; set; }

        public int iAppid { get; set; }

        public string sAppName { get; set; }

        public bool bERPModule { get; set; }
    }
}
