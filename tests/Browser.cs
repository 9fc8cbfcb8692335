/*
 * One Browser keeps one cookie container, so a session chosen on one page holds for later
 * requests. Page keeps the last reply, and Post builds its form from that reply's inputs. So a
 * page has to be fetched before it can be posted back, and the given fields then overwrite or add
 * to what it holds.
 */
using System.Net;
using System.Text.RegularExpressions;

// Drives the running site as a browser does: keeps the session cookie and posts back the page's hidden fields and text boxes.
public class Browser
{
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    public string Page = "";

    public string Get(string path) => Page = client.GetStringAsync(path).Result;

    public string Post(string path, Dictionary<string, string> fields)
    {
        var form = Inputs();
        foreach (var field in fields) form[field.Key] = field.Value;
        return Page = client.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    Dictionary<string, string> Inputs()
    {
        var inputs = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Page, "<input [^>]*>"))
        {
            var a = Regex.Matches(input.Value, "(\\w+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // Only hidden and text inputs are carried over, so radio buttons and submit buttons
            // reach the server only when a test names them. An input without a value attribute is
            // sent as an empty string, and one without a type or name throws KeyNotFoundException.
            if (a["type"] is "hidden" or "text") inputs[a["name"]] = a.GetValueOrDefault("value", "");
        }
        return inputs;
    }

    public string Box(string name) => Inputs()[name];

    /// <summary>
    /// Takes the text between the element's id and the next '&lt;', so a label with nested markup
    /// yields only its leading text, and an id not on the page gives an empty string.
    /// </summary>
    public string Label(string id) => WebUtility.HtmlDecode(Regex.Match(Page, $"id=\"{id}\">([^<]*)<").Groups[1].Value);
}
