<%@ WebHandler Language="C#" Class="UploadReceiver" %>
// Stand-in for the receiving system that the CCSR web method posts its XML document to (through
// FormUpload.MultipartFormDataPost). It reads the file part of the posted multipart/form-data form
// and answers a receipt computed from it: the document's root element and its length in bytes.
using System.Web;
using System.Xml;

public class UploadReceiver : IHttpHandler
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        HttpPostedFile file = context.Request.Files["file"];
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(file.InputStream);
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.Write("Primljeno: " + document.DocumentElement.Name + ", " + file.ContentLength + " bajtova");
    }
}
