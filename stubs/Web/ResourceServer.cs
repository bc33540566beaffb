// Stand-in for the game's CDN (resource server) and pay server: an HttpListener on this machine serving
// the files of stubs/www ({host}, {port} and {closed_port}, a loopback port where nothing listens, filled
// into its .xml files) and POST …/getcpid, which makes an order id of the posted fields and takes no
// payment. Its address is one setting, GAME_RESOURCE_SERVER (default http://127.0.0.1:18765/).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class ResourceServer
{
    private static HttpListener listener;
    private static int closedPort;
    private static int orders;

    /// <summary>The server's address, ending in '/'.</summary>
    public static string Address
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_RESOURCE_SERVER");
            if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:18765/";
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "www"); } }

    /// <summary>Starts serving, once per process.</summary>
    public static void Start()
    {
        lock (typeof(ResourceServer))
        {
            if (listener != null) return;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add(Address);
            listener.Start();
        }
        Task.Run(Serve);
    }

    private static async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            try { Answer(context); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
            finally { context.Response.Close(); }
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        string local = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        byte[] body;
        if (context.Request.HttpMethod == "POST" && local.EndsWith("getcpid"))
        {
            body = Encoding.UTF8.GetBytes("{\"cpid\": \"" + Order(context.Request) + "\"}");
        }
        else
        {
            string path = Path.GetFullPath(Path.Combine(Root, local));
            if (!path.StartsWith(Root) || !File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            body = File.ReadAllBytes(path);
            if (path.EndsWith(".xml")) body = Encoding.UTF8.GetBytes(Fill(Encoding.UTF8.GetString(body)));
        }
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    private static string Fill(string text)
    {
        var address = new Uri(Address);
        return text.Replace("{host}", address.Host).Replace("{port}", address.Port.ToString()).Replace("{closed_port}", closedPort.ToString());
    }

    /// <summary>An order id of zone, role and coins, none without a paying user or coins.</summary>
    private static string Order(HttpListenerRequest request)
    {
        NameValueCollection form;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            form = System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd());
        int coins;
        if (string.IsNullOrEmpty(form["paytouser"]) || !int.TryParse(form["coinNum"], out coins) || coins <= 0) return string.Empty;
        return form["zoneId"] + "-" + form["roleid"] + "-" + coins + "-" + Interlocked.Increment(ref orders);
    }
}
