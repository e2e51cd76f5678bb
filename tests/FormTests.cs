/*
 * Exercises the shared FormManager. It checks its text, number and date helpers, the JavaScript it
 * attaches to text boxes and emits from FormBuild, and SetFormGrabberDataAccessParameters. That
 * method turns controls into the name, value and type rows that ExpressCommand takes; the last
 * test inserts and updates a records row through it.
 */
using System.Collections;
using System.Web.UI.WebControls;
using TORVIRIA;
using Xunit;

namespace TORVIRIA.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Master.Form is shared by all these tests, so none of them may leave state on it.
        /// </summary>
        private readonly FormManager form = Master.Form;

        [Fact]
        public void ValueHelpersConvertAndSplit()
        {
            Assert.True(form.Display("2"));
            Assert.False(form.Display("0"));
            Assert.Equal("Yes", form.LiveConvert("1"));
            Assert.Equal("No", form.LiveConvert("0"));
            ArrayList list = new ArrayList();
            // SplitingText appends to the list it is given and keeps the empty piece between two
            // adjacent commas.
            form.SplitingText(list, "a,b,,c");
            Assert.Equal(new object[] { "a", "b", "", "c" }, list.ToArray());
        }

        [Fact]
        public void SplitingMathSplitsNumbersAndSymbols()
        {
            ArrayList equation = new ArrayList();
            form.SplitingMath(equation, "12+3*(4-1) / 2.5");
            // Multi-digit and decimal numbers stay whole, spaces are dropped, and each operator or
            // parenthesis becomes its own token.
            Assert.Equal(new object[] { "12", "+", "3", "*", "(", "4", "-", "1", ")", "/", "2.5" }, equation.ToArray());
        }

        [Fact]
        public void TextConvertEncodesItsSymbolsAndKeepsTheRest()
        {
            // Letters, spaces, commas, periods and hyphens pass through unchanged.
            Assert.Equal("a b, c.-d", form.TextConvert("a b, c.-d"));
            // The symbols it handles become decimal HTML character references, one per character.
            Assert.Equal("&#35;1 &#40;1&#41;", form.TextConvert("#1") + " " + form.TextConvert("(1)"));
            Assert.Equal("a&#60;b&#62;", form.TextConvert("a<b>"));
        }

        [Fact]
        public void DatesAreReadAndWrittenInTheirFormats()
        {
            Assert.Equal(new object[] { "31", "12", "2026" }, form.GetDateFromSQL("31/12/2026 10:00:00").ToArray());
            // Single-digit day and month are padded to two digits, and the first field is read as
            // the day.
            Assert.Equal(new object[] { "01", "02", "2026" }, form.GetDateFromSQL("1/2/2026 10:00:00").ToArray());
            Assert.Equal(new object[] { "date", "month", "year" }, form.ServerDateFormat("31/12/2026 10:00:00").ToArray());
            // ServerDateFormat tells the order apart from values above 12: 31 can only be a date,
            // so "31/12" is date first and "12/31" is month first.
            Assert.Equal(new object[] { "month", "date", "year" }, form.ServerDateFormat("12/31/2026 10:00:00").ToArray());
            Assert.Equal(new object[] { "Feb", "FEB", "February", "FEBRUARY" }, form.GetMonthFormat(2).ToArray());
            // A month outside 1–12 yields four empty strings instead of throwing.
            Assert.Equal(new object[] { "", "", "", "" }, form.GetMonthFormat(13).ToArray());
            // Day-first input "13/12/2026" becomes the year-month-day form "2026-12-13".
            Assert.Equal("2026-12-13", form.ConvertDateToSQL("13/12/2026"));
        }

        [Fact]
        public void TextBoxAttributesCallTheFunctionsThatFormBuildDefines()
        {
            TextBox box = new TextBox();
            form.TextBoxStartWords(box, "Title", "black", "gray");
            form.SetTextBoxLengthLimit(box, 100);
            // The first colour goes to onfocus and the second to onblur; both events call the same
            // script function.
            Assert.Equal("JBTextBox_StartWord(this, event, 'Title', 'gray' )", box.Attributes["onblur"]);
            Assert.Equal("JBTextBox_StartWord(this, event, 'Title', 'black' )", box.Attributes["onfocus"]);
            Assert.Equal("JBTextBox_Limit(this,100)", box.Attributes["onkeyup"]);

            string script = form.FormBuild();
            Assert.Contains("function JBTextBox_StartWord(txt, evt, words, colorType)", script);
            Assert.Contains("function JBTextBox_Limit(field, maxlimit)", script);
            // FormBuild's upload size check uses 102400, the FileuploadSize setting, so that
            // setting reaches the script.
            Assert.Contains("if (size > 102400)", script);
        }

        [Fact]
        public void FormGrabberFeedsExpressCommand()
        {
            string title = DataBaseTests.Unique();
            DropDownList category = new DropDownList();
            category.Items.Add(new ListItem("Book", "book"));
            CheckBox subscribed = new CheckBox { Text = "yes", Checked = true };
            // Each FormElement becomes a row of "@" plus its name, the control's value and its
            // type code.
            string[,] fields = form.SetFormGrabberDataAccessParameters(
                new FormManager.FormElement(new TextBox { Text = title }, "title", "s"),
                new FormManager.FormElement(category, "category", "s", "text"),
                new FormManager.FormElement(subscribed, "subscribed", "s"));
            Assert.Equal(new[] { "@title", title, "s" }, new[] { fields[0, 0], fields[0, 1], fields[0, 2] });
            // With "text", the DropDownList gives the item's text "Book" instead of its value
            // "book". A checked CheckBox gives its Text.
            Assert.Equal(new[] { "Book", "yes" }, new[] { fields[1, 1], fields[2, 1] });
            // These rows go straight into ExpressCommand, so the names must match records columns.
            Assert.Equal(0, Master.DataBase.ExpressCommand(DataBaseManager.TrasactSQLEnum.INSERT, "records", fields).Get_returnCode());

            CheckBoxList tags = new CheckBoxList();
            tags.Items.Add(new ListItem("One", "1") { Selected = true });
            tags.Items.Add(new ListItem("Two", "2"));
            tags.Items.Add(new ListItem("Three", "3") { Selected = true });
            RadioButtonList kind = new RadioButtonList();
            kind.Items.Add(new ListItem("Music", "music") { Selected = true });
            fields = form.SetFormGrabberDataAccessParameters(
                new FormManager.FormElement(tags, "description", "s"),
                new FormManager.FormElement(kind, "category", "s"),
                new FormManager.FormElement(new RadioButton { Text = "on", Checked = false }, "subscribed", "s"),
                new FormManager.FormElement(new RadioButtonList(), "file", "s"));
            // A CheckBoxList joins the values of its selected items with ", ". A RadioButtonList
            // gives the selected value. An unchecked RadioButton and a list with nothing selected
            // both give "".
            Assert.Equal(new[] { "1, 3", "music", "", "" }, new[] { fields[0, 1], fields[1, 1], fields[2, 1], fields[3, 1] });

            // The key row is passed separately from the SET fields, so "@key" can appear in the
            // WHERE clause.
            CommandResponse update = Master.DataBase.ExpressCommand(DataBaseManager.TrasactSQLEnum.UPDATE, "records", fields,
                "WHERE title=@key", new string[,] { { "@key", title, "s" } });
            Assert.Equal(1, update.Get_DataRows());
            CommandResponse select = Master.DataBase.ExecuteCommand("SELECT description, category FROM records WHERE title=@key",
                new string[,] { { "@key", title, "s" } }, 1);
            Assert.Equal("1, 3", select.Get_DataRecords().Rows[0]["description"]);
            Assert.Equal("music", select.Get_DataRecords().Rows[0]["category"]);
        }
    }
}
