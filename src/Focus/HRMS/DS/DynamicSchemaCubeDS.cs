using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A cube of the company's dynamic Cube.js schema: its SQL, and its measures, dimensions, segments and joins
    /// by name. In member and join SQL, ${CUBE} stands for the cube itself and ${Name} for the cube Name.
    /// </summary>
    public class DynamicSchemaCubeDS
    {
        public string name { get; set; }

        public string sql { get; set; }

        public Dictionary<string, DynamicSchemaMemberDS> measures { get; set; }

        public Dictionary<string, DynamicSchemaMemberDS> dimensions { get; set; }

        public Dictionary<string, DynamicSchemaMemberDS> segments { get; set; }

        public Dictionary<string, DynamicSchemaMemberDS> joins { get; set; }
    }
}
