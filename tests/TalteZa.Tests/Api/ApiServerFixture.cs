using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Allaren.API;
using TalteZa.Stubs.ApiServer;

namespace TalteZa.Tests.Api;

/// <summary>The API stand-in on a free loopback port, with the seed data, and a client logged in as its employee.</summary>
public sealed class ApiServerFixture : IDisposable
{
    public const string ApiLogin = "api", ApiPassword = "api-haslo", UserLogin = "jan", UserPassword = "tajne";

    private readonly ApiServerHost _host;

    public ApiServerFixture()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        _host = new ApiServerHost(RecordStore.Load(Path.Combine(System.AppContext.BaseDirectory, "data", "seed.json")), port);
        _host.Start();
        Api = Manager(UserPassword);

        // a failed call reads the central settings (SaveApiErrorDetails) where the app's platform posts: a central database of its own
        Directory.CreateDirectory(_dir);
        global::Allaren.Data.CentralDbManager.LinkProvider = new ELMEVEX.Data.DB.SQLite.SQLiteLinkProvider($"Data Source={Path.Combine(_dir, "Central.sqlite")};Pooling=False");
        global::Allaren.Data.CentralDbManager.InitializeDatabase();
    }

    private readonly string _dir = Path.Combine(Path.GetTempPath(), "talteza-api-" + Guid.NewGuid().ToString("N"));

    public string Url => "http://127.0.0.1";
    public int Port => _host.Port;
    public AllarenApiManager Api { get; }

    public AllarenApiManager Manager(string userPassword, string apiPassword = ApiPassword) =>
        new(Url, Port, ApiLogin, apiPassword, UserLogin, userPassword);

    public void Dispose()
    {
        _host.Dispose();
        TestFolders.Leave(_dir);
    }
}
