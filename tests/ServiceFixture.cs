/*
 * Runs the service host as a child process shared by one xUnit collection, and gives tests helpers
 * that call its web methods over HTTP. The constructor picks a free loopback port and starts
 * start.sh through bash, with that port and a fresh temporary run folder in its environment. It
 * then polls until the service answers 401, which shows it is up and asks for credentials. Call
 * reflects over the service assembly to build a form POST naming every parameter of a web method,
 * and Text, Statements and Statement read its XML reply. Dispose sends TERM to the host and
 * deletes the run folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alnenor.Tests
{
    /// <summary>
    /// Starts the host as the README does (start.sh) on a free port with a run folder of its own,
    /// and sends requests as an ASMX form client does, with Basic credentials.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        public const string User = "probni";
        public const string Password = "Probna:lozinka1";

        public static readonly string Root = FindRoot();
        /// <summary>
        /// Each fixture gets its own folder; start.out and standin.log are read from it, and the
        /// ODBC variables point into it.
        /// </summary>
        public readonly string RunDir = Path.Combine(Path.GetTempPath(), "alnenor-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl;
        readonly Process host;
        /// <summary>
        /// The 120-second limit applies to every request, including each startup poll.
        /// </summary>
        readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };

        public ServiceFixture()
        {
            // Binding port 0 lets the OS choose a free port, and stopping the listener at once
            // releases that number for the host to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            Directory.CreateDirectory(RunDir);
            // The script path arrives as $0, and exec replaces bash with start.sh, so host.Id is
            // the script's own process. Both output streams go to start.out, which is shown if the
            // host exits during startup.
            ProcessStartInfo start = new ProcessStartInfo("bash", "-c 'exec \"$0\" > \"$ALNENOR_RUN/start.out\" 2>&1' " + Path.Combine(Root, "start.sh"))
            {
                UseShellExecute = false,
                WorkingDirectory = Root,
            };
            start.EnvironmentVariables["ALNENOR_PORT"] = port.ToString();
            start.EnvironmentVariables["ALNENOR_RUN"] = RunDir;
            host = Process.Start(start);
            DateTime deadline = DateTime.UtcNow.AddMinutes(4);
            while (true)
            {
                if (host.HasExited) throw new Exception("start.sh ended: " + File.ReadAllText(Path.Combine(RunDir, "start.out")));
                try
                {
                    // A 401 to a request without credentials means the host serves and enforces
                    // Basic authentication. While it is not yet listening, the connection error
                    // comes out of .Result as an AggregateException and is ignored until the
                    // four-minute deadline.
                    if ((int)http.GetAsync(BaseUrl + "AlnenorWebService.asmx").Result.StatusCode == 401) break;
                }
                catch (AggregateException) { }
                if (DateTime.UtcNow > deadline) throw new TimeoutException("The host did not start.");
                Thread.Sleep(500);
            }
            // unixODBC in this process reads the same files, for the libraries' own calls.
            Environment.SetEnvironmentVariable("ODBCSYSINI", RunDir);
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(RunDir, "odbc.ini"));
        }

        public void Dispose()
        {
            // Because of the exec, TERM reaches start.sh itself; the fixture then waits up to 30
            // seconds for it to end before removing the run folder.
            Process.Start("kill", "-TERM " + host.Id).WaitForExit();
            host.WaitForExit(30000);
            http.Dispose();
            Directory.Delete(RunDir, true);
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Program.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>The stand-in's log: one "user TAB statement" line each.</summary>
        public string[] Log()
        {
            string path = Path.Combine(RunDir, "standin.log");
            // Before the host writes its first line, this gives an empty array.
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        public HttpResponseMessage Send(string path, HttpContent content, string user = User, string password = Password)
        {
            // A null body gives a GET (the service page); any body gives a POST.
            HttpRequestMessage request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, BaseUrl + path) { Content = content };
            // A null user sends no Authorization header, which the startup check and the 401 test
            // rely on. The password may contain ':', because Basic splits the decoded value at the
            // first colon.
            if (user != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
            return http.SendAsync(request).Result;
        }

        /// <summary>
        /// Calls a web method by form POST; the parameters that args does not name are sent
        /// empty, as a form client leaves a field blank.
        /// </summary>
        public XElement Call(string method, object args = null, string service = "AlnenorWebService")
        {
            // The class is found by name in the assembly that holds AlnenorWebService, for example
            // AlnenorWebService_Autoricambi.
            Type type = typeof(global::AlnenorWebService.AlnenorWebService).Assembly.GetType("AlnenorWebService." + service);
            MethodInfo info = type.GetMethod(method);
            Dictionary<string, string> given = new Dictionary<string, string>();
            if (args != null)
                foreach (PropertyInfo p in args.GetType().GetProperties()) given[p.Name] = Convert.ToString(p.GetValue(args));
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            // Fields follow the method's parameter order, and each matched name is removed from
            // given.
            foreach (ParameterInfo p in info.GetParameters())
            {
                string value;
                form.Add(new KeyValuePair<string, string>(p.Name, given.TryGetValue(p.Name, out value) ? value : ""));
                given.Remove(p.Name);
            }
            // Whatever remains names no parameter, so a misspelled argument fails the test instead
            // of being dropped.
            Assert.Empty(given.Keys);
            HttpResponseMessage response = Send(service + ".asmx/" + method, new FormUrlEncodedContent(form));
            string body = response.Content.ReadAsStringAsync().Result;
            // The body goes into the failure message, so a server error shows its text.
            Assert.True(response.IsSuccessStatusCode, method + ": " + body);
            return XElement.Parse(body);
        }

        /// <summary>The text a web method returned.</summary>
        public string Text(string method, object args = null, string service = "AlnenorWebService")
        {
            return Call(method, args, service).Value;
        }

        /// <summary>The statements in the DataSet a web method returned (column Naredba).</summary>
        public string[] Statements(string method, object args = null, string service = "AlnenorWebService")
        {
            // Elements are matched by local name, so the DataSet's XML namespace does not matter.
            return Call(method, args, service).Descendants().Where(e => e.Name.LocalName == "Naredba").Select(e => e.Value).ToArray();
        }

        /// <summary>The one statement in the DataSet a web method returned.</summary>
        public string Statement(string method, object args = null, string service = "AlnenorWebService")
        {
            return Assert.Single(Statements(method, args, service));
        }
    }

    /// <summary>
    /// Every class marked [Collection("service")] shares one ServiceFixture, which is built before
    /// the first such test and disposed after the last.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
