using System.Collections.Generic;

namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The rows of the swipe import.
    /// </summary>
    public static class ImportController
    {
        /// <summary>
        /// One imported swipe: an employee's time in and out, with its tags; PayCode and iPayFrequencyId are filled in
        /// from the employee's pay group.
        /// </summary>
        public class ImportSwipeCard
        {
            public int iEmpId { get; set; }
            public int PayCode { get; set; }
            public int iPayFrequencyId { get; set; }
            public long iDateIn { get; set; }
            public long iTimeIn { get; set; }
            public long iDateOut { get; set; }
            public long iTimeOut { get; set; }
            public int iSwipecodeId { get; set; }
            public List<string> TagList { get; set; }
            public string validationMessage { get; set; }
        }
    }
}
