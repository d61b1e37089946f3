/*
 * Plain data shapes for a Cube.js style analytics query and its JSON response. Cubejs is the
 * request, with measures, dimensions, filters and time dimensions. CubejsResponse carries the
 * echoed Query, the result rows, an annotation of member titles and types, and refresh details.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class Cubejs
    {
        public string[] measures { get; set; }
        public string[] dimensions { get; set; }
        public filter[] filters { get; set; }
        public TimeDimension[] timeDimensions { get; set; }
    }
    public class ResponseTimeDimension
    {
        public string dimension { get; set; }
        public string granularity { get; set; }
        public string[] dateRange { get; set; }
    }
    public class TimeDimension
    {
        public string dimension { get; set; }
        public string granularity { get; set; }

        /// <summary>
        /// dateRange is typed object so the request can carry either a single string or an array,
        /// whereas ResponseTimeDimension reads it back as a string array.
        /// </summary>
        public object dateRange { get; set; }


    }
    
    public class filter
    {
        public string dimension { get; set; }
        public string Operator { get; set; }
        public string[] values { get; set; }
    }

    public class Query
    {
        public string[] measures { get; set; }
        public string[] dimensions { get; set; }
        public filter[] filters { get; set; }

        public string timezone { get; set; }
        public ResponseTimeDimension[] timeDimensions { get; set; }
    }
    [Serializable]
    public class CubejsResponse
    {
        public Query query { get; set; }
        /// <summary>
        /// Each row is a dictionary from member name to value, so row values stay untyped.
        /// </summary>
        public Dictionary<object, object>[] data { get; set; }
        public Annotation annotation { get; set; }
        public string lastRefreshTime { get; set; }
        public object usedPreAggregations { get; set; }
    }

    public class Annotation
    {
        /// <summary>
        /// Measures and time dimensions are keyed by member name, while dimensions and segments are
        /// left untyped.
        /// </summary>
        public Dictionary<string, AnnotationMember> measures { get; set; }
        public object dimensions { get; set; }
        public object segments { get; set; }
        public Dictionary<string, AnnotationMember> timeDimensions { get; set; }
    }

    public class AnnotationMember
    {
        public string title { get; set; }
        public string shortTitle { get; set; }
        public string type { get; set; }
    }
}
