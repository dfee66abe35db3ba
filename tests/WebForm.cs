/*
 * Acts as a small browser for ASP.NET Web Forms pages. Open fetches a page, and Read stores each
 * response and, for HTML only, rebuilds the pending field values by scraping enabled inputs and
 * lists with regular expressions. Choose and Type edit those values locally; Change, Click and
 * Press post them all to the same page and read the reply, which replaces them. Tag, Texts and the
 * other queries search the last HTML by control id.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Opens a page and posts it back as a browser does: every enabled field with its value, the
/// selected options of each list, __EVENTTARGET for a change or link, the button's own name for a
/// button. The session cookie is kept between requests.
/// </summary>
public class WebForm
{
    /// <summary>
    /// Posted field names use this prefix with $, while control ids in the HTML use the same path
    /// with underscores.
    /// </summary>
    const string Prefix = "ctl00$ContentPlaceHolder1$";
    static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";

    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site) };
    readonly string page;
    /// <summary>
    /// Maps a posted name to its values; a multi-select list holds one entry per selected option
    /// and is posted once per value.
    /// </summary>
    readonly Dictionary<string, List<string>> fields = new Dictionary<string, List<string>>();

    public string Html { get; private set; }
    public HttpResponseMessage Response { get; private set; }
    public byte[] Body { get; private set; }

    WebForm(string page)
    {
        this.page = page;
    }

    public static async Task<WebForm> Open(string page)
    {
        WebForm form = new WebForm(page);
        await form.Read(await form.client.GetAsync(page));
        return form;
    }

    async Task Read(HttpResponseMessage response)
    {
        Response = response;
        Body = await response.Content.ReadAsByteArrayAsync();
        // A PDF or other non-HTML reply updates only Response and Body, leaving Html and fields
        // from the previous page.
        if (response.Content.Headers.ContentType?.MediaType != "text/html")
        {
            return;
        }
        Html = Encoding.UTF8.GetString(Body);
        // Fields are rebuilt from scratch, so controls the new page disables or drops are no
        // longer posted. Any Choose or Type not yet posted is lost.
        fields.Clear();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            Dictionary<string, string> a = Attributes(input.Value);
            // Only named, enabled inputs of type hidden or text, or with no type, are kept;
            // buttons enter a post only through Press.
            if (a.ContainsKey("name") && !a.ContainsKey("disabled") && (a.GetValueOrDefault("type") is "hidden" or "text" or null))
            {
                fields[a["name"]] = new List<string> { a.GetValueOrDefault("value", "") };
            }
        }
        foreach (Match select in Regex.Matches(Html, "(<select[^>]*>)(.*?)</select>", RegexOptions.Singleline))
        {
            Dictionary<string, string> a = Attributes(select.Groups[1].Value);
            if (!a.ContainsKey("disabled"))
            {
                // A list with no selected option gets an empty value list and so is posted with no
                // value.
                fields[a["name"]] = Options(select.Groups[2].Value).Where(o => o.Selected).Select(o => o.Value).ToList();
            }
        }
    }

    static Dictionary<string, string> Attributes(string tag)
    {
        // Only quoted name="value" pairs are read, so disabled counts only when written with a
        // quoted value. A repeated attribute makes ToDictionary throw.
        return Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
    }

    static List<(string Value, string Text, bool Selected)> Options(string html)
    {
        // An option counts as selected when its attribute text contains the word selected. An
        // option without a value attribute throws KeyNotFoundException.
        return Regex.Matches(html, "<option([^>]*)>([^<]*)</option>")
            .Select(m => (Attributes(m.Groups[1].Value)["value"], WebUtility.HtmlDecode(m.Groups[2].Value), m.Groups[1].Value.Contains("selected"))).ToList();
    }

    /// <summary>
    /// The opening tag of the page control with this ID, or null when it is not rendered.
    /// </summary>
    public string Tag(string id)
    {
        // The id goes into the pattern as is, so it must hold no regex special characters; the
        // first matching tag in the HTML wins.
        Match tag = Regex.Match(Html, "<[a-z]+[^>]* id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>");
        return tag.Success ? tag.Value : null;
    }

    public string Attribute(string id, string name)
    {
        // Attribute and Disabled need the control to be rendered: a null tag makes Regex.Matches
        // throw.
        return Attributes(Tag(id)).GetValueOrDefault(name);
    }

    public bool Disabled(string id)
    {
        return Attributes(Tag(id)).ContainsKey("disabled");
    }

    /// <summary>
    /// The texts of a list's options.
    /// </summary>
    public List<string> Texts(string id)
    {
        Match select = Regex.Match(Html, "<select[^>]* id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        // A list that is not rendered yields an empty match group, and so an empty list, just as a
        // rendered list without options does.
        return Options(select.Groups[1].Value).Select(o => o.Text).ToList();
    }

    public List<string> Values(string id)
    {
        Match select = Regex.Match(Html, "<select[^>]* id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        return Options(select.Groups[1].Value).Select(o => o.Value).ToList();
    }

    /// <summary>
    /// Chooses these options (by text) in a list, without posting back.
    /// </summary>
    public void Choose(string id, params string[] texts)
    {
        Match select = Regex.Match(Html, "<select[^>]* id=\"ctl00_ContentPlaceHolder1_" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
        List<(string Value, string Text, bool Selected)> options = Options(select.Groups[1].Value);
        // Each text maps to the value of the first option with that text, and an unknown text
        // throws. With no texts, the list's value list becomes empty.
        fields[Prefix + id] = texts.Select(t => options.First(o => o.Text == t).Value).ToList();
    }

    public void Type(string id, string text)
    {
        fields[Prefix + id] = new List<string> { text };
    }

    /// <summary>
    /// Chooses the options and posts the list's change back.
    /// </summary>
    public Task Change(string id, params string[] texts)
    {
        Choose(id, texts);
        return PostBack(Prefix + id, null);
    }

    public Task Click(string id)
    {
        return PostBack(Prefix + id, null);
    }

    public Task Press(string button)
    {
        // The page finds the pressed button because its name is present, so the value x is
        // arbitrary; the event target stays empty.
        return PostBack("", Prefix + button);
    }

    async Task PostBack(string target, string button)
    {
        // The page's own __EVENTTARGET hidden field is dropped so that only the target added below
        // is posted.
        List<KeyValuePair<string, string>> form = fields.Where(f => f.Key != "__EVENTTARGET")
            .SelectMany(f => f.Value.Select(v => new KeyValuePair<string, string>(f.Key, v))).ToList();
        form.Add(new KeyValuePair<string, string>("__EVENTTARGET", target));
        if (button != null)
        {
            form.Add(new KeyValuePair<string, string>(button, "x"));
        }
        await Read(await client.PostAsync(page, new FormUrlEncodedContent(form)));
    }
}
