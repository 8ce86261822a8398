/*
 * Runs the site's login, paging, add, edit, cancel, update and delete flows over HTTP through one
 * shared client. Each post is built from the page last returned, because Post copies that page's
 * hidden fields back, so tests chain calls from one response to the next. Users signs in first and
 * relies on the client's cookies for later requests. Tests that change data tag their values with
 * a fresh GUID, so they can find their own row among seeded and leftover users.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Drives the site started by run.sh over HTTP, posting its forms back as a browser does.
public class SiteTests
{
    /// <summary>
    /// Redirects are not followed, so tests can read the 302 status and its Location. The handler
    /// keeps cookies by default, so one login holds for all later requests.
    /// </summary>
    static readonly HttpClient Http = new(new HttpClientHandler { AllowAutoRedirect = false })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };
    /// <summary>
    /// Grid column order: the add test expects the cells in exactly this order.
    /// </summary>
    static readonly string[] Fields = { "EmailID", "FirstName", "LastName", "isActive", "UserName", "Password",
        "Source", "Country", "PhoneNO", "MonthlyPayment", "EndOfPaymentDay" };

    static async Task<(HttpResponseMessage, string)> Post(string page, string html, params (string, string)[] fields)
    {
        // Picks up only hidden inputs whose attributes come as type, name, id, value, so the
        // page's hidden state goes back with the post. ToDictionary throws if two such inputs
        // share a name.
        var form = Regex.Matches(html, "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // Given fields override hidden ones of the same name or add new entries.
        foreach (var (name, value) in fields) form[name] = value;
        var response = await Http.PostAsync(page, new FormUrlEncodedContent(form));
        return (response, await response.Content.ReadAsStringAsync());
    }

    static async Task<string> Grid(string html, string target, string argument = "", params (string, string)[] fields)
    {
        // __EVENTTARGET names the control raising the postback and __EVENTARGUMENT its command,
        // e.g. Page$2 or Edit$3. With an empty target, the posted button field decides the event,
        // as AddUser does.
        var (response, page) = await Post("Default.aspx", html, [("__EVENTTARGET", target), ("__EVENTARGUMENT", argument), .. fields]);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return page;
    }

    /// <summary>
    /// The id is a regex fragment matched at the end of a posted name after a $. For example,
    /// "txtA[dD]{2}EmailID" matches txtAddEmailID or txtADDEmailID. Gives "" when nothing matches.
    /// </summary>
    static string Name(string html, string id) => Regex.Match(html, $"name=\"([^\"]+\\${id})\"").Groups[1].Value;

    // The grid's data rows, as its row indexes count them.
    static List<string> Rows(string html) => Regex.Matches(html, "<tr>.*?</tr>", RegexOptions.Singleline)
        .Select(m => m.Value).Where(row => row.Contains("lblempid")).ToList();

    /// <summary>
    /// Gives the index that the Edit$, Cancel$ and Delete$ arguments take, or -1 when no row holds
    /// the text.
    /// </summary>
    static int RowOf(string html, string text) => Rows(html).FindIndex(row => row.Contains(text));

    /// <summary>
    /// With tag ab, Source gives Source-ab. isActive always gets N.
    /// </summary>
    static string Value(string field, string tag) => field == "isActive" ? "N" : field + "-" + tag;

    static (string, string)[] Values(string html, string prefix, string tag) =>
        Fields.Select(f => (Name(html, prefix + f), Value(f, tag))).ToArray();

    // Signs the shared client in, then opens the users page.
    static async Task<string> Users()
    {
        // Login returns "redirect ..." only on a 302, so a failed login stops here instead of
        // reading the wrong page.
        Assert.StartsWith("redirect", await Login("admin", "admin"));
        return await Http.GetStringAsync("Default.aspx");
    }

    // Adds a user through the footer, then returns the last page of the grid, where it stands.
    static async Task<string> AddUser(string tag)
    {
        var page = await Users();
        // Footer text boxes, whatever the case of "Add" in their names.
        var footer = Values(page, "txtA[dD]{2}", tag);
        page = await Grid(page, "", "", [(Name(page, "btnAdd"), "Add"), .. footer]);
        // Takes the highest Page$n link as the last page. With no pager links this is 0 and the
        // current page is kept.
        var last = Regex.Matches(page, @"Page\$(\d+)").Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(0).Max();
        return last == 0 ? page : await Grid(page, "GridView1", "Page$" + last);
    }

    static async Task<string> Login(string user, string password)
    {
        // Fetches Login.aspx fresh so its hidden fields go out with the credentials.
        var (response, page) = await Post("Login.aspx", await Http.GetStringAsync("Login.aspx"),
            ("txtUserName", user), ("txtPassword", password), ("Button1", "Login"));
        return response.StatusCode == HttpStatusCode.Found ? "redirect " + response.Headers.Location : page;
    }

    [Fact]
    public async Task TheAdminIsRedirectedToTheUsersPageWhichSendsOthersToTheLogin()
    {
        // The user name matches regardless of case here, while a password in other case fails
        // below.
        Assert.Equal("redirect /Default.aspx", await Login("Admin", "admin"));
        // This client has no session cookie, so it sees what a signed-out visitor gets.
        using var anonymous = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = Http.BaseAddress };
        var response = await anonymous.GetAsync("Default.aspx");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Contains("Login.aspx", response.Headers.Location?.ToString());
    }

    [Fact]
    public async Task AWrongLoginSaysWhichFieldIsWrong()
    {
        Assert.Contains("alert('Incorrect Username')", await Login("guest", "admin"));
        var page = await Login("admin", "guest");
        Assert.Contains("alert('Incorrect Password')", page);
        Assert.DoesNotContain("Incorrect Username", page);
        Assert.Contains("alert('Incorrect Password')", await Login("admin", "ADMIN"));
    }

    [Fact]
    public async Task TheUsersPageListsTheSeededUsersWithTheAddRow()
    {
        var page = await Users();
        Assert.Contains("<td>user1@example.com</td><td>First1</td>", page);
        Assert.Contains("txtAddEmailID", page);
    }

    [Fact]
    public async Task ThePagerShowsTheNextPage()
    {
        var page = await Users();
        Assert.DoesNotContain("user6@example.com", page);
        Assert.Contains("<td>user6@example.com</td>", await Grid(page, "GridView1", "Page$2"));
    }

    [Fact]
    public async Task AddStoresTheUserAndItsTransaction()
    {
        var tag = Guid.NewGuid().ToString("N");
        // Single also asserts that exactly one row holds the tag.
        var row = Rows(await AddUser(tag)).Single(r => r.Contains(tag));
        // All cells must be adjacent and in Fields order.
        Assert.Contains(string.Concat(Fields.Select(f => $"<td>{Value(f, tag)}</td>")), row);
    }

    [Fact]
    public async Task EditShowsTheValuesAndCancelLeavesThemUnchanged()
    {
        var tag = Guid.NewGuid().ToString("N");
        var page = await AddUser(tag);
        var row = RowOf(page, tag);
        var edit = await Grid(page, "GridView1", "Edit$" + row);
        // Edit mode renders a text box holding the stored value. After Cancel, no such box
        // remains.
        Assert.Matches($"value=\"Source-{tag}\" name=\"[^\"]+\\$txtSource\"", edit);
        var cancelled = await Grid(edit, "GridView1", "Cancel$" + row);
        Assert.DoesNotContain("$txtSource\"", cancelled);
        Assert.Contains($"<td>Source-{tag}</td>", cancelled);
    }

    [Fact]
    public async Task UpdateStoresTheChangedUserAndTransaction()
    {
        var tag = Guid.NewGuid().ToString("N");
        var page = await AddUser(tag);
        var edit = await Grid(page, "GridView1", "Edit$" + RowOf(page, tag));
        // The Update link's postback target is read from its href, where the quotes are
        // HTML-encoded as &#39;.
        var update = Regex.Match(edit, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Update").Groups[1].Value;
        var changed = Guid.NewGuid().ToString("N");
        // Edit-row boxes are prefixed "txt", so the whole row gets new values under a second tag.
        var updated = await Grid(edit, update, "", Values(edit, "txt", changed));
        Assert.Contains($"<td>EmailID-{changed}</td>", updated);
        Assert.Contains($"<td>EndOfPaymentDay-{changed}</td>", updated);
        // No cell keeps the old tag, so every field of the user was replaced.
        Assert.DoesNotContain(tag, updated);
    }

    [Fact]
    public async Task DeleteRemovesTheUserAndItsTransaction()
    {
        var tag = Guid.NewGuid().ToString("N");
        var page = await AddUser(tag);
        // The row's index is taken before deleting, so it points at the tagged user.
        Assert.DoesNotContain(tag, await Grid(page, "GridView1", "Delete$" + RowOf(page, tag)));
    }
}
