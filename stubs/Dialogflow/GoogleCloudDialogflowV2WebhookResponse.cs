// Stand-in for the Google.Apis.Dialogflow.v2 package (which no registry serves here): the webhook
// response that a fulfilment answers the agent with, bound to the webhook JSON's own property names.
using Newtonsoft.Json;

namespace Google.Apis.Dialogflow.v2.Data
{
    /// <summary>
    /// The fulfilment's answer to the agent.
    /// </summary>
    public class GoogleCloudDialogflowV2WebhookResponse
    {
        /// <summary>
        /// The text the agent replies with.
        /// </summary>
        [JsonProperty("fulfillmentText")]
        public virtual string FulfillmentText { get; set; }

        /// <summary>
        /// Who answered.
        /// </summary>
        [JsonProperty("source")]
        public virtual string Source { get; set; }
    }
}
