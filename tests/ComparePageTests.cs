/*
 * Integration tests that request the compare-document detail page from a server already running on
 * port 8091 and check the HTML it returns against fixed seeded data. Get fetches a page with one
 * shared client, Span pulls out a label's inner HTML by id, and Row splits a table on "<tr" and
 * returns the cell texts of the one row that holds a material code. The cases cover transfer and
 * receive documents, materials on one side only, message rows, unknown documents and the Excel
 * export postback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// The page, served by tests/run on port 8091 over the data of tests/data.sql.
public class ComparePageTests {
    /// <summary>
    /// Shared by every test; the trailing slash on BaseAddress makes the relative page URLs resolve
    /// under Inventory/.
    /// </summary>
    static readonly HttpClient client = new HttpClient { BaseAddress = new System.Uri("http://127.0.0.1:8091/Inventory/") };
    /// <summary>
    /// Transfer document 100 at product level 5; tests append SelMaterialID as underscore-separated
    /// ids such as "1_4".
    /// </summary>
    const string transfer = "compare_document_detail.aspx?DocumentID=100&ShopID=1&ProductLevelID=5";
    const string receive = "compare_document_detail.aspx?DocumentID=200&ShopID=1&ProductLevelID=7";

    static Task<string> Get(string url) => client.GetStringAsync(url);

    /// <summary>
    /// The lazy match with Singleline stops at the first closing span and lets the content cross
    /// lines; when no span matches, the group value is an empty string.
    /// </summary>
    static string Span(string html, string id) =>
        Regex.Match(html, "<span id=\"" + id + "\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value;

    // The cells of the table's row for a material code.
    static string[] Row(string table, string code) {
        // Matching ">M001<" needs the code to be a whole cell's text, and Single throws unless
        // exactly one row matches, so a duplicated row fails the test.
        string row = table.Split("<tr").Single(r => r.Contains(">" + code + "<"));
        // This pattern has no Singleline, so a cell whose text spans lines is not captured.
        return Regex.Matches(row, "<td[^>]*>(.*?)</td>").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public async Task TransferShowsItsReceiveAsReferenceAndQuantitiesInLargeUnits() {
        string html = await Get(transfer + "&SelMaterialID=1_4");
        Assert.Equal(new[] { "Document Type : ", "Document Number :", "Document Ref. : ", "Document Date : " },
            new[] { Span(html, "lbHead1"), Span(html, "lbHead2"), Span(html, "lbHead3"), Span(html, "lbHead4") });
        Assert.Equal("Transfer Document", Span(html, "lbDetail1"));
        Assert.Equal("TO032026/000045", Span(html, "lbDetail2"));
        Assert.Equal("RO032026/000046", Span(html, "lbDetail3"));
        // th-TH: Buddhist year; Mono's month name is empty.
        Assert.Matches("^10 .* 2569$", Span(html, "lbDetail4"));
        // Cells are row number, code, HTML-encoded name, unit, transfer quantity, receive quantity
        // and difference: 10.00 - 8.00 = 2.00.
        Assert.Equal(new[] { "1", "M001", "Sugar &amp; &lt;Salt&gt;", "Box", "10.00", "8.00", "2.00" }, Row(Span(html, "lbTable"), "M001"));
        // No unit ratio for M004's small unit: the ratio counts as 1.
        Assert.Equal(new[] { "2", "M004", "Salt", "Box", "5.00", "3.00", "2.00" }, Row(Span(html, "lbTable"), "M004"));
    }

    [Fact]
    public async Task ReceiveShowsItsTransferAsReferenceAndKeepsTheTransferColumn() {
        string html = await Get(receive + "&SelMaterialID=1");
        Assert.Equal("Receive &lt;A&amp;B&gt;", Span(html, "lbDetail1"));
        Assert.Equal("RO032026/000046", Span(html, "lbDetail2"));
        Assert.Equal("TO032026/000045", Span(html, "lbDetail3"));
        // Skip(3) drops the row number, code and name, leaving unit and quantities.
        Assert.Equal(new[] { "Box", "10.00", "8.00", "2.00" }, Row(Span(html, "lbTable"), "M001").Skip(3));
    }

    [Fact]
    public async Task MaterialOnOneSideOnlyIsNamedAndCountsAsZero() {
        string table = Span(await Get(transfer + "&SelMaterialID=1_2_3"), "lbTable");
        // Rows go by MaterialCode: M000 (id 3) first.
        Assert.Equal(new[] { "1", "M000", "Oil", "Box", "No transfer product", "3.00", "-3.00" }, Row(table, "M000"));
        // The missing receive counts as zero, so the difference is 2.00 - 0 = 2.00.
        Assert.Equal(new[] { "3", "M002", "Flour", "Box", "2.00", "No receive product", "2.00" }, Row(table, "M002"));
    }

    [Theory]
    [InlineData("compare_document_detail.aspx?DocumentID=300&ShopID=1&ProductLevelID=5&SelMaterialID=1", "No data.")]
    [InlineData("compare_document_detail.aspx?DocumentID=500&ShopID=1&ProductLevelID=5&SelMaterialID=1", "No data.")]
    [InlineData(transfer, "No Product Data.")]
    public async Task TableShowsOneMessageRow(string url, string message) {
        // The colspan of 7 spans all seven data columns.
        Assert.Contains("<td colspan='7' align='center'>" + message + "</td>", Span(await Get(url), "lbTable"));
    }

    [Theory]
    [InlineData("999")]
    [InlineData("abc")]
    public async Task UnknownDocumentLeavesDashes(string documentId) {
        // No ProductLevelID is sent, and "abc" is not a number.
        string html = await Get("compare_document_detail.aspx?DocumentID=" + documentId + "&ShopID=1&SelMaterialID=1");
        Assert.Equal(new[] { "-", "-", "-", "-" },
            new[] { Span(html, "lbDetail1"), Span(html, "lbDetail2"), Span(html, "lbDetail3"), Span(html, "lbDetail4") });
        Assert.Equal("", Span(html, "lbTable"));
    }

    [Fact]
    public async Task ExportPostbackSendsTheTableAsExcelDownload() {
        string url = transfer + "&SelMaterialID=1";
        // The postback needs the page's own __VIEWSTATE, so it is read from a GET first.
        string viewState = Regex.Match(await Get(url), "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
        HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> {
            ["__EVENTTARGET"] = "expotExcel", ["__EVENTARGUMENT"] = "", ["__VIEWSTATE"] = viewState }));
        string body = await response.Content.ReadAsStringAsync();
        Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
        Assert.Equal("Compare_Document_Detail.xls", response.Content.Headers.ContentDisposition.FileName);
        // exportToExcel clears the response before writing, so the body holds only the exported
        // markup and no page around it.
        Assert.StartsWith("<table", body);
        Assert.EndsWith("</tr>", body);
        Assert.Equal(new[] { "Box", "10.00", "8.00", "2.00" }, Row(body, "M001").Skip(3));
    }
}
