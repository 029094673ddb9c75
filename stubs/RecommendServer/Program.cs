// Replacement for the recommend server that TuiJianGame fetches from: serves the files under TuiJian/ by the request's path.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

public static class RecommendServer
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string path = context.Request.Url.AbsolutePath;
                string file = Path.Combine(AppContext.BaseDirectory, path.TrimStart('/'));
                if (path.StartsWith("/TuiJian/") && File.Exists(file))
                {
                    context.Response.OutputStream.Write(File.ReadAllBytes(file));
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        });
        return listener;
    }
}
