using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An application whose list screens can be customised, with its screens.
    /// </summary>
    public class CutomizationModule
    {
        public string ModuleName { get; set; }

        public int ModuleId { get; set; }

        public int iScreenType { get; set; }

        public int iViewType { get; set; }

        public int iTypeId { get; set; }

        public string Url { get; set; }

        public List<CutomizationScreen> cutomizationscrrenlst { get; set; }
    }
}
