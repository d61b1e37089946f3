// Replaces the TextSample of the Web API help-page template (Microsoft.AspNet.WebApi.HelpPage), which no
// registry serves here: a sample given as plain text.
namespace HrmsApi.Areas.HelpPage
{
    public class TextSample
    {
        public TextSample(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
