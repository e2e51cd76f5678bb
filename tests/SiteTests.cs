/*
 * Drives the running example site over HTTP. Save replays Default.aspx's form post with the view
 * state and event validation fields the page issued, plus optional normal and Ajax uploads. The
 * tests then read the result spans and compare them with the uploads folder and the records table.
 * Other tests call SearchEngine.aspx's page methods as JSON and crawl the page.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using HtmlAgilityPack;
using TORVIRIA;
using Xunit;

namespace TORVIRIA.Tests
{
    // Runs against the example site that example/start serves.
    public class SiteTests
    {
        /// <summary>
        /// Paths are appended directly, so SiteUrl must end with a slash.
        /// </summary>
        private static readonly string Site = new StartupManager().Configuration("SiteUrl");
        private static readonly HttpClient Client = new HttpClient();
        /// <summary>
        /// Only the round trip of these bytes is compared, so they need not form a real image.
        /// </summary>
        private static readonly byte[] Image = Encoding.ASCII.GetBytes("\x89PNG image bytes");

        // Posts Default.aspx's form as a browser does, with the hidden fields the page gave.
        private static HtmlDocument Save(string title, string uploadName, byte[] upload, string ajaxName = null)
        {
            HtmlDocument page = new HtmlDocument();
            // A fresh GET is needed for each post, because ASP.NET checks __VIEWSTATE and
            // __EVENTVALIDATION against what it issued.
            page.LoadHtml(Client.GetStringAsync(Site + "Default.aspx").Result);
            MultipartFormDataContent form = new MultipartFormDataContent();
            Add(form, "__VIEWSTATE", new StringContent(page.GetElementbyId("__VIEWSTATE").GetAttributeValue("value", "")));
            Add(form, "__EVENTVALIDATION", new StringContent(page.GetElementbyId("__EVENTVALIDATION").GetAttributeValue("value", "")));
            Add(form, "TitleBox", new StringContent(title));
            Add(form, "Category", new StringContent("book"));
            // Posting the button's name and value makes the server raise the Save click.
            Add(form, "Save", new StringContent("Save"));
            // With no upload, the file part is left out entirely, not sent empty.
            if (upload != null) Add(form, "Upload", new ByteArrayContent(upload), uploadName);
            // The AjaxUploadStub renders its input under its UniqueID, and SaveAs reads
            // Request.Files by that name, so posting under "AjaxUpload" reaches it.
            if (ajaxName != null) Add(form, "AjaxUpload", new ByteArrayContent(Image), ajaxName);
            HttpResponseMessage answer = Client.PostAsync(Site + "Default.aspx", form).Result;
            Assert.True(answer.IsSuccessStatusCode);
            page.LoadHtml(answer.Content.ReadAsStringAsync().Result);
            return page;
        }

        private static void Add(MultipartFormDataContent form, string name, HttpContent part, string fileName = null)
        {
            part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + name + "\"" };
            // Giving a file name makes the server treat the part as an uploaded file instead of a
            // field.
            if (fileName != null) part.Headers.ContentDisposition.FileName = "\"" + fileName + "\"";
            form.Add(part);
        }

        private static string Text(HtmlDocument page, string id)
        {
            // A missing element throws here rather than giving an empty string.
            return page.GetElementbyId(id).InnerText;
        }

        [Fact]
        public void UploadIsSavedUnderItsNewNameAndThatNameIsInserted()
        {
            string title = DataBaseTests.Unique();
            HtmlDocument page = Save(title, "pic.png", Image);
            Assert.StartsWith("ReturnCode=0,", Text(page, "Message"));
            string saved = Text(page, "SavedFile");
            // The saved name is the original name after eight digits, six digits and the upload's
            // index 0.
            Assert.Matches("^\\d{8}_\\d{6}_0_pic\\.png$", saved);
            // Fetching it back from uploads/ shows the file was written byte for byte under that
            // name.
            Assert.Equal(Image, Client.GetByteArrayAsync(Site + "uploads/" + saved).Result);

            CommandResponse record = Master.DataBase.ExecuteCommand("SELECT file FROM records WHERE title=@title",
                new string[,] { { "@title", title, "s" } }, 1, DataBaseManager.TrasactSQLEnum.SCALAR);
            // The same generated name, not "pic.png", is what reaches the file column.
            Assert.Equal(saved, record.Get_SingleResult());
        }

        [Theory]
        [InlineData(null, 0, "ReturnCode=4000")]
        [InlineData("big.png", 200 * 1024, "ReturnCode=4001")]
        [InlineData("notes.txt", 10, "ReturnCode=4002")]
        public void FileUploadValidationRefusesTheFile(string name, int size, string code)
        {
            HtmlDocument page = Save(DataBaseTests.Unique(), name, name == null ? null : new byte[size]);
            Assert.StartsWith(code + ",", Text(page, "Message"));
            // On refusal nothing is saved, so the span stays empty.
            Assert.Equal("", Text(page, "SavedFile"));
        }

        [Fact]
        public void AjaxUploadIsSaved()
        {
            string saved = Text(Save(DataBaseTests.Unique(), null, null, "ajax.png"), "SavedAjaxFile");
            // The Ajax upload puts four hex digits where a normal upload puts its index.
            Assert.Matches("^\\d{8}_\\d{6}_[0-9a-f]{4}_ajax\\.png$", saved);
            Assert.Equal(Image, Client.GetByteArrayAsync(Site + "uploads/" + saved).Result);
        }

        [Fact]
        public void PreviewScriptIsLinkedAndDefinesJBImagePreview()
        {
            HtmlDocument page = new HtmlDocument();
            page.LoadHtml(Client.GetStringAsync(Site + "Default.aspx").Result);
            // The attribute is read as raw HTML, so the apostrophes stay encoded as &#39;.
            Assert.Equal("JBImagePreview(this,&#39;PreviewImage&#39;)", page.GetElementbyId("Upload").GetAttributeValue("onchange", ""));
            Assert.NotNull(page.GetElementbyId("PreviewImage"));
            // Single requires exactly one linked script whose src contains PreviewImage; that
            // script is then fetched.
            string src = page.DocumentNode.SelectNodes("//script[@src]").Select(s => s.GetAttributeValue("src", "")).Single(s => s.Contains("PreviewImage"));
            Assert.Contains("function JBImagePreview(input, imageId)", Client.GetStringAsync(Site + src).Result);
        }

        [Fact]
        public void PageMethodsAnswerTheSearchJson()
        {
            string word = DataBaseTests.Unique();
            Master.DataBase.ExpressCommand(DataBaseManager.TrasactSQLEnum.INSERT, "records",
                new string[,] { { "@title", word, "s" }, { "@description", "found", "s" } });
            // Page methods wrap the result string in {"d": ...}, so the search JSON is escaped a
            // second time.
            Assert.Matches("^\\{\"d\":\"\\[\\{\\\\\"id\\\\\":\\\\\"\\d+\\\\\",\\\\\"title\\\\\":\\\\\"" + word + "\\\\\",\\\\\"description\\\\\":\\\\\"found\\\\\"\\}\\]\"\\}$",
                Post("ConductSearch", word));
            // Exact equality means only this word's suggestion starts with its 12-character
            // prefix.
            Assert.Equal("{\"d\":\"[{\\\"suggestion\\\":\\\"" + word + "\\\"}]\"}", Post("AutoCompleteSuggestions", word.Substring(0, 12)));
        }

        // Posts as BuildSearchEngine's script does.
        private static string Post(string method, string value)
        {
            // The value is inserted without JSON escaping, which holds only because Unique yields
            // letters and digits.
            StringContent body = new StringContent("{\"value\":\"" + value + "\"}", Encoding.UTF8, "application/json");
            return Client.PostAsync(Site + "SearchEngine.aspx/" + method, body).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void CrawlerCollectsTitleMetaBodyAndAltTexts()
        {
            string text = new SearchEngine().BuildSearchCrawler(Site + "Default.aspx");
            // The page title comes first, and the crawler separates the parts it collects with
            // spaces.
            Assert.StartsWith("TORVIRIA example Records with a file  and a search box ", text);
            Assert.Contains("New record", text);
            // The image's alt text comes last, after the body text.
            Assert.EndsWith(" Preview of the chosen image", text);
        }
    }
}
