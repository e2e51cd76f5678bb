namespace TORVIRIA
{
    /**
     * Search engine. This allows the developer to full text index query whatsoever type and size.
     */
    public class SearchEngine
    {
        /**
         * @brief Empty builder.
         */
        public SearchEngine()
        {
        }

        /**
         * @brief This returns the full queried result.
         * @param value The value to be searched.
         * @param table The table for single search
         * @param retrieved_columns The columns to be retrieved from the full text index query.
         * @param param_columns The columns to be full text indexed upon.
         * @param enableJson Converts the query result to JSON format.
         * @return a CommandResponse object.
         */
        public CommandResponse ConductSearch(string value, string table, string[] retrieved_columns, string[] param_columns, bool enableJson)
        {
            CommandResponse cr = SearchAlgorithm(value, table, retrieved_columns, param_columns);
            if (!enableJson) return cr;
            // The JSON is built only when the search succeeded (return code 0). Otherwise the
            // response goes back without JSON.
            if (cr.Get_returnCode() == (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)
            {
                cr.Set_singleResult(ConvertSearchResponseToJson(cr.Get_DataRecords(), retrieved_columns));
            }
            return cr;
        }

        /**
         * @brief This adds a record into the table, or increments its count when it is already there.
         * @param value The suggestion to be collected.
         * @param table The table holding the suggestions.
         * @param columns The columns to be inserted into.
         */
        public void CollectSuggestions(string value, string table, string[] columns)
        {
            if (value == null || table == null || columns == null) return;
            string column_string = string.Join(",", columns);

            // The second inserted column always gets 0 and each repeat adds 1, so count holds how
            // many times a suggestion came back after its first insert. The increment only fires
            // when the inserted value hits a unique key on the table.
            string command = string.Format("INSERT INTO {0} ({1}) VALUES (@suggestion,0) ON DUPLICATE KEY UPDATE count= count + 1;", table, column_string);
            string[,] parameters = new string[,] { { "@suggestion", value, "s" } };

            Master.DataBase.ExecuteCommand(command, parameters, 1, DataBaseManager.TrasactSQLEnum.INSERT);
        }

        /**
         * @brief This returns a full text index queried result.
         * @param value The value to be searched.
         * @param table The table for single search
         * @param retrieved_columns The columns to be retrieved from the full text index query.
         * @param param_columns The columns to be full text indexed upon.
         * @param enableJson Converts the query result to JSON format.
         * @return a CommandResponse object.
         */
        public CommandResponse AutoCompleteSuggestions(string value, string table, string[] retrieved_columns, string[] param_columns, bool enableJson)
        {
            CommandResponse cr = SearchAlgorithm(value, table, retrieved_columns, param_columns);
            if (!enableJson) return cr;
            if(cr.Get_returnCode() == (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)
            {
                cr.Set_singleResult(ConvertSearchResponseToJson(cr.Get_DataRecords(), retrieved_columns));
            }
            return cr;
        }

        /**
         * @brief This must be called from the front-page.
         * @param search_textbox The autocompletion textbox.
         * @param search_button The button that starts the search.
         * @param retrieved_columns The columns that were retrieved from the crawler
         * @param autocomplete_column The column of the text that should appear upon in the autocompletion dropdown.
         * @return a String with the client script.
         */
        public string BuildSearchEngine(
            System.Web.UI.WebControls.TextBox search_textbox,
            System.Web.UI.WebControls.Button search_button,
            string[] retrieved_columns,
            string autocomplete_column)
        {
            // Prepare the textboxes
            search_textbox.Attributes.Add("autocomplete", "off");
            // Every key release clears the dropdown and asks the server for fresh suggestions.
            search_textbox.Attributes.Add("onkeyup", "JBAutoComplete(null)");
            // Returning false stops the postback, so the search runs only through the client-side
            // AJAX call.
            search_button.OnClientClick = "JBStartSearchEngine();return false;";

            // Retrieve the template to display records
            System.Collections.Generic.List<string> list_strings = SearchResultsTemplate(retrieved_columns);

            // Series of functions
            return string.Format("function JBEscape(s) {{return String(s).replace(/&/g, \"&amp;\").replace(/</g, \"&lt;\").replace(/>/g, \"&gt;\").replace(/\"/g, \"&quot;\").replace(/'/g, \"&#39;\");}}" +

                "function JBHighlight(d, h) " +
                "{{h = h.split(/[\\s,]+/);" +
                "for (var i = 0; i < h.length; i++) {{h[i] = h[i].replace(/[.*+?^${{}}()|[\\]\\\\]/g, \"\\\\$&\").replace(/(\\s+)/, \"(<[^>]+>)*$1(<[^>]+>)*\");" +
                "var p = new RegExp(\"(\" + h[i] + \")\", \"gi\");d = d.replace(p, \"<em class='JBSearchEmphasize'>$1</em>\");}}return d;}}" +

                "function JBStartSearchEngine(c) {{" + list_strings[0] +
                "$(\"#JBAutoCompleteResults ul li\").remove();$(\"#JBAutoCompleteResults\").hide();" +
                "if(c != null)  " +
                "$(\"#" + search_textbox.ClientID + "\").val(c);" +
                "var v = $(\"#" + search_textbox.ClientID + "\").val();" +
                "if (v.length == 0) return;" +
                "$.ajax({{type: \"POST\"," +
                "url: \"SearchEngine.aspx/ConductSearch\"," +
                "data: JSON.stringify({{value: v}})," +
                "contentType: \"application/json; charset=utf-8\"," +
                "dataType: \"json\"," +
                "success: function (data) {{" +
                "var o = $.parseJSON(data.d);" +
                "for (var i = 0; i < o.length; i++) {{" + list_strings[1] + "}}}}}});}}" +

                "function JBAutoComplete() {{" +
                "$(\"#JBAutoCompleteResults ul li\").remove();$(\"#JBAutoCompleteResults\").hide();" +
                "var v = $(\"#" + search_textbox.ClientID + "\").val();" +
                "if (v.length == 0) return;" +
                "$.ajax({{type: \"POST\"," +
                "url: \"SearchEngine.aspx/AutoCompleteSuggestions\"," +
                "data: JSON.stringify({{value: v}})," +
                "contentType: \"application/json; charset=utf-8\"," +
                "dataType: \"json\"," +
                "success: function (data) {{" +
                "var o = $.parseJSON(data.d);" +
                "if(o.length > 0) $(\"#JBAutoCompleteResults\").show();" +
                "for (var i = 0; i < o.length; i++) {{" +
                "$(\"#JBAutoCompleteResults ul\").append(\"<li onclick='JBStartSearchEngine(this.innerText)'>\" + JBHighlight(JBEscape(o[i]." + autocomplete_column + "), v) + \"</li>\");}}}}}});}}");
        }

        /**
         * @brief Begins a crawler and collects the text of the title, meta tags, body and image alt texts.
         * Useful to know roughly what a web page is about.
         * @param page_url The URL to be crawled.
         * @return a String with the collected text.
         */
        public string BuildSearchCrawler(string page_url)
        {
            HtmlAgilityPack.HtmlWeb hw = new HtmlAgilityPack.HtmlWeb();
            // Load fetches the page over the network, so a failed request throws here before any
            // text is collected.
            HtmlAgilityPack.HtmlDocument doc = hw.Load(page_url);
            string text = "";

            text = SelectSingleNode(doc, text, "title", "text");

            HtmlAgilityPack.HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//meta");
            if (nodes != null)
            {
                foreach (HtmlAgilityPack.HtmlNode node in nodes)
                {
                    // Only meta tags that have both a name and a content attribute add text, so
                    // charset and http-equiv tags are skipped.
                    if (node.Attributes["name"] != null && node.Attributes["content"] != null) text += " " + node.Attributes["content"].Value;
                }
            }

            // The body's HTML is appended to the title and meta text first, and the whole string
            // is then cleaned: tags, &nbsp;, "//", ":" and "," become spaces, so "<p>a,b</p>"
            // turns into " a b ". Image alt texts are added after this step and are left as they
            // are.
            text = System.Text.RegularExpressions.Regex.Replace(SelectMultipleNodes(doc, text, "body", "html"), "<[^>]+>|&nbsp;|//|:|,", " ");
            text = SelectMultipleNodes(doc, text, "img", "text", "alt");
            return text;
        }

        private string ConvertSearchResponseToJson(System.Data.DataTable dt, string[] retrieved_columns)
        {
            string json = "[";
            int num_row = 0;
            foreach(System.Data.DataRow dr in dt.Rows)
            {
                string record = "{";
                for(int j=0;j<retrieved_columns.Length;j++)
                {
                    // Every value is written as a JSON string, whatever its database type. The
                    // keys are the retrieved column names, which the client script reads as
                    // o[i].<column>.
                    record += ((j == 0) ? "" : ",") + "\"" + System.Web.HttpUtility.JavaScriptStringEncode(retrieved_columns[j]) + "\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(dr[retrieved_columns[j]].ToString()) + "\"";
                }
                record += "}";
                json += ((num_row == 0) ? "" : ",") + record;
                
                num_row++;
            }
            // An empty table yields "[]", which the client loops treat as no results.
            json += "]";
            return json;
        }

        private CommandResponse SearchAlgorithm(string value, string table, string[] retrieved_columns, string[] param_columns)
        {
            // A null or empty search value returns null instead of a CommandResponse.
            if (value == null || value.Length <= 0 || value == "") return null;

            string column_string = string.Join(",", retrieved_columns);
            string concat_column = string.Join(",", param_columns);
            string[] terms = value.Split(',',' ');
            value = "";

            for (int i = 0; i < terms.Length; i++)
            {
                // Each comma- or space-separated term becomes a prefix match for boolean mode, so
                // "red shoe" is sent as "red*,shoe*" and also finds "reddish" or "shoes".
                value += ((i == 0) ? "" : ",")  + terms[i] + "*";
            }

            string command = "SELECT " + column_string + " FROM " + table + " WHERE MATCH(" + concat_column + ") AGAINST (@value IN BOOLEAN MODE);";
            string[,] parameters = new string[,] { { "@value", value, "s" } };

            return Master.DataBase.ExecuteCommand(command, parameters, 1, DataBaseManager.TrasactSQLEnum.SELECT);
        }

        private string SelectMultipleNodes(HtmlAgilityPack.HtmlDocument doc, string crawler, string tag, string text_type = "text", string attributes = null)
        {
            HtmlAgilityPack.HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//" + tag);
            if (nodes != null)
            {
                foreach (HtmlAgilityPack.HtmlNode node in nodes)
                {
                    // A text_type of "text" in any case gives InnerText; any other value gives raw
                    // InnerHtml.
                    if (attributes == null) crawler += " " + ((text_type.ToLower() == "text") ? node.InnerText : node.InnerHtml);
                    else
                    {
                        if (node.Attributes[attributes] != null)
                        {
                            crawler += " " + node.Attributes[attributes].Value;
                        }
                    }
                }
            }

            return crawler;
        }

        private string SelectSingleNode(HtmlAgilityPack.HtmlDocument doc, string crawler, string tag, string text_type = "text")
        {
            HtmlAgilityPack.HtmlNode node = doc.DocumentNode.SelectSingleNode("//" + tag);
            // The title is added without a leading space because it is the first text collected.
            if (node != null) crawler += (text_type.ToLower() == "text") ? node.InnerText : node.InnerHtml;

            return crawler;
        }

        private System.Collections.Generic.List<string> SearchResultsTemplate(string[] retrieved_columns, int id = 0)
        {
            System.Collections.Generic.List<string> list_strings = new System.Collections.Generic.List<string>();
            list_strings.Add("$(\"#JBSearchResults ul li\").remove();");
            // The result template needs at least three retrieved columns: the first becomes the
            // link anchor, the second the highlighted title line, the third the highlighted line
            // under it. All three are escaped before highlighting.
            list_strings.Add("$(\"#JBSearchResults ul\").append(\"<li><a href='#\" + JBEscape(o[i]." + retrieved_columns[0] +
                ") + \"'>\" + JBHighlight(JBEscape(o[i]." + retrieved_columns[1] +
                "), v) + \"</a><br />\" + JBHighlight(JBEscape(o[i]." + retrieved_columns[2] + "), v) + \"</li>\");");
            return list_strings;
        }
    }
    public class ShoppingCart
    {
        private int numOfItems;
        private string currency;
        private System.Collections.ArrayList myProduct;
        private System.Collections.ArrayList Qty;
        public int max;

        public enum InputType
        {
            INSERT = 0,
            INCREMENT = 1,
            DECREMENT = 2
        }

        public ShoppingCart()
        {
            Reset();
        }

        private bool SingleProductCheck(System.Collections.ArrayList newProduct, System.Collections.ArrayList oldProduct)
        {
            // Two empty condition lists never count as the same product. Items are compared by
            // their ToString text, position by position.
            if (newProduct.Count == 0 || oldProduct.Count == 0) return false;
            if (newProduct.Count != oldProduct.Count) return false;
            for (int i = 0; i < newProduct.Count; i++)
            {
                string a = newProduct[i].ToString();
                string b = oldProduct[i].ToString();

                if (a != b) return false;
            }
            return true;
        }

        /// <summary>
        /// The result is {"true"|"false", index}. Because the loop does not stop at a match, a
        /// later match overwrites an earlier one, and "-1" means not found.
        /// </summary>
        public string[] CheckCart(Product newProduct)
        {
            string[] toreturn = new string[2];
            toreturn[0] = "false";
            toreturn[1] = "-1";

            if (myProduct.Count == 0) return toreturn;
            for (int i = 0; i < myProduct.Count; i++)
            {
                Product ShoppingCartProduct = (Product)myProduct[i];
                if (SingleProductCheck(newProduct.GetCondition(), ShoppingCartProduct.GetCondition()))
                {
                    toreturn[0] = "true";
                    toreturn[1] = i.ToString();
                }
            }

            return toreturn;
        }

        /*
            * Type -
            * Insert (0),
            * Increment (1)
            * Decrement (2)
            * */
        public bool AddCart(Product newProduct, int numberOfPurchases, int type = (int)InputType.INSERT)
        {
            string[] cc = CheckCart(newProduct);
            // A product not yet in the cart is appended, capped at max, for both insert and
            // increment. A decrement never adds a line, and returns false for one that isn't there.
            if (cc[0] == "false" && type != (int)InputType.DECREMENT)
            {
                numOfItems++;
                if (numberOfPurchases > max) numberOfPurchases = max;
                Qty.Add(numberOfPurchases.ToString());
                myProduct.Add(newProduct);
                return true;
            }
            else if (cc[0] == "true")
            {
                switch (type)
                {
                    case (int)InputType.INSERT:
                        // Insert replaces the stored quantity, while increment adds to it. Both
                        // are capped at max, e.g. 7 + 5 with max 9 gives 9.
                        InsertProduct(cc, numberOfPurchases);
                        return true;
                    case (int)InputType.INCREMENT:
                        IncrementProduct(cc, numberOfPurchases);
                        return true;
                    case (int)InputType.DECREMENT:
                        DecrementProduct(cc, numberOfPurchases, newProduct);
                        return true;
                }
            }
            return false;
        }

        private void InsertProduct(string[] myArray, int numberOfPurchases)
        {
            if (numberOfPurchases > max) numberOfPurchases = max;
            int s = System.Convert.ToInt32(myArray[1]);
            Qty[s] = numberOfPurchases.ToString();
        }

        private void IncrementProduct(string[] myArray, int numberOfPurchases)
        {
            int s = System.Convert.ToInt32(myArray[1]);
            int q = System.Convert.ToInt32(Qty[s].ToString());
            q += numberOfPurchases;
            if (q > max) q = max;
            Qty[s] = q.ToString();
        }

        private void DecrementProduct(string[] myArray, int numberOfPurchases, Product newProduct)
        {
            int s = System.Convert.ToInt32(myArray[1]);
            int q = System.Convert.ToInt32(Qty[s].ToString());

            q -= numberOfPurchases;
            // A quantity that falls to zero or below removes the whole line instead of storing it.
            if (q <= 0) RemoveCart(newProduct);
            else Qty[s] = q.ToString();
        }

        public bool RemoveCart(Product oldProduct)
        {
            string[] cc = CheckCart(oldProduct);
            if (cc[0] == "false") return false;
            int pos = System.Convert.ToInt32(cc[1]);
            // Products and quantities are parallel lists, so both lose the same index to stay
            // aligned.
            myProduct.RemoveAt(pos);
            Qty.RemoveAt(pos);
            // numOfItems counts distinct cart lines, not units.
            numOfItems--;
            return true;
        }

        public void Clear()
        {
            numOfItems = 0;
            currency = null;
            // After Clear the lists are null, so any method that touches them throws until Reset
            // is called.
            Qty = myProduct = null;
        }

        public void Reset()
        {
            // Reset also sets the quantity cap back to 9, overwriting any value a caller put in
            // the public max field.
            max = 9;
            numOfItems = 0;
            Qty = new System.Collections.ArrayList();
            myProduct = new System.Collections.ArrayList();
            currency = "singapore";
        }

        public Product GetSingleProduct(int row)
        {
            return (Product)myProduct[row];
        }

        public int GetSingleQtyProduct(int row)
        {
            return System.Convert.ToInt32(Qty[row].ToString());
        }

        public System.Collections.ArrayList ExportCart()
        {
            // The returned list holds the cart's own product and quantity lists, so changes made
            // through it change the cart.
            return new System.Collections.ArrayList() { myProduct, Qty };
        }

        public int GetNumberOfItems()
        {
            return numOfItems;
        }

        public int GetQty()
        {
            int qty_ = 0;
            // Sums the units across lines, e.g. lines with 3 and 4 give 7 while GetNumberOfItems
            // gives 2.
            for (int i = 0; i < Qty.Count; i++) qty_ += System.Convert.ToInt32(Qty[i].ToString());
            return qty_;
        }

        public double GetPrice(int id)
        {
            double price = 0.0;
            for (int i = 0; i < myProduct.Count; i++)
            {
                Product localProduct = (Product)myProduct[i];
                System.Collections.ArrayList productPrice = localProduct.GetPrice();
                System.Collections.ArrayList productDiscount = localProduct.GetDiscount();
                price += System.Convert.ToDouble(Qty[i].ToString()) * System.Convert.ToDouble(productPrice[id].ToString()) * System.Convert.ToDouble(productDiscount[id].ToString());
            }
            return price;
        }
    }
    public class StartupManager
    {
        private string dbstring;

        public StartupManager()
        {
            // Uses the connection string entry named "dbConnectionString" unless Set_DBString
            // changes it.
            Set_DBString("dbConnectionString");
        }

        public string Configuration(string name)
        {
            // AppSettings returns null for a key that is not configured.
            return System.Configuration.ConfigurationManager.AppSettings[name];
        }

        public string ConnectionString(bool ProviderName = false)
        {
            // If the named entry is missing from connectionStrings the indexer returns null, and
            // reading either property then throws.
            return ProviderName ? System.Configuration.ConfigurationManager.ConnectionStrings[dbstring].ProviderName : System.Configuration.ConfigurationManager.ConnectionStrings[dbstring].ConnectionString;
        }

        public int ConvertInt(string text)
        {
            // int.Parse throws on null, non-numeric or out-of-range text.
            return int.Parse(text);
        }

        public bool ConvertBool(string text)
        {
            // Only "true" or "false", in any case and with surrounding spaces, are accepted.
            // Anything else throws.
            return bool.Parse(text);
        }

        public void Set_DBString(string text)
        {
            dbstring = text;
        }

        public string Get_DBString()
        {
            return dbstring;
        }
    }
}
