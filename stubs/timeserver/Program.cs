// Stand-in for the public time server that NetWorkTime asks: answers every GET on 127.0.0.1:PORT
// (PORT from the command line, 8123 by default) with two characters, then the machine's current
// time in milliseconds since 1970-01-01 UTC, which is what NetWorkTime reads.
using System;
using System.Net;
using System.Text;

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{(args.Length > 0 ? args[0] : "8123")}/");
listener.Start();
Console.WriteLine("time server on " + string.Join(" ", listener.Prefixes));
while (true)
{
    var context = listener.GetContext();
    var body = Encoding.ASCII.GetBytes("0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
    context.Response.OutputStream.Write(body, 0, body.Length);
    context.Response.Close();
}
