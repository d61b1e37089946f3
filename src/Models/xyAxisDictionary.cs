namespace HrmsApi.Models
{
    /// <summary>
    /// A point of a chart.
    /// </summary>
    public class xyAxisDictionary
    {
        public string XAxisValue { get; set; }

        public string YAxisValue { get; set; }
    }
}
