// Stand-in for the Google.Apis.Dialogflow.v2 package (which no registry serves here): the webhook request
// that a Dialogflow v2 agent posts to its fulfilment, bound to the webhook JSON's own property names.
using Newtonsoft.Json;

namespace Google.Apis.Dialogflow.v2.Data
{
    /// <summary>
    /// The request a Dialogflow agent sends to its webhook.
    /// </summary>
    public class GoogleCloudDialogflowV2WebhookRequest
    {
        /// <summary>
        /// The conversation: projects/{project}/agent/sessions/{session id}.
        /// </summary>
        [JsonProperty("session")]
        public virtual string Session { get; set; }

        /// <summary>
        /// What the agent made of the user's words.
        /// </summary>
        [JsonProperty("queryResult")]
        public virtual GoogleCloudDialogflowV2QueryResult QueryResult { get; set; }
    }
}
