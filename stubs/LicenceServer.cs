// Stand-in for the token and licence server: a small HTTP server on 127.0.0.1, on a free port. Its token
// path answers a fresh token; every other request, each approval among them, is refused.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class LicenceServer
{
    readonly TcpListener listener = new(IPAddress.Loopback, 0);

    public LicenceServer()
    {
        listener.Start();
        Task.Run(Serve);
    }

    public string Address => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

    async Task Serve()
    {
        while (true)
        {
            using var client = await listener.AcceptTcpClientAsync();
            var reader = new StreamReader(client.GetStream());
            string path = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string body = path.StartsWith("/api/v3/token?") ? "{\"token\":\"" + Guid.NewGuid().ToString("N") + "\"}" : "{\"result\":0}";
            using var writer = new StreamWriter(client.GetStream());
            await writer.WriteAsync("HTTP/1.1 200 OK\r\nConnection: close\r\n\r\n" + body);
        }
    }
}
