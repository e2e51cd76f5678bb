// Stand-in for AjaxControlToolkit's AjaxFileUpload, which NuGet does not serve here.
// It holds only the members that TORVIRIA.FormManager calls: a control that renders a plain
// file input, so a page can post one file for it, and SaveAs, which writes that posted file.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class AjaxFileUpload : WebControl
    {
        //Renders a file input named after the control, so the posted file can be found by it.
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        //Writes the file that the current request posted for this control.
        public void SaveAs(string path)
        {
            HttpContext.Current.Request.Files[UniqueID].SaveAs(path);
        }
    }

    public class AjaxFileUploadEventArgs
    {
        public AjaxFileUploadEventArgs(string fileId, string fileName)
        {
            FileId = fileId;
            FileName = fileName;
        }

        public string FileId { get; private set; }

        public string FileName { get; private set; }
    }
}
