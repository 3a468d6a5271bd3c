/*
 * Builds a multipart/form-data body in memory and posts it with a client certificate and network
 * credentials. MultipartFormDataPost makes a new boundary, and GetMultipartFormData writes one
 * part per dictionary entry: FileParameter values become file parts and anything else becomes a
 * text field. PostForm then sends the bytes and returns the response unread, and the caller must
 * read and close it. The user and password for the upload come from the UploadUser and
 * UploadPassword app settings.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Configuration;

namespace Alnenor.MIVORIA.DBService
{
    public static class FormUpload
    {
        // Needed to upload files to the server
        static string BASE_URL;
        static string AUTHCOOKIE_NAME;
        /// <summary>
        /// The same UTF-8 encoding serves both GetBytes and GetByteCount, so the length of each
        /// write matches its bytes.
        /// </summary>
        static readonly Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// When FileName or ContentType is omitted it stays null, and the body builder then falls
        /// back to the dictionary key and to application/octet-stream.
        /// </summary>
        public struct FileParameter { public byte[] File; public string FileName; public string ContentType; public FileParameter(byte[] file) : this(file, null) { } public FileParameter(byte[] file, string filename) : this(file, filename, null) { } public FileParameter(byte[] file, string filename, string contenttype) { File = file; FileName = filename; ContentType = contenttype; } }

        public static HttpWebResponse MultipartFormDataPost(string postUrl, string userAgent, Dictionary<string, object> postParameters, string putanja)
        {
            // Format N gives 32 hex digits without dashes, so the boundary is ten dashes plus
            // those digits and is different on every call.
            string formDataBoundary = String.Format("----------{0:N}", Guid.NewGuid());
            string contentType = "multipart/form-data; boundary=" + formDataBoundary;

            byte[] formData = GetMultipartFormData(postParameters, formDataBoundary);

            return PostForm(postUrl, userAgent, contentType, formData, putanja);
        }

        ///Post a form with parameters and files
        private static HttpWebResponse PostForm(string postUrl, string userAgent, string contentType, byte[] formData, string putanja)
        {
            // The as-cast yields null for non-HTTP requests, such as those for ftp or file URIs,
            // and the check below turns that into an exception.
            HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;

            if (request == null)
            {
                throw new NullReferenceException("Nespravan protokol tipa. Mora biti http:// ili https://.");
            }
            string userCertPath = putanja;
            // The certificate is read from the file at putanja on every call and attached to the
            // request as a client certificate.
            System.Security.Cryptography.X509Certificates.X509Certificate userCert = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromCertFile(userCertPath);
            request.ClientCertificates.Add(userCert);
            request.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["UploadUser"], ConfigurationManager.AppSettings["UploadPassword"]);
            request.Method = "POST";
            request.ContentType = contentType;

            // ContentLength has to equal the bytes written below. The whole body is already in
            // memory, so its length is known up front.
            request.ContentLength = formData.Length;

            // Send the form data to the request.
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(formData, 0, formData.Length);
                requestStream.Close();
            }
            // GetResponse throws WebException for error status codes, so a response that is
            // returned carries a success status.
            return request.GetResponse() as HttpWebResponse;
        }


        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            Stream formDataStream = new System.IO.MemoryStream();
            // Every part except the first is preceded by CRLF. With fields a and b the body reads:
            // boundary, a's headers and value, CRLF, boundary, b's headers and value, and then the
            // closing boundary.
            bool needsCLRF = false;

            foreach (var param in postParameters)
            {
                if (needsCLRF)
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                needsCLRF = true;

                if (param.Value is FileParameter)
                {
                    // Dodaj XML u HTTP Request
                    FileParameter fileToUpload = (FileParameter)param.Value;
                    // For key file with a null FileName and a null ContentType, the header reads
                    // name="file"; filename="file" with Content-Type: application/octet-stream.
                    string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        boundary, param.Key, fileToUpload.FileName ?? param.Key, fileToUpload.ContentType ?? "application/octet-stream");
                    formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                    // A null File still writes the part headers, which gives an empty file part.
                    if (fileToUpload.File != null)
                    {
                        formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                    }
                }
                else
                {
                    // string.Format calls ToString on the value, and a null value becomes an empty
                    // field.
                    string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}", boundary, param.Key, param.Value);
                    formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                }
            }

            // Zavrsni boundary
            string footer = "\r\n--" + boundary + "--\r\n";
            // An empty dictionary produces a body that holds only this closing boundary.
            formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

            // The cast holds because the stream was created as a MemoryStream, and ToArray copies
            // exactly the bytes written.
            return ((MemoryStream)formDataStream).ToArray();
        }
    }

}
