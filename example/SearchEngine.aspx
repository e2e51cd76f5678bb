<%@ Page Language="C#" %>
<%@ Import Namespace="System.Web.Services" %>
<script runat="server">
    // The page methods that BuildSearchEngine's script posts to, answering JSON.
    [WebMethod]
    public static string ConductSearch(string value)
    {
        TORVIRIA.SearchEngine search = new TORVIRIA.SearchEngine();
        search.CollectSuggestions(value, "suggestions", new string[] { "suggestion", "count" });
        return search.ConductSearch(value, "records", new string[] { "id", "title", "description" },
            new string[] { "title", "description" }, true).Get_SingleResult();
    }

    [WebMethod]
    public static string AutoCompleteSuggestions(string value)
    {
        return new TORVIRIA.SearchEngine().AutoCompleteSuggestions(value, "suggestions",
            new string[] { "suggestion" }, new string[] { "suggestion" }, true).Get_SingleResult();
    }
</script>
