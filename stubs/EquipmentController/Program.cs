// Stand-in for the equipment controller that the repair jobs tell which station a pallet goes back
// to. It listens on 127.0.0.1, prints each station it is sent and answers that it took it; it
// commands no equipment.
using System;
using System.IO;
using System.Net;
using System.Text;

string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:9291/";
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Equipment controller stand-in listening on {prefix}");
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string station = new StreamReader(context.Request.InputStream).ReadToEnd();
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {context.Request.Url.AbsolutePath} station {station}");
    byte[] answer = Encoding.UTF8.GetBytes("{\"Status\":true,\"Message\":null,\"Data\":null}");
    context.Response.ContentType = "application/json";
    context.Response.OutputStream.Write(answer);
    context.Response.Close();
}
