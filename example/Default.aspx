<%@ Page Language="C#" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajax" %>
<script runat="server">
    // The largest upload, from the same FileuploadSize setting that FormBuild's script checks.
    // The formats and folder that the server check, the client check and both uploads share.
    const string Formats = ".pdf|.jpg|.png";
    const string UploadDir = "uploads/";
    int FileLimit = TORVIRIA.Master.StartUp.ConvertInt(TORVIRIA.Master.StartUp.Configuration("FileuploadSize")) / 1024;

    protected void Page_Load(object sender, EventArgs e)
    {
        TORVIRIA.Master.Form.TextBoxStartWords(TitleBox, "Title", "black", "gray");
        TORVIRIA.Master.Form.SetTextBoxLengthLimit(TitleBox, 100);
        TORVIRIA.Master.Form.SetTextBoxLengthLimit(DescriptionBox, 1000);
        PreviewScript.Text = TORVIRIA.Master.Form.SetFileUploadPreviewImage(Upload, "PreviewImage");
        FormScript.Text = TORVIRIA.Master.Form.FormBuild();
        ClientScript.RegisterExpandoAttribute(UploadCheck.ClientID, "format", Formats);
        SearchScript.Text = new TORVIRIA.SearchEngine().BuildSearchEngine(SearchBox, SearchButton,
            new string[] { "id", "title", "description" }, "suggestion");
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        TORVIRIA.CommandResponse response = TORVIRIA.Master.Form.FileUploadValidation(Upload, Formats, FileLimit);
        if (response.Get_returnCode() == (int)TORVIRIA.CommandResponse.ReturnCodeEnum.RET_SUCCESS)
        {
            string[,] fields = TORVIRIA.Master.Form.SetFormGrabberDataAccessParameters(
                new TORVIRIA.FormManager.FormElement(TitleBox, "title", "s"),
                new TORVIRIA.FormManager.FormElement(DescriptionBox, "description", "s"),
                new TORVIRIA.FormManager.FormElement(Category, "category", "s"),
                new TORVIRIA.FormManager.FormElement(Subscribed, "subscribed", "s"),
                new TORVIRIA.FormManager.FormElement(Upload, "file", "s", f_uploaddir: UploadDir));
            response = TORVIRIA.Master.DataBase.ExpressCommand(TORVIRIA.DataBaseManager.TrasactSQLEnum.INSERT, "records", fields);
            SavedFile.Text = fields[4, 1];
        }
        Message.Text = response.GenerateMessage();

        HttpPostedFile ajaxFile = Request.Files[AjaxUpload.UniqueID];
        if (ajaxFile != null && ajaxFile.ContentLength > 0)
        {
            AjaxControlToolkit.AjaxFileUploadEventArgs args = new AjaxControlToolkit.AjaxFileUploadEventArgs(Guid.NewGuid().ToString(), ajaxFile.FileName);
            SavedAjaxFile.Text = TORVIRIA.Master.Form.AjaxControlToolKit_FileUpload(AjaxUpload, args, UploadDir).Get_SingleResult();
        }
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <title>TORVIRIA example</title>
    <meta name="description" content="Records with a file, and a search box" />
    <script src="/javascript/jquery/jquery.min.js"></script>
    <asp:Literal ID="PreviewScript" runat="server" />
    <script><asp:Literal ID="FormScript" runat="server" /></script>
    <script><asp:Literal ID="SearchScript" runat="server" /></script>
</head>
<body>
    <form id="MainForm" runat="server">
        <h1>New record</h1>
        <p><asp:TextBox ID="TitleBox" runat="server" /></p>
        <p><asp:TextBox ID="DescriptionBox" runat="server" TextMode="MultiLine" /></p>
        <p><asp:DropDownList ID="Category" runat="server">
            <asp:ListItem Value="book">Book</asp:ListItem>
            <asp:ListItem Value="music">Music</asp:ListItem>
        </asp:DropDownList>
        <asp:CheckBox ID="Subscribed" runat="server" Text="subscribed" /></p>
        <p><asp:FileUpload ID="Upload" runat="server" />
        <asp:CustomValidator ID="UploadCheck" runat="server" ControlToValidate="Upload" ClientValidationFunction="JBFileupload_Custom" /></p>
        <p><img id="PreviewImage" alt="Preview of the chosen image" /></p>
        <p>AJAX upload: <ajax:AjaxFileUpload ID="AjaxUpload" runat="server" /></p>
        <p><asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_Click" /></p>
        <p id="Result"><asp:Label ID="Message" runat="server" /></p>
        <p>Saved file: <asp:Label ID="SavedFile" runat="server" /></p>
        <p>Saved AJAX file: <asp:Label ID="SavedAjaxFile" runat="server" /></p>

        <h1>Search</h1>
        <asp:TextBox ID="SearchBox" runat="server" />
        <asp:Button ID="SearchButton" runat="server" Text="Search" />
        <div id="JBAutoCompleteResults" style="display:none"><ul></ul></div>
        <div id="JBSearchResults"><ul></ul></div>
    </form>
</body>
</html>
