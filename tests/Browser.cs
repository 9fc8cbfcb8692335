using System.Net;
using System.Text.RegularExpressions;

// Drives the running site as a browser does: keeps the session cookie and posts back the page's hidden fields.
public class Browser
{
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    public string Page = "";

    public string Get(string path) => Page = client.GetStringAsync(path).Result;

    public string Post(string path, Dictionary<string, string> fields)
    {
        var form = Regex.Matches(Page, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        foreach (var field in fields) form[field.Key] = field.Value;
        return Page = client.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }

    public string Label(string id) => WebUtility.HtmlDecode(Regex.Match(Page, $"id=\"{id}\">([^<]*)<").Groups[1].Value);

    public string Box(string name) => WebUtility.HtmlDecode(Regex.Match(Page, $"<input[^>]*?(?:value=\"([^\"]*)\" )?name=\"{name}\"").Groups[1].Value);
}
