using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A pay-tag set (cPay_PayTags_Details) with its tags; Id 0 for all tags of all sets.
    /// </summary>
    public class TagsDS
    {
        public int Id { get; set; }

        public List<TagDetailsDS> tagdetailds { get; set; }
    }
}
