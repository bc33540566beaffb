// Stand-in for the game's CDN (resource server): an HttpListener on this machine serving the files of
// stubs/www. Its address is one setting, GAME_RESOURCE_SERVER (default http://127.0.0.1:18765/).
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public static class ResourceServer
{
    private static HttpListener listener;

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
        string path = Path.GetFullPath(Path.Combine(Root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
        if (!path.StartsWith(Root) || !File.Exists(path))
        {
            context.Response.StatusCode = 404;
            return;
        }
        byte[] body = File.ReadAllBytes(path);
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
    }
}
