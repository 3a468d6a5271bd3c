/*
 * Guards ASMX web service requests with HTTP Basic authentication once the ASP.NET pipeline calls
 * Init and the module subscribes to AuthenticateRequest. When the RequireAuthentication app
 * setting is true, a matching request must come over HTTPS or from the local machine. Its Basic
 * header is decoded and the credentials are checked by opening an ODBC login against the DSN named
 * in ParametriServisa.xml. Accepted credentials are stored in the request's Items, and UzmiPrijavu
 * later reads them back within the same request to override a caller's database login.
 */
using System;
using System.Configuration;
using System.Data.Odbc;
using System.Text;
using System.Web;

namespace AlnenorWebService
{
    public sealed class WSBasicAuthentication : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += OnAuthenticateRequest;
        }

        public void Dispose()
        {
        }

        private static bool IsServiceRequest(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            int i = path.IndexOf(".asmx", StringComparison.OrdinalIgnoreCase);
            if (i < 0) return false;
            // Only the first ".asmx" is checked, and it must end the path or be followed by '/':
            // "/X.asmx" and "/X.asmx/Op" match, "/X.asmxy" does not.
            return i + 5 == path.Length || path[i + 5] == '/';
        }

        private static void Reject(HttpContext ctx)
        {
            ctx.Response.Clear();
            ctx.Response.StatusCode = 401;
            ctx.Response.StatusDescription = "Unauthorized";
            ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"AlnenorWS\"");
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.Write("Authentication required or invalid credentials.");
            // CompleteRequest makes ASP.NET skip the remaining pipeline stages, so the service
            // handler never runs for a rejected request.
            ctx.ApplicationInstance.CompleteRequest();
        }

        private static void OnAuthenticateRequest(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            HttpContext ctx = application.Context;

            if (!IsServiceRequest(ctx.Request.Path)) return;

            string requiredValue = ConfigurationManager.AppSettings["RequireAuthentication"];
            bool required;
            // A missing or non-boolean setting does not default to anything; it throws on every
            // service request.
            if (!bool.TryParse(requiredValue, out required)) throw new ConfigurationErrorsException("RequireAuthentication must be true or false.");
            if (!required) return;

            if (!(ctx.Request.IsSecureConnection || ctx.Request.IsLocal))
            {
                ctx.Response.StatusCode = 403;
                ctx.Response.ContentType = "text/plain";
                ctx.Response.Write("HTTPS required.");
                application.CompleteRequest();
                return;
            }

            string authorization = ctx.Request.Headers["Authorization"];
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                Reject(ctx);
                return;
            }

            string user;
            string password;
            try
            {
                // Substring(6) drops the "Basic " prefix; invalid base64 raises FormatException,
                // which is caught below and rejected.
                byte[] bytes = Convert.FromBase64String(authorization.Substring(6).Trim());
                // The second argument makes invalid UTF-8 throw DecoderFallbackException instead
                // of being silently replaced.
                UTF8Encoding encoding = new UTF8Encoding(false, true);
                string decoded = encoding.GetString(bytes);
                int separator = decoded.IndexOf(':');
                // The split is at the first colon, so "ana:x:y" gives user "ana" and password
                // "x:y"; a missing colon or an empty user is rejected.
                if (separator <= 0)
                {
                    Reject(ctx);
                    return;
                }
                user = decoded.Substring(0, separator);
                password = decoded.Substring(separator + 1);
                if (user.Length == 0 || password.Length == 0)
                {
                    Reject(ctx);
                    return;
                }
            }
            catch (FormatException)
            {
                Reject(ctx);
                return;
            }
            catch (DecoderFallbackException)
            {
                Reject(ctx);
                return;
            }

            string dsnName;
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                doc.Load(ctx.Server.MapPath("~/ParametriServisa.xml"));
                System.Xml.XmlNodeList nodes = doc.DocumentElement.GetElementsByTagName("AlnenorDBDSN");
                if (nodes.Count == 0) throw new ConfigurationErrorsException("AlnenorDBDSN missing.");
                dsnName = nodes[0].InnerText;
            }
            catch (Exception ex)
            {
                throw new ConfigurationErrorsException("Cannot read Alnenor DSN.", ex);
            }

            try
            {
                // Only OdbcException and InvalidOperationException count as bad credentials; other
                // exceptions propagate.
                Alnenor.MIVORIA.DBService.DBConnection.TestOdbcCredentials(dsnName, user, password);
            }
            catch (OdbcException)
            {
                Reject(ctx);
                return;
            }
            catch (InvalidOperationException)
            {
                Reject(ctx);
                return;
            }

            // These keys are the ones UzmiPrijavu reads; they are set only after the credentials
            // opened a connection.
            ctx.Items["AlnenorWS.Basic.User"] = user;
            ctx.Items["AlnenorWS.Basic.Password"] = password;
        }

        /// <summary>
        /// Where the module checked Basic credentials in this request, they replace the given
        /// database login.
        /// </summary>
        internal static void UzmiPrijavu(HttpContext ctx, ref string user, ref string password)
        {
            // The user key is absent when the path did not match, authentication was off or the
            // request was rejected, so the caller's values stay unchanged.
            if (ctx == null || ctx.Items["AlnenorWS.Basic.User"] == null) return;
            user = (string)ctx.Items["AlnenorWS.Basic.User"];
            password = (string)ctx.Items["AlnenorWS.Basic.Password"];
        }
    }
}
