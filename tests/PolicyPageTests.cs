/*
 * Drives the running PolicyManage page over HTTP. Open loads the page. Send rebuilds a WebForms
 * postback from the hidden inputs of the last page plus the given name/value pairs, and Post keeps
 * the reply as the new page. Each step therefore depends on the page the previous step left
 * behind. The tests check adding, modifying, tab switching, Excel export, refresh and row
 * selection through the messages and markup returned.
 */
using System.Net;
using System.Text.RegularExpressions;
using MiniExcelLibs;
using Xunit;

// Drives the page served by run.sh the way a browser posts its form.
public class PolicyPageTests
{
    const string Url = "http://127.0.0.1:8080/PolicyManage.aspx";
    readonly HttpClient client = new HttpClient();
    /// <summary>
    /// Holds the last page received. Send and Row read it, so Open or Post must run first.
    /// </summary>
    string page = "";

    async Task<string> Open() => page = await client.GetStringAsync(Url);

    Task<HttpResponseMessage> Send(params string[] fields)
    {
        // Only matches hidden inputs whose name and value attributes appear in that order. Values
        // are HTML-decoded because the page encodes them.
        var form = Regex.Matches(page, "type=\"hidden\"[^>]* name=\"([^\"]+)\"[^>]* value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // Arguments are read as name, value pairs. A pair overrides a hidden field of the same
        // name, such as __EVENTTARGET.
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        return client.PostAsync(Url, new FormUrlEncodedContent(form));
    }

    async Task<string> Post(params string[] fields) => page = await (await Send(fields)).Content.ReadAsStringAsync();

    Task<string> Tab(int index) => Post("__EVENTTARGET", "ViewChooser", "__EVENTARGUMENT", index.ToString());

    /// <summary>
    /// Posting the Save button's name makes its click handler run. Only ConnAuth is sent checked,
    /// which is why a new row lists True and then False.
    /// </summary>
    Task<string> Save(string id, string name) => Post("policyDetails$PolicyID", id,
        "policyDetails$PolicyName", name, "policyDetails$ConnAuth", "on", "policyDetails$Save", "저장");

    async Task<string> Add()
    {
        // A fresh GUID as the name keeps rows left by other tests or runs from matching.
        string name = Guid.NewGuid().ToString("N");
        await Open();
        // Tab 1 selects the add view, where ID -1 is saved as a new policy.
        await Tab(1);
        Assert.Contains("정책추가가 완료되었습니다.", await Save("-1", name));
        return name;
    }

    /// <summary>
    /// Returns the markup from the name cell to the end of that row, or an empty string if the name
    /// is not found.
    /// </summary>
    string Row(string name) => Regex.Match(page, "<td>" + name + "</td>.*?</tr>", RegexOptions.Singleline).Value;

    [Fact]
    public async Task AddedPolicyIsListedOnOpening() =>
        Assert.Contains("<td>" + await Add() + "</td><td>True</td><td>False</td>", await Open());

    [Fact]
    public async Task ModifyChangesThePickedPolicyOnly()
    {
        string name = await Add(), other = await Add();
        await Tab(0);
        // The row's loadPolicy call carries the policy ID, which is posted as the hidden PolicyID
        // together with the changed name.
        Assert.Contains("해당정책의 수정이 완료되었습니다.", await Save(Regex.Match(Row(name), @"loadPolicy\(this, (\d+)").Groups[1].Value, "수정" + name));
        Assert.DoesNotContain("<td>" + name, page);
        Assert.Contains("<td>수정" + name, page);
        Assert.Contains("<td>" + other, page);
    }

    [Fact]
    public async Task ModifyWithoutPickOrOfUnknownIdStoresNothing()
    {
        await Open();
        Assert.Contains("수정하실 정책을 선택하여주세요.", await Save("-1", "미선택"));
        Assert.Contains("ID가 999999인 정책이 없습니다.", await Save("999999", "미존재"));
        Assert.DoesNotMatch("미선택|미존재", await Open());
    }

    [Fact]
    public async Task TabsSwitchTheDetailView()
    {
        await Add();
        Assert.Contains("<h3>정책 추가</h3>", page);
        Assert.Contains("<h3>정책 수정</h3>", await Tab(0));
    }

    [Fact]
    public async Task ExportSendsEveryRowWithTheDataColumns()
    {
        string name = await Add();
        var rows = MiniExcel.Query(await (await Send("RadExportExcel", "")).Content.ReadAsStreamAsync(), true)
            .Cast<IDictionary<string, object>>().ToList();
        Assert.Equal(new[] { "정책명", "접속 권한", "드라이브 권한", "자동 업데이트", "클립보드" }, rows[0].Keys);
        // The page's rows are counted by their loadPolicy calls, and the workbook must hold the
        // same number.
        Assert.Equal(Regex.Matches(page, "loadPolicy\\(this").Count, rows.Count);
        Assert.Contains(rows, row => (string)row["정책명"] == name);
    }

    [Fact]
    public async Task RefreshRequestBindsTheStoredList()
    {
        await Open();
        // The policy is added through a second client, leaving this client's page stale. The
        // refresh postback must then bind the newly stored list.
        string name = await new PolicyPageTests().Add();
        Assert.Contains("<td>" + name, await Post("__EVENTTARGET", "RadAjaxManager1"));
    }

    [Fact]
    public async Task SelectButtonSelectsTheRow()
    {
        string name = await Add();
        // The postback target is read from the row's __doPostBack link, whose quotes are encoded
        // as &#39;, and posted as the event target.
        await Post("__EVENTTARGET", Regex.Match(Row(name), "__doPostBack\\(&#39;([^&]+)").Groups[1].Value);
        Assert.Matches("LightBlue;\">\\s*<td>" + name, page);
    }

    [Fact]
    public async Task DriveBoxOffersZeroToNine() =>
        Assert.Contains(string.Concat(Enumerable.Range(0, 10).Select(i => $"<option>{i}</option>")), await Open());
}
