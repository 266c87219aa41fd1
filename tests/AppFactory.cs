/*
 * Test host shared through the "app" collection. It points the program at a fresh temporary SQLite
 * file and points ToWcsWriteBrplc at an HttpListener on a free loopback port, which queues each
 * request body into Stations. Tests seed rows with Seed, read with Db and call actions with Post.
 * Seed and Db each use a new scope, so reads see saved data rather than a tracked entity.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using DORDEBEX_Core.BaseRepository;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValvoTo.Tests
{
    /// <summary>
    /// The program started in-process on a SQLite file of its own, with a loopback listener in the
    /// place of the equipment controller that records each station it is told.
    /// </summary>
    public class AppFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A new GUID per factory keeps separate runs from sharing a database file. Dispose deletes
        /// the file.
        /// </summary>
        private readonly string _dbPath = Path.Combine(Path.GetTempPath(), $"valvoto-test-{Guid.NewGuid():N}.db");
        private readonly HttpListener _controller = new HttpListener();
        public ConcurrentQueue<string> Stations { get; } = new ConcurrentQueue<string>();

        public AppFactory()
        {
            // Port 0 makes the OS choose a free port. Its number is read, then the port is
            // released for the HttpListener to take.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            ControllerUrl = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            _controller.Prefixes.Add(ControllerUrl);
            _controller.Start();
            // Only one request is awaited at a time, and Answer starts the next wait.
            _controller.BeginGetContext(Answer, null);
        }

        public string ControllerUrl { get; }

        private void Answer(IAsyncResult asyncResult)
        {
            // Close in Dispose ends the pending wait, and this check keeps EndGetContext from
            // being called on a closed listener.
            if (!_controller.IsListening) return;
            HttpListenerContext context = _controller.EndGetContext(asyncResult);
            // Starts the next wait before handling this request, so a following request is
            // accepted meanwhile.
            _controller.BeginGetContext(Answer, null);
            // The body is the station the program sent, such as "1030", which the repair tests
            // look for.
            Stations.Enqueue(new StreamReader(context.Request.InputStream).ReadToEnd());
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"Status\":true}"));
            context.Response.Close();
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Pooling=False keeps SQLite from holding the file open after the host stops, so
            // File.Delete in Dispose can remove it.
            builder.UseSetting("ConnectionStrings:Default", $"Data Source={_dbPath};Pooling=False");
            builder.UseSetting("ToWcsWriteBrplc", ControllerUrl + "api/Wcs/WriteBrplc");
        }

        /// <summary>
        /// Stores rows straight in the program's database.
        /// </summary>
        public void Seed(params object[] rows)
        {
            // A fresh scope gives a fresh context, so seeded rows are saved at once and no request
            // tracks them.
            using var scope = Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<WarehouseDbContext>();
            db.AddRange(rows);
            db.SaveChanges();
        }

        public T Db<T>(Func<WarehouseDbContext, T> read)
        {
            using var scope = Services.CreateScope();
            return read(scope.ServiceProvider.GetRequiredService<WarehouseDbContext>());
        }

        /// <summary>
        /// POSTs to api/{route}, with body as JSON (or as it is when it is HttpContent), as the user
        /// named, and reads the answer.
        /// </summary>
        public JToken Post(string route, object body = null, string user = null)
        {
            using HttpClient client = CreateClient();
            // Relative route: the client from CreateClient already carries the test server's base
            // address. Query strings can be part of route.
            var request = new HttpRequestMessage(HttpMethod.Post, "api/" + route)
            {
                Content = body as HttpContent ?? (body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"))
            };
            if (user != null) request.Headers.Add("UserName", user);
            HttpResponseMessage response = client.SendAsync(request).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            // Any non-success status fails the test, with the response body as its message.
            Assert.True(response.IsSuccessStatusCode, text);
            // An empty body, as when an action returns null, gives null, which the tray lookup
            // tests check with Assert.Null.
            return text == "" ? null : JToken.Parse(text);
        }

        protected override void Dispose(bool disposing)
        {
            // The host is stopped first, so nothing still uses the listener or the database file
            // when they are closed and deleted.
            base.Dispose(disposing);
            _controller.Close();
            File.Delete(_dbPath);
        }
    }

    /// <summary>
    /// Classes marked with this collection share one AppFactory and one database, and xUnit does
    /// not run them in parallel with each other.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFactory>
    {
    }
}
