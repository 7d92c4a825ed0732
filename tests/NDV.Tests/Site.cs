/*
 * Gives controller tests a fake MVC host. With attaches a ControllerContext over FakeContext,
 * whose request serves the given form values and FakeFile uploads, whose session is the caller's
 * FakeSession, and whose server maps paths under WebRoot. Invoke then runs an action through a
 * ControllerActionInvoker subclass that keeps the result instead of executing it. RealPost
 * separately sets the static HttpContext.Current to a SimpleWorkerRequest POST, so code reading
 * that static context sees a body and cookie of its own. Invoke reads ControllerContext, so With
 * must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Helpers;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;

namespace NDV.Tests
{
    // Gives a controller the ControllerContext that the site gives it: a session, the request's form
    // values and uploaded files, and Server.MapPath of the web root; Invoke runs an action through
    // MVC's own invoker (selection, binding, filters) and hands back its result.
    public static class Site
    {
        /// <summary>
        /// Computed once when Site is first touched; a DirectoryNotFoundException here reaches
        /// callers wrapped in TypeInitializationException on any use of Site.
        /// </summary>
        public static readonly string WebRoot = FindWebRoot();

        static string FindWebRoot()
        {
            // Climbs from the test output directory through each parent; run from
            // <repo>/tests/NDV.Tests/bin/Debug, the fifth directory tried, <repo>, is the one
            // whose src/MapMvc exists.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var root = Path.Combine(dir.FullName, "src", "MapMvc");
                if (Directory.Exists(root)) return root;
            }
            // Reached only once the loop has passed the filesystem root, whose Parent is null.
            throw new DirectoryNotFoundException("src/MapMvc");
        }

        /// <summary>
        /// A null session or form becomes an empty one, and no files gives an empty array, so the
        /// action always finds all three; the caller's session object itself is used, so a test
        /// sees what the action writes to it.
        /// </summary>
        public static T With<T>(this T controller, FakeSession session = null, NameValueCollection form = null, params FakeFile[] files) where T : Controller
        {
            var context = new FakeContext(session ?? new FakeSession(), form ?? new NameValueCollection(), files);
            var route = new RouteData();
            // HomeController gives "Home"; Replace removes every occurrence of the word, not only
            // a trailing one.
            route.Values["controller"] = typeof(T).Name.Replace("Controller", "");
            controller.ControllerContext = new ControllerContext(context, route, controller);
            controller.Url = new UrlHelper(new RequestContext(context, route), new RouteCollection());
            return controller;
        }

        public static NameValueCollection Form(params string[] pairs)
        {
            var form = new NameValueCollection();
            // Reads pairs as key, value alternately: Form("a","1","b","2") gives a=1, b=2. An odd
            // count throws IndexOutOfRangeException on the last key; a repeated key is appended,
            // and the indexer then returns its values joined by commas.
            for (int i = 0; i < pairs.Length; i += 2) form.Add(pairs[i], pairs[i + 1]);
            return form;
        }

        // MVC's anti-forgery check reads HttpContext.Current: RealPost makes it a real POST of the form, with
        // the cookie of a page the site served (AntiForgery.GetTokens) and, if asked, that page's form token.
        public static NameValueCollection RealPost(bool withToken, params string[] pairs)
        {
            // Sets the application's virtual path to / and its physical path to WebRoot in the
            // AppDomain data the ASP.NET runtime reads, before any HttpContext is built.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", WebRoot + Path.DirectorySeparatorChar);
            // This first context, an empty POST without cookie, exists only so GetTokens has a
            // current request; with a null old cookie token it issues a fresh cookie token and
            // form token pair.
            HttpContext.Current = new HttpContext(new PostRequest("", ""));
            string cookie, token;
            AntiForgery.GetTokens(null, out cookie, out token);
            var form = Form(pairs);
            // With withToken false the form token is left out, while the cookie is still sent
            // below.
            if (withToken) form.Add(AntiForgeryConfig.CookieName, token);
            var body = new StringBuilder();
            // Each pair is URL-encoded as key=value& into the body; a repeated key appears once,
            // carrying its comma-joined value.
            foreach (string key in form) body.Append(HttpUtility.UrlEncode(key)).Append('=').Append(HttpUtility.UrlEncode(form[key])).Append('&');
            // Replaces the first context: the body holds the encoded form and the Cookie header
            // carries the cookie token. The returned form holds the same values, for passing to
            // With.
            HttpContext.Current = new HttpContext(new PostRequest(body.ToString(), AntiForgeryConfig.CookieName + "=" + cookie));
            return form;
        }

        /// <summary>
        /// Request for virtual path / over WebRoot, with empty page and query, whose output goes to
        /// a StringWriter nobody reads.
        /// </summary>
        class PostRequest : SimpleWorkerRequest
        {
            readonly byte[] body;
            readonly string cookie;
            public PostRequest(string body, string cookie) : base("/", WebRoot, "", "", new StringWriter())
            {
                // Kept as UTF-8 bytes so Content-Length below reports the byte count.
                this.body = Encoding.UTF8.GetBytes(body);
                this.cookie = cookie;
            }
            public override string GetHttpVerbName() { return "POST"; }
            public override byte[] GetPreloadedEntityBody() { return body; }
            /// <summary>
            /// The whole body is preloaded, so the form comes from GetPreloadedEntityBody alone.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetKnownRequestHeader(int index)
            {
                // The form-urlencoded type is what lets the runtime parse the body into
                // Request.Form; headers not handled here fall back to SimpleWorkerRequest.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return body.Length.ToString();
                if (index == HeaderCookie) return cookie;
                return base.GetKnownRequestHeader(index);
            }
        }

        /// <summary>
        /// Action selectors such as [HttpGet] read FakeRequest.Method, which starts as POST.
        /// InvokeAction returns false when no method matches the name, which becomes
        /// InvalidOperationException; Result is whatever reached InvokeActionResult, so a result
        /// set by a filter is returned too.
        /// </summary>
        public static ActionResult Invoke(this Controller controller, string action)
        {
            controller.ControllerContext.RouteData.Values["action"] = action;
            var invoker = new CapturingInvoker();
            if (!invoker.InvokeAction(controller.ControllerContext, action)) throw new InvalidOperationException("no action " + action);
            return invoker.Result;
        }

        /// <summary>
        /// Overriding InvokeActionResult stores the result rather than executing it, so no view is
        /// rendered and no redirect written.
        /// </summary>
        class CapturingInvoker : ControllerActionInvoker
        {
            public ActionResult Result;
            protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult) { Result = actionResult; }
        }
    }

    /// <summary>
    /// Items is a new Hashtable per context and User is null until set; any member not overridden
    /// keeps HttpContextBase's NotImplementedException.
    /// </summary>
    public class FakeContext : HttpContextBase
    {
        readonly FakeRequest request;
        readonly FakeSession session;
        readonly FakeServer server = new FakeServer();
        readonly IDictionary items = new Hashtable();
        public FakeContext(FakeSession session, NameValueCollection form, FakeFile[] files)
        {
            this.session = session;
            request = new FakeRequest(form, files);
        }
        public override HttpRequestBase Request { get { return request; } }
        public override HttpSessionStateBase Session { get { return session; } }
        public override HttpServerUtilityBase Server { get { return server; } }
        public override IDictionary Items { get { return items; } }
        public override System.Security.Principal.IPrincipal User { get; set; }
    }

    /// <summary>
    /// Only the name indexer is overridden: a missing key reads as null instead of throwing, and
    /// setting a key overwrites it.
    /// </summary>
    public class FakeSession : HttpSessionStateBase
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public override object this[string name]
        {
            get { object v; return values.TryGetValue(name, out v) ? v : null; }
            set { values[name] = value; }
        }
    }

    public class FakeServer : HttpServerUtilityBase
    {
        public override string MapPath(string path)
        {
            // Strips every leading ~ and / and turns slashes into the platform separator:
            // "~/Content/x.png" becomes WebRoot/Content/x.png.
            return Path.Combine(Site.WebRoot, path.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
        }
    }

    public class FakeRequest : HttpRequestBase
    {
        readonly NameValueCollection form;
        readonly FakeFiles files;
        readonly NameValueCollection empty = new NameValueCollection();
        public FakeRequest(NameValueCollection form, FakeFile[] files)
        {
            this.form = form;
            this.files = new FakeFiles(files);
        }
        /// <summary>
        /// The indexer and Params read only the form; QueryString and Headers share one empty
        /// collection.
        /// </summary>
        public override string this[string key] { get { return form[key]; } }
        public override NameValueCollection Form { get { return form; } }
        public override NameValueCollection Params { get { return form; } }
        public override NameValueCollection QueryString { get { return empty; } }
        public override NameValueCollection Headers { get { return empty; } }
        /// <summary>
        /// A new empty collection on every read, so cookies added to it are not kept.
        /// </summary>
        public override HttpCookieCollection Cookies { get { return new HttpCookieCollection(); } }
        public override HttpFileCollectionBase Files { get { return files; } }
        /// <summary>
        /// Unvalidated sees the same form and an empty query string, and ValidateInput does
        /// nothing.
        /// </summary>
        public override UnvalidatedRequestValuesBase Unvalidated { get { return new FakeUnvalidated(form, empty); } }
        /// <summary>
        /// Public so a test can set "GET" before Invoke to reach GET-only actions.
        /// </summary>
        public string Method = "POST";
        public override string HttpMethod { get { return Method; } }
        public override string ContentType { get { return "application/x-www-form-urlencoded"; } set { } }
        public override string ApplicationPath { get { return "/"; } }
        public override string AppRelativeCurrentExecutionFilePath { get { return "~/"; } }
        public override string PathInfo { get { return ""; } }
        /// <summary>
        /// Fixed loopback URL, with IsLocal matching it.
        /// </summary>
        public override Uri Url { get { return new Uri("http://127.0.0.1/"); } }
        public override bool IsLocal { get { return true; } }
        public override string RawUrl { get { return "/"; } }
        public override void ValidateInput() { }
    }

    public class FakeUnvalidated : UnvalidatedRequestValuesBase
    {
        readonly NameValueCollection form, query;
        public FakeUnvalidated(NameValueCollection form, NameValueCollection query) { this.form = form; this.query = query; }
        public override NameValueCollection Form { get { return form; } }
        public override NameValueCollection QueryString { get { return query; } }
        /// <summary>
        /// Like FakeRequest's indexer, reads only the form.
        /// </summary>
        public override string this[string field] { get { return form[field]; } }
    }

    public class FakeFiles : HttpFileCollectionBase
    {
        readonly FakeFile[] files;
        public FakeFiles(FakeFile[] files) { this.files = files; }
        public override int Count { get { return files.Length; } }
        /// <summary>
        /// One key per file, in order, so a field used twice appears twice; the name indexer
        /// returns the first match or null, GetMultiple every match.
        /// </summary>
        public override string[] AllKeys { get { return Array.ConvertAll(files, f => f.Field); } }
        public override HttpPostedFileBase this[string name] { get { return Array.Find(files, f => f.Field == name); } }
        public override HttpPostedFileBase this[int index] { get { return files[index]; } }
        public override HttpPostedFileBase Get(string name) { return this[name]; }
        public override IList<HttpPostedFileBase> GetMultiple(string name) { return Array.FindAll(files, f => f.Field == name); }
    }

    public class FakeFile : HttpPostedFileBase
    {
        readonly byte[] content;
        readonly string fileName, contentType;
        /// <summary>
        /// Name of the form field the file is posted under, matched by FakeFiles lookups.
        /// </summary>
        public readonly string Field;
        public FakeFile(string field, string fileName, string contentType, byte[] content)
        {
            Field = field; this.fileName = fileName; this.contentType = contentType; this.content = content;
        }
        public override string FileName { get { return fileName; } }
        public override string ContentType { get { return contentType; } }
        public override int ContentLength { get { return content.Length; } }
        /// <summary>
        /// A fresh stream at position 0 on every read, so each reader gets the whole content.
        /// </summary>
        public override Stream InputStream { get { return new MemoryStream(content); } }
        /// <summary>
        /// Writes the bytes to the given path, replacing any file already there.
        /// </summary>
        public override void SaveAs(string filename) { File.WriteAllBytes(filename, content); }
    }
}
