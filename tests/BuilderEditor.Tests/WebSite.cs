using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace BuilderEditor.Tests
{
    /// <summary>
    /// Serves a web root through the IIS stand-in (stubs/WebHost) on a free port, and browses it as
    /// a browser does: cookies are kept, and a post sends the last page's form back (hidden and text
    /// fields, checked boxes, selected options) with the button pressed.
    /// </summary>
    internal sealed class WebSite : IDisposable
    {
        private readonly Process _host;
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private Uri _url;

        /// <summary>The repository's root: this assembly is in tests/BuilderEditor.Tests/bin/&lt;Configuration&gt;/net48.</summary>
        public static readonly DirectoryInfo Output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
        public static readonly string Root = Output.Parent.Parent.Parent.Parent.Parent.FullName;

        /// <summary>Another project's output folder, like this assembly's.</summary>
        public static string BuildOutput(params string[] project)
        {
            return Path.Combine(Path.Combine(new[] { Root }.Concat(project).ToArray()), "bin", Output.Parent.Name, Output.Name);
        }

        public WebSite(string webRoot)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"",
                Path.Combine(BuildOutput("stubs", "WebHost"), "WebHost.exe"), port, webRoot));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            _host = Process.Start(start);
            string line = _host.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("Listening"))
                throw new InvalidOperationException("The web host did not start: " + line);
            _client.BaseAddress = new Uri("http://127.0.0.1:" + port + "/");
            _client.Timeout = TimeSpan.FromMinutes(3);
        }

        /// <summary>The last response's body.</summary>
        public string Html { get; private set; }

        /// <summary>The last response's text without tags and entities, white space collapsed.</summary>
        public string Text
        {
            get { return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Html, "<[^>]*>", " ")), @"\s+", " "); }
        }

        public string Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, path));
        }

        /// <summary>
        /// Presses the submit button whose name is or ends with "$" + <paramref name="button"/>, with
        /// the form's fields; <paramref name="fields"/> are name/value pairs set on the fields named
        /// so in the same way, or added; a null value leaves the field out, as an unchecked box.
        /// </summary>
        public string Post(string button, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match input in Regex.Matches(Html, "<input([^>]*)>"))
            {
                string type = Attribute(input.Value, "type") ?? "text", name = Attribute(input.Value, "name");
                bool check = type == "checkbox" || type == "radio";
                if (name != null && (type == "submit" ? Named(name, button) : type != "button" && (!check || input.Value.Contains(" checked"))))
                    form.Add(new KeyValuePair<string, string>(name, Attribute(input.Value, "value") ?? (check ? "on" : "")));
            }
            foreach (Match select in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*>");
                if (option.Success || (option = Regex.Match(select.Groups[2].Value, "<option[^>]*>")).Success)
                    form.Add(new KeyValuePair<string, string>(Attribute(select.Value, "name"), Attribute(option.Value, "value")));
            }
            if (!form.Exists(field => Named(field.Key, button)))
                throw new InvalidOperationException("No button " + button + " on the page: " + Text);
            for (int i = 0; i < fields.Length; i += 2)
            {
                int index = form.FindIndex(field => Named(field.Key, fields[i]));
                if (fields[i + 1] == null)
                    form.RemoveAll(field => Named(field.Key, fields[i]));
                else if (index < 0)
                    form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
                else
                    form[index] = new KeyValuePair<string, string>(form[index].Key, fields[i + 1]);
            }
            var request = new HttpRequestMessage(HttpMethod.Post, _url);
            request.Content = new FormUrlEncodedContent(form);
            return Send(request);
        }

        private static bool Named(string name, string shortName)
        {
            return name == shortName || name.EndsWith("$" + shortName);
        }

        private static string Attribute(string tag, string name)
        {
            Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        private string Send(HttpRequestMessage request)
        {
            using (HttpResponseMessage response = _client.SendAsync(request).Result)
            {
                _url = response.RequestMessage.RequestUri;
                Html = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException((int)response.StatusCode + " " + Text);
                return Html;
            }
        }

        public void Dispose()
        {
            _client.Dispose();
            _host.Kill();
            _host.WaitForExit();
            _host.Dispose();
        }
    }
}
