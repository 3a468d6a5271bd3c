<%@ WebHandler Language="C#" Class="UploadReceiver" %>
// Stand-in for the receiving system that the CCSR web method posts its XML document to (through
// FormUpload.MultipartFormDataPost). It reads what was posted and answers a receipt computed from
// it: the document's root element and its length in bytes.
using System.IO;
using System.Web;
using System.Xml;

public class UploadReceiver : IHttpHandler
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        MemoryStream body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);
        body.Position = 0;
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(body);
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.Write("Primljeno: " + document.DocumentElement.Name + ", " + body.Length + " bajtova");
    }
}
