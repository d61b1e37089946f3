// Stand-in for the Google.Apis.Dialogflow.v2 package (which no registry serves here): the query result
// of a webhook request, bound to the webhook JSON's own property names.
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Google.Apis.Dialogflow.v2.Data
{
    /// <summary>
    /// The result of matching the user's words to an intent.
    /// </summary>
    public class GoogleCloudDialogflowV2QueryResult
    {
        /// <summary>
        /// The user's words.
        /// </summary>
        [JsonProperty("queryText")]
        public virtual string QueryText { get; set; }

        /// <summary>
        /// The intent's parameters as the agent extracted them: strings, numbers, lists and objects.
        /// </summary>
        [JsonProperty("parameters")]
        public virtual IDictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// The matched intent.
        /// </summary>
        [JsonProperty("intent")]
        public virtual GoogleCloudDialogflowV2Intent Intent { get; set; }
    }
}
