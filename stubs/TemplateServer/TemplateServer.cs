// Stand-in for the template server: serves the files of a folder under its URL (store.xml,
// zips/<id>.zip) and refuses every activation request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace TemplateServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string basePath;
        private readonly string folder;

        /// <summary>
        /// url is the server's address, such as http://localhost:8080/phantomapi/.
        /// </summary>
        public Server(string url, string folder)
        {
            listener.Prefixes.Add(url);
            basePath = new Uri(url).AbsolutePath;
            this.folder = folder;
        }

        public static async Task Main(string[] args)
        {
            new Server(args[0], args[1]).Start();
            Console.WriteLine("Serving " + args[1] + " at " + args[0]);
            await Task.Delay(-1);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string name = context.Request.Url.AbsolutePath.Substring(basePath.Length);
            string file = Path.Combine(folder, name);
            byte[] body = new byte[0];
            if (name == "activate")
                body = Encoding.ASCII.GetBytes("0");
            else if (File.Exists(file))
                body = File.ReadAllBytes(file);
            else
                context.Response.StatusCode = 404;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
