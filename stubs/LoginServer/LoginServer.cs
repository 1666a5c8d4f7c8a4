// Stands in for the app's login server (loginscript.php and the completed-games script), which cannot
// be had: an HttpListener on 127.0.0.1 over the accounts in accounts.txt. An activation code is a
// licence check, so every code is refused.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class LoginServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string[][] accounts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "accounts.txt"))
        .Where(line => !line.StartsWith("#")).Select(line => line.Split(' ')).ToArray();

    public string Url { get; }

    // Listens on a free port of 127.0.0.1.
    public LoginServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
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
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(Answer(context)));
            context.Response.Close();
        }
    }

    string Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (path.EndsWith("/loginscript.php"))
        {
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            if (form["activationcode"] != null)
                return "{\"error\":\"Activation code is not valid.\"}";
            string[] account = accounts.FirstOrDefault(a => a[0] == form["email"] && a[1] == form["password"]);
            return account == null ? "{\"error\":\"Wrong e-mail or password.\"}" : account[2];
        }
        if (path.EndsWith("/completedgames.php"))
        {
            string[] account = accounts.FirstOrDefault(a => a[2] == context.Request.QueryString["user_id"]);
            return "{\"completed\":[" + (account == null ? "" : "\"" + account[3].Replace(",", "\",\"") + "\"") + "]}";
        }
        context.Response.StatusCode = 404;
        return "Not found";
    }

    public void Dispose() => listener.Close();
}
