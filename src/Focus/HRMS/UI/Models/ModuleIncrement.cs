using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A numbering row of the field form.
    /// </summary>
    public class ModuleIncrement
    {
        public ModuleFieldsIncrementDS modulefieldsincrementDS { get; set; }
    }
}
