using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The shift assignments as the assignment screen lists them: daily rows and weekly plans.
    /// </summary>
    public class ShiftAssignmentView
    {
        public ShiftAssignmentView()
        {
            shiftassignmentdetails = new List<ShiftAssignment_DetailsView>();
            shiftweeklyassignmentlist = new List<ShiftWeeklyAssignment_DetailsView>();
        }

        public List<ShiftAssignment_DetailsView> shiftassignmentdetails { get; set; }

        public List<ShiftWeeklyAssignment_DetailsView> shiftweeklyassignmentlist { get; set; }
    }
}
