/*
 * Collects form-handling helpers for ASP.NET Web Forms pages: string splitting and date reshaping,
 * HTML escaping, client-side script hooks, and saving uploaded files with validation.
 * SetFormGrabberDataAccessParameters passes each FormElement to ExecuteFormGrabberConditions and
 * builds rows of parameter name, value and column type. A FileUpload element is saved to disk on
 * the way through FileUpload. Upload checks run in a fixed chain (file present, size, extension)
 * that stops at the first failing CommandResponse. Several methods point control attributes at
 * JavaScript functions whose source FormBuild returns, so that script must be on the page for
 * those attributes to work.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;


namespace TORVIRIA
{
    /// <summary>
    /// Keeps no state of its own: each method works on its arguments, apart from reading
    /// HttpContext.Current, the configuration and the shared Master.Utility logger.
    /// </summary>
    public class FormManager
    {
        /// <summary>
        /// Describes one form control to read: the control, the column it feeds and that column's
        /// type. DataGrabType chooses whether list controls yield the item's Value ("value") or,
        /// for any other string, its Text. FileUploadDir is the directory a FileUpload is saved
        /// under.
        /// </summary>
        public struct FormElement {
            public Control WebControl;
            public string DataGrabType;
            public string DataColumm;
            public string DataColumnType;
            public string FileUploadDir;
            /// <summary>
            /// DataGrabType defaults to "value". FileUploadDir defaults to empty and is only read
            /// for FileUpload controls.
            /// </summary>
            public FormElement(Control f_control, string f_dataColumn, string f_dataColumnType, string f_grabType = "value", string f_uploaddir = ""){
                WebControl = f_control;
                DataColumm = f_dataColumn;
                DataGrabType = f_grabType;
                DataColumnType = f_dataColumnType;
                FileUploadDir = f_uploaddir;
            }
        }

        public FormManager() { 
        
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException for non-numeric text. A null string converts to 0
        /// and so yields false, while any positive number such as "3" yields true.
        /// </summary>
        public bool Display(string text) {
            return Convert.ToInt32(text) > 0 ? true : false;
        }

        /// <summary>
        /// Only the exact string "1" maps to "Yes"; "0", "01", "true" or null all give "No".
        /// </summary>
        public string LiveConvert(string text) {
            if("1" == text )
                return "Yes";
            else
                return "No";
        }

        /// <summary>
        /// Declare variable for convert data style 
        /// and additional variable for store text that already combine.
        /// Check if there is still any character exist in list.
        /// Add into list the last combine text.
        /// </summary>
        public void SplitingText(ArrayList list, string data, string breaker = ","){
            // Appends to the caller's list instead of returning a new one. Each character is
            // compared on its own, so only a one-character breaker can ever match. Consecutive
            // breakers add empty entries: "a,,b" gives "a", "", "b".
            string str = "";
            for (int i = 0; i < data.Length; i++){
                if (data[i].ToString() != breaker)
                    str += data[i].ToString();
                else{
                    list.Add(str);
                    str = "";
                }
            }
            // Flushes the last segment, which has no breaker after it; without this, "a,b" would
            // lose "b". A trailing breaker leaves an empty segment here, and it is skipped.
            if (str != "")
                list.Add(str);
        }

        /// <summary>
        /// Tokenises an arithmetic string into the caller's list. Runs of digits and dots become
        /// one number token, every other non-space character becomes its own token, and spaces only
        /// end a number. For example, "12.5 + 3*(4)" gives "12.5", "+", "3", "*", "(", "4", ")",
        /// and "-3" gives "-", "3".
        /// </summary>
        public void SplitingMath(ArrayList equation, string data) {
            int i = 0;
            string str = "";
            while (i < data.Length) { 
                if (char.IsDigit(data[i]) || data[i] == '.')
                    str += data[i].ToString();
                else{
                    if (str != "")
                        equation.Add(str);
                    str = "";
                    if (data[i] != ' ')
                        equation.Add(data[i].ToString());
                }
                i++;
            }
            // Emits a number that runs to the end of the string, such as the "4" in "3*4".
            if (str != "")
                equation.Add(str);
        }

        /// <summary>
        /// Infers the day/month order from a sample date by checking whether its first segment is
        /// "31", which no month number reaches. "31/12/2014 00:00:00" gives date, month, year, and
        /// any other first segment gives month, date, year. The sample needs at least one
        /// separator, or arr[0] throws.
        /// </summary>
        public ArrayList ServerDateFormat(string date) {
            ArrayList format = new ArrayList();
            ArrayList arr = GetDateFromSQL(date);

            if (arr[0].ToString() == "31")
            {
                format.Add("date");
                format.Add("month");
            }
            else {
                format.Add("month");
                format.Add("date");
            }
            format.Add("year");

            return format;
        }
        
        /// <summary>
        /// Splits on '/' and ' ' and left-pads one-character segments with "0". A segment is only
        /// added when a separator follows it, so the last one is dropped: "5/31/2014 10:00:00"
        /// yields "05", "31", "2014" and loses the time.
        /// </summary>
        public ArrayList GetDateFromSQL(string date) {
            ArrayList val = new ArrayList();
            string str = "";
            for (int i = 0; i < date.Length; i++) {
                if ((date[i] != '/') && ( date[i] != ' '))
                    str += date[i].ToString();

                if ((date[i] == '/') || (date[i] == ' '))
                {
                    if (str.Length == 1)
                        str = "0" + str;
                    val.Add(str);
                    str = "";
                }
            }
            return val;
        }

        /// <summary>
        /// Index[0] = Jan ,Index[1] = JAN, Index[2] =January, Index[3] = JANUARY
        /// </summary>
        public ArrayList GetMonthFormat(int month) {
            // Out-of-range months get four empty strings, so indexes 0 to 3 are always present.
            // May repeats its short forms because the full name is also three letters.
            ArrayList reVal = new ArrayList();
            switch (month) { 
                case 1:
                    reVal.Add("Jan");
                    reVal.Add("JAN");
                    reVal.Add("January");
                    reVal.Add("JANUARY");
                    break;
                case 2:
                    reVal.Add("Feb");
                    reVal.Add("FEB");
                    reVal.Add("February");
                    reVal.Add("FEBRUARY");
                    break;
                case 3:
                    reVal.Add("Mar");
                    reVal.Add("MAR");
                    reVal.Add("March");
                    reVal.Add("MARCH");
                    break;
                case 4:
                    reVal.Add("Apr");
                    reVal.Add("APR");
                    reVal.Add("April");
                    reVal.Add("APRIL");
                    break;
                case 5:
                    reVal.Add("May");
                    reVal.Add("MAY");
                    reVal.Add("May");
                    reVal.Add("MAY");
                    break;
                case 6:
                    reVal.Add("Jun");
                    reVal.Add("JUN");
                    reVal.Add("June");
                    reVal.Add("JUNE");
                    break;
                case 7:
                    reVal.Add("Jul");
                    reVal.Add("JUL");
                    reVal.Add("July");
                    reVal.Add("JULY");
                    break;
                case 8:
                    reVal.Add("Aug");
                    reVal.Add("AUG");
                    reVal.Add("August");
                    reVal.Add("AUGUST");
                    break;
                case 9:
                    reVal.Add("Sep");
                    reVal.Add("SEP");
                    reVal.Add("September");
                    reVal.Add("SEPTEMBER");
                    break;
                case 10:
                    reVal.Add("Oct");
                    reVal.Add("OCT");
                    reVal.Add("October");
                    reVal.Add("OCTOBER");
                    break;
                case 11:
                    reVal.Add("Nov");
                    reVal.Add("NOV");
                    reVal.Add("November");
                    reVal.Add("NOVEMBER");
                    break;
                case 12:
                    reVal.Add("Dec");
                    reVal.Add("DEC");
                    reVal.Add("December");
                    reVal.Add("DECEMBER");
                    break;
                default:
                    reVal.Add("");
                    reVal.Add("");
                    reVal.Add("");
                    reVal.Add("");
                    break;
            }
            return reVal;
        }

        /// <summary>
        /// Only work with dd//mm/yyyy(".. .. ..").
        /// </summary>
        /// <returns>yyyy-mm-dd</returns>
        public string ConvertDateToSQL(string date) {
            // Reads fixed positions, so the input needs a two-digit day and month and at least ten
            // characters. The characters at positions 2 and 5 are skipped whatever they are.
            // "25/12/2014" gives "2014-12-25", and shorter input throws
            // ArgumentOutOfRangeException.
            string day = date.Substring(0, 2);
            string month = date.Substring(3, 2);
            string year = date.Substring(6, 4);
            return year + "-" + month + "-" + day;
        }

        #region "Textbox Attribute"
        /// <summary>
        /// Wires up the placeholder behaviour of JBTextBox_StartWord from FormBuild's script. On
        /// blur, an empty box gets words in colorOut. On focus, a box still holding exactly words
        /// is cleared and set to colorIn.
        /// </summary>
        public void TextBoxStartWords(TextBox textbox, string words, string colorIn, string colorOut) {
            textbox.Attributes.Add("onblur", @"JBTextBox_StartWord(this, event, '" + words + @"', '" + colorOut + @"' )");
            textbox.Attributes.Add("onfocus", @"JBTextBox_StartWord(this, event, '" + words + @"', '" + colorIn + @"' )");
        }

        /// <summary>
        /// Both key events call JBTextBox_Limit, which cuts the box's value to limit characters, so
        /// typed or held keys are trimmed as soon as the text goes past the limit.
        /// </summary>
        public void SetTextBoxLengthLimit(TextBox textbox, int limit) {
            textbox.Attributes.Add("onkeydown", "JBTextBox_Limit(this," + limit + ")");
            textbox.Attributes.Add("onkeyup", "JBTextBox_Limit(this," + limit + ")");
        }
        #endregion

        #region boundext-manager
        /// <summary>
        /// Saves a posted file under the mapped url and returns a CommandResponse whose single
        /// result is the stored file name. FileLimit is in kilobytes: 4096 becomes 4,194,304 bytes
        /// once FileUploadValidation multiplies by 1024. FileAllowFormat is a '|' list of lowercase
        /// dotted extensions. With validate false, no presence, size or format check runs before
        /// saving.
        /// </summary>
        public CommandResponse FileUpload(FileUpload fileupload, string url, string FileAllowFormat = ".pdf|.jpg|.png", int id = 0, int FileLimit = 4096, bool validate = true) {
            CommandResponse reVal = null;
            if (validate){
                reVal = FileUploadValidation(fileupload, FileAllowFormat, FileLimit);
                // Returns the first failing validation response unchanged, so the caller can read
                // FORM_NOFILE, FORM_LIMIT or FORM_FORMAT from it.
                if (reVal.Get_returnCode() != (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)  
                    return reVal;
            }

            // savedName is concatenated onto this path with no separator added, so the mapped path
            // must already end in one for the file to go inside the directory.
            string path = HttpContext.Current.Server.MapPath(url);
            if (!System.IO.Directory.Exists(path)) {
                System.IO.Directory.CreateDirectory(path);
            }

            string savedName;

            // Prefixes a second-resolution timestamp and the id, so id 7 and "cv.pdf" give a name
            // shaped like yyyyMMdd_HHmmss_7_cv.pdf.
            savedName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + id.ToString() + "_" + fileupload.FileName;
            path = path + savedName;
            try
            {
                fileupload.PostedFile.SaveAs(path);
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);
                // Only the generated name, not the full disk path, is returned as the single
                // result.
                reVal.Set_singleResult(savedName);
            }
            catch (Exception e)
            {
                // The exception is logged through Master.Utility and then rethrown to the caller.
                Master.Utility.LogException(e, "Error Uploading.");
                CommandError error = new CommandError(CommandResponse.ReturnCodeEnum.UPLOAD_FAIL, "Error in FormManager, Uploading to directory: " + path);
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.UPLOAD_FAIL,
                                                        CommandResponse.StatusCodeEnum.STAT_FAIL,
                                                        null);
                throw;
            }
            return reVal;
        }

        /// <summary>
        /// Runs three checks in order and returns the first failure: no file (FORM_NOFILE), size
        /// outside 1 byte to FileLimit KB (FORM_LIMIT), then an extension not in the list
        /// (FORM_FORMAT). The presence check comes first, so the size and format checks only look
        /// at PostedFile once a file was posted.
        /// </summary>
        public CommandResponse FileUploadValidation(FileUpload fileupload, string FileAllowFormat = ".pdf|.jpg|.png", int FileLimit = 4096)
        {
            CommandResponse reVal = UploadHasFile(fileupload);
            if (reVal.Get_returnCode() != (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)
                return reVal;

            // Converts kilobytes to bytes, so 4096 becomes 4,194,304, which matches FormBuild's
            // client-side default.
            reVal = UploadFileLimit(fileupload, FileLimit * 1024);
            if (reVal.Get_returnCode() != (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)
                return reVal;

            reVal = UploadFileFormat(fileupload, FileAllowFormat);
            if (reVal.Get_returnCode() != (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS)
                return reVal;

            reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);
            return reVal;
        }

        /// <summary>
        /// Hooks JBImagePreview to the control's change event and returns a script tag whose src is
        /// directory as given. The caller has to render that tag on the page, because this method
        /// only sets the attribute.
        /// </summary>
        public string SetFileUploadPreviewImage(FileUpload fileupload, string imageId, string directory = "Sites/Scripts/JBFileUpload.PreviewImage.js"){
            fileupload.Attributes.Add("onchange","JBImagePreview(this,'"+imageId+"')");
            return "<script src=\"" + directory +"\"></script>";
        }


        /// <summary>
        /// Saves one file from an AjaxFileUpload upload event under the mapped url, with no
        /// presence, size or extension check. The name uses the last four characters of the event's
        /// FileId, so a FileId shorter than four characters throws. Path.GetFileName strips any
        /// folder part sent with the name. As in FileUpload, the stored name is the single result,
        /// and a failed save is logged and rethrown.
        /// </summary>
        public CommandResponse AjaxControlToolKit_FileUpload(AjaxFileUpload fileupload, AjaxFileUploadEventArgs e, string url)
        {
            CommandResponse reVal = null;
            string path = HttpContext.Current.Server.MapPath(url);

            string savedName = DateTime.Now.ToString("yyyyMMdd_HHmmss")+ "_" + e.FileId.ToString().Substring(e.FileId.ToString().Length - 4) + "_" + System.IO.Path.GetFileName(e.FileName);

            if (!System.IO.Directory.Exists(path)){
                System.IO.Directory.CreateDirectory(path);
            }
            // As in FileUpload, no separator is inserted between the mapped directory and the
            // name.
            path = path + savedName;

            try
            {
                fileupload.SaveAs(path);
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);
                reVal.Set_singleResult(savedName);
            }
            catch (Exception ex)
            {
                Master.Utility.LogException(ex, "Error Uploading.");
                CommandError error = new CommandError(CommandResponse.ReturnCodeEnum.UPLOAD_FAIL, "Error in FormManager, Uploading to directory: " + path);
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.UPLOAD_FAIL,
                                                        CommandResponse.StatusCodeEnum.STAT_FAIL,
                                                        null);
                throw;
            }
            return reVal;
        }


        /// <summary>
        /// This functions determine the Upload Validator, Ajax-Fileupload, etc...
        /// </summary>
        /// <returns></returns>
        public string FormBuild()
        {
            // Reads FileuploadSize in bytes from configuration and falls back to 4194304 (4096 KB)
            // when it is missing or empty. The value is pasted into the script as a number, so it
            // must be numeric text.
            StartupManager startUp = new StartupManager();
            string fileUploadSize = startUp.Configuration("FileuploadSize");
            if (fileUploadSize == null || fileUploadSize == "")
                fileUploadSize = "4194304";

            // Returns bare JavaScript, without script tags, that defines JBTextBox_Limit, JBAjax,
            // JBTextBox_StartWord and JBFileupload_Custom. JBFileupload_Custom is a
            // custom-validator function: it reads the validator's controltovalidate and format
            // properties and rejects a first selected file over the size. It then compares the
            // lowercased extension with each '|'-separated entry, the same way UploadFileFormat
            // does on the server.
            return @"function JBTextBox_Limit(field, maxlimit) { if(field.value.length > maxlimit)field.value = field.value.substring(0, maxlimit);}function JBAjax() { xmlHttp = null; if(window.XMLHttpRequest) xmlHttp = new XMLHttpRequest(); else if(window.ActiveXObject) xmlHttp = new ActiveXObject(""Microsoft.XMLHTTP"");return xmlHttp;}function JBTextBox_StartWord(txt, evt, words, colorType) { if(txt.value == '' && evt.type == 'blur') {txt.style.color = colorType;document.getElementById(txt.id).value = words;}if(txt.value == words && evt.type == 'focus') {txt.style.color = colorType;document.getElementById(txt.id).value = '';}}function JBFileupload_Custom(source, arguments) { arguments.IsValid = false;var v = document.getElementById(source.controltovalidate);var size = v.files[0].size;if (size > " + fileUploadSize + @") { arguments.IsValid = false; source.textContent = '* File Size should less than " + fileUploadSize + @"bytes';return false;}var fileAllowFormat = source.format;var FileUploadPath = v.value;var Extension = FileUploadPath.substring(FileUploadPath.lastIndexOf('.')).toLowerCase();var text = '';for (var i = 0; i < fileAllowFormat.length; ++i) {if ('|' != fileAllowFormat[i]) {  text += fileAllowFormat[i]; continue; }if (text == Extension) { arguments.IsValid = true; return true; }text = '';}if (text == Extension) { arguments.IsValid = true;  return true; } arguments.IsValid = false; source.textContent = '* Only the following file format is allow ' + fileAllowFormat;return false;}";
        }

        #endregion



        /// <summary>
        /// Builds one row per element, in input order. Column 0 is "@" plus the column name, column
        /// 1 the value read from the control, and column 2 the column type. An empty call returns a
        /// 0-by-3 array. Each call saves a FileUpload element's file again.
        /// </summary>
        public string[,] SetFormGrabberDataAccessParameters(params FormElement[] f)
        {
            string[, ] reVal = new string[f.Length, 3];
            for (int i = 0; i < f.Length; i++){
                string[] tempReVal = ExecuteFormGrabberConditions(f[i]);
                reVal[i, 0] = tempReVal[0];
                reVal[i, 1] = tempReVal[1];
                reVal[i, 2] = tempReVal[2];
            }
            return reVal;
        }

        /// <summary>
        /// Chooses the value by control type. A control type not tested here leaves column 1 null,
        /// while the tested types give an empty string when nothing is entered, checked, selected
        /// or uploaded.
        /// </summary>
        private string[] ExecuteFormGrabberConditions(FormElement f)
        {
            string[] reVal = new string[3];
            reVal[0] = "@" + f.DataColumm;
            reVal[2] = f.DataColumnType;

            if (f.WebControl is TextBox){
                TextBox temp = (TextBox)f.WebControl;
                reVal[1] = temp.Text;
            }
            else if (f.WebControl is DropDownList){
                DropDownList temp = (DropDownList)f.WebControl;
                // DataGrabType "value" picks the item's Value, and any other string picks its
                // Text.
                reVal[1] = temp.SelectedItem == null ? "" : f.DataGrabType == "value" ? temp.SelectedItem.Value : temp.SelectedItem.Text;
            }
            else if (f.WebControl is CheckBox){
                CheckBox temp = (CheckBox)f.WebControl;
                // A checked box contributes its caption Text, not true or false; an unchecked box
                // gives an empty string.
                if(temp.Checked){
                    reVal[1] = temp.Text;
                }else{
                    reVal[1] = "";
                }
            }
            else if (f.WebControl is CheckBoxList){
                    CheckBoxList temp = (CheckBoxList)f.WebControl;
                // counter only suppresses the separator before the first selected item, so
                // selecting A and C gives "A, C".
                int counter = 1;
                foreach (ListItem t in temp.Items)
                {
                    if (!t.Selected) continue;
                    string separator = ", ";
                    if (counter == 1)
                        separator = "";
                    reVal[1] += separator + (f.DataGrabType == "value" ? t.Value : t.Text);
                    counter++;
                }
                // With nothing selected, += never ran and the value is still null, so it is set to
                // empty.
                if(reVal[1] == null)
                    reVal[1] = "";
            }
            else if (f.WebControl is RadioButton)
            {
                RadioButton temp = (RadioButton)f.WebControl;
                if (temp.Checked){
                    reVal[1] = temp.Text;
                }
                else{
                    reVal[1] = "";
                }
            }
            else if (f.WebControl is RadioButtonList)
            {
                RadioButtonList temp = (RadioButtonList)f.WebControl;
                // Uses the same Value/Text choice as the drop-down list, and no selection gives
                // empty text.
                if (temp.SelectedItem != null)
                {
                    reVal[1] = temp.SelectedItem != null ? f.DataGrabType == "value" ? temp.SelectedItem.Value : temp.SelectedItem.Text : "";
                }
                else
                {
                    reVal[1] = "";
                }
            } 
            else if (f.WebControl is FileUpload)
            {
                FileUpload temp = (FileUpload)f.WebControl;
                // Saves with FileUpload's defaults: .pdf, .jpg or .png up to 4096 KB, with id 0. A
                // validation failure stores empty text, while an exception from the save itself
                // propagates out of the grabber.
                CommandResponse fileUploadRespond = FileUpload(temp, f.FileUploadDir);
                reVal[1] = fileUploadRespond.Get_returnCode() == (int)CommandResponse.ReturnCodeEnum.RET_SUCCESS ? fileUploadRespond.Get_SingleResult() : "";
            }
            return reVal;
        }

        #region "Upload Manager"
        private CommandResponse UploadHasFile(FileUpload fileupload)
        {
            CommandResponse reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);

            if (fileupload.HasFile == false)
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.FORM_NOFILE,
                                                        CommandResponse.StatusCodeEnum.STAT_FAIL,
                                                        null);
            return reVal;
        }

        private CommandResponse UploadFileLimit(FileUpload fileupload, int limit)
        {
            CommandResponse reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);

            // limit is in bytes here. A zero-length file also fails, so the accepted size range is
            // 1 to limit inclusive.
            if (fileupload.PostedFile.ContentLength <= 0 || fileupload.PostedFile.ContentLength > limit)
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.FORM_LIMIT,
                                                        CommandResponse.StatusCodeEnum.STAT_FAIL,
                                                        null); 
            return reVal;
        }

        /// <summary>
        /// Splits the allowed list on '|' and accepts on the first entry exactly equal to the
        /// lowercased extension, dot included. ".pdf|.jpg|.png" accepts "Scan.JPG" on its second
        /// entry, but an entry written as "jpg" or ".JPG" never matches.
        /// </summary>
        private CommandResponse UploadFileFormat(FileUpload fileupload, string fileAllowFormat)
        {
            string text = "";
            CommandResponse reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                        CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                        null);

            for (int i = 0; i < fileAllowFormat.Length; i++) {
                if ('|' != fileAllowFormat[i]){
                    text += fileAllowFormat[i];
                }
                else{
                    if (UploadFormatContain(text, System.IO.Path.GetExtension(fileupload.PostedFile.FileName).ToLower()))
                    {
                        reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                            CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                            null);
                        return reVal;
                    }
                    text = "";
                }
            }
            // Checks the last entry, which has no '|' after it. With an empty list, the single
            // empty entry matches only a file with no extension, because GetExtension then returns
            // an empty string.
            if (UploadFormatContain(text, System.IO.Path.GetExtension(fileupload.PostedFile.FileName).ToLower()))
            {
                reVal = new CommandResponse(CommandResponse.ReturnCodeEnum.RET_SUCCESS,
                                                    CommandResponse.StatusCodeEnum.STAT_COMPLETED,
                                                    null);
                return reVal;
            }
            return new CommandResponse(CommandResponse.ReturnCodeEnum.FORM_FORMAT,
                                                    CommandResponse.StatusCodeEnum.STAT_FAIL,
                                                    null);
        }

        /// <summary>
        /// Plain ordinal, case-sensitive string equality.
        /// </summary>
        private bool UploadFormatContain(string text, string format) {
            if (text == format)
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Escapes text one character at a time. Letters and digits, including non-Latin ones, pass
        /// through, and every other character goes to FindSymbol. Only the ten characters
        /// FindSymbol lists become numeric entities, so spaces and other punctuation stay as they
        /// are: "a&lt;b c" becomes "a&amp;#60;b c".
        /// </summary>
        public string TextConvert(string text) {
            string val = "";
            int length = text.Length;
            int i = 0;



            while(i < length){
                if (!filter( text[i]))
                {
                    val += text[i];
                }
                else
                    val += FindSymbol(text[i]);
                i++;
            }
            return val;
        }

        /// <summary>
        /// Returns decimal HTML character references whose numbers are the characters' ASCII codes;
        /// any other character comes back unchanged.
        /// </summary>
        private string FindSymbol(char p){
            if(p == '\"')return "&#34;";
            else if(p == '#')return "&#35;";
            else if(p == '&')return "&#38;";
            else if(p == '\'')return "&#39;";
            else if(p == '(')return "&#40;";
            else if(p == ')')return "&#41;";
            else if(p == '/')return "&#47;";
            else if(p == ';')return "&#59;";
            else if(p == '<')return "&#60;";
            else if(p == '>')return "&#62;";
            else return p.ToString();
        }





        /// <summary>
        /// True means the character is not a letter or digit and is sent to FindSymbol.
        /// </summary>
        private bool filter(char letter) {
            return !char.IsLetterOrDigit(letter);
        }

    }
}
