namespace Focus.HRMS.DS
{
    /// <summary>
    /// A measure, dimension, segment or join of a cube: its SQL and type (count, countDistinct, sum, avg, min,
    /// max or number for a measure; string, number, time or boolean for a dimension), or a join's relationship.
    /// </summary>
    public class DynamicSchemaMemberDS
    {
        public string sql { get; set; }

        public string type { get; set; }

        public string relationship { get; set; }
    }
}
