// Stand-in for the Google.Apis.Dialogflow.v2 package (which no registry serves here): the matched intent
// of a webhook request, bound to the webhook JSON's own property names.
using Newtonsoft.Json;

namespace Google.Apis.Dialogflow.v2.Data
{
    /// <summary>
    /// An intent of the agent.
    /// </summary>
    public class GoogleCloudDialogflowV2Intent
    {
        [JsonProperty("displayName")]
        public virtual string DisplayName { get; set; }
    }
}
