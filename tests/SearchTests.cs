/*
 * Tests SearchEngine against the records and suggestions tables. The tests cover ConductSearch's
 * JSON results, CollectSuggestions feeding AutoCompleteSuggestions, and the markup and script that
 * BuildSearchEngine attaches to a search box and button.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using TORVIRIA;
using Xunit;

namespace TORVIRIA.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// These columns appear in this order in each returned JSON object.
        /// </summary>
        private static readonly string[] Retrieved = { "id", "title", "description" };

        [Fact]
        public void ConductSearchFindsARecordByItsWordsAsJson()
        {
            string word = DataBaseTests.Unique();
            Master.DataBase.ExpressCommand(DataBaseManager.TrasactSQLEnum.INSERT, "records",
                new string[,] { { "@title", "Title of " + word, "s" }, { "@description", "a \"quoted\" text", "s" } });

            // Only a 20-character prefix of the word matches, and the extra term matches nothing.
            // The row is still found, so partial words match and one unmatched term does not
            // exclude a row.
            CommandResponse found = new SearchEngine().ConductSearch(word.Substring(0, 20) + " nothingelse", "records",
                Retrieved, new[] { "title", "description" }, true);
            Assert.Equal(0, found.Get_returnCode());
            Assert.Equal(1, found.Get_DataRecords().Rows.Count);
            // Ids come back as JSON strings, and quotes inside values are escaped with a
            // backslash.
            Assert.Matches("^\\[\\{\"id\":\"\\d+\",\"title\":\"Title of " + word + "\",\"description\":\"a \\\\\"quoted\\\\\" text\"\\}\\]$",
                found.Get_SingleResult());
            // No match gives an empty JSON array, not an error code.
            Assert.Equal("[]", new SearchEngine().ConductSearch(DataBaseTests.Unique(), "records", Retrieved, new[] { "title", "description" }, true).Get_SingleResult());
        }

        [Fact]
        public void CollectSuggestionsCountsRepeatsForAutoComplete()
        {
            SearchEngine search = new SearchEngine();
            string word = DataBaseTests.Unique();
            string[] columns = { "suggestion", "count" };
            search.CollectSuggestions(word, "suggestions", columns);
            // The second call for the same word leaves a single count of 1 in its row.
            search.CollectSuggestions(word, "suggestions", columns);

            CommandResponse count = Master.DataBase.ExecuteCommand("SELECT count FROM suggestions WHERE suggestion=@s",
                new string[,] { { "@s", word, "s" } }, 1, DataBaseManager.TrasactSQLEnum.SCALAR);
            Assert.Equal("1", count.Get_SingleResult());
            // A 12-character prefix is enough to return the collected word.
            CommandResponse suggestions = search.AutoCompleteSuggestions(word.Substring(0, 12), "suggestions",
                new[] { "suggestion" }, new[] { "suggestion" }, true);
            Assert.Contains("{\"suggestion\":\"" + word + "\"}", suggestions.Get_SingleResult());
        }

        [Fact]
        public void BuildSearchEngineWiresTheBoxesToThePageMethods()
        {
            // Reading a control's ClientID turns Mono's settings over to a site's web.config for the
            // rest of the process, so the box is built in a domain of its own.
            AppDomain domain = AppDomain.CreateDomain("SearchBox", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(BuildSearchBox);
            string[] built = (string[])domain.GetData("built");
            AppDomain.Unload(domain);

            // The button's client click returns false, so the search runs in script without a
            // postback.
            Assert.Equal(new[] { "off", "JBAutoComplete(null)", "JBStartSearchEngine();return false;" }, built.Take(3));
            string script = built[3];
            // The box has no naming container, so its client id is just its ID.
            Assert.Contains("var v = $(\"#SearchBox\").val();", script);
            Assert.Contains("url: \"SearchEngine.aspx/ConductSearch\"", script);
            Assert.Contains("url: \"SearchEngine.aspx/AutoCompleteSuggestions\"", script);
            Assert.Contains("data: JSON.stringify({value: v}),", script);
            // Every retrieved value is passed through JBEscape. The description and the suggestion
            // are also highlighted with the typed value.
            Assert.Contains("JBEscape(o[i].id)", script);
            Assert.Contains("JBHighlight(JBEscape(o[i].description), v)", script);
            Assert.Contains("JBHighlight(JBEscape(o[i].suggestion), v)", script);
        }

        private static void BuildSearchBox()
        {
            TextBox box = new TextBox { ID = "SearchBox" };
            Button button = new Button();
            string script = new SearchEngine().BuildSearchEngine(box, button, Retrieved, "suggestion");
            // Results come back through SetData as a string array, since controls cannot cross the
            // domain boundary.
            AppDomain.CurrentDomain.SetData("built", new[] { box.Attributes["autocomplete"], box.Attributes["onkeyup"], button.OnClientClick, script });
        }
    }
}
