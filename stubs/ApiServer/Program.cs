// Stands in for the product's remote API server (no registry serves it): the console program that answers the
// app's API on 127.0.0.1. Usage: ApiServer <port> [data file]; the data file defaults to data/seed.json.
using System;
using System.IO;
using System.Threading;

namespace TalteZa.Stubs.ApiServer;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out var port))
        {
            Console.Error.WriteLine("usage: ApiServer <port> [data.json]");
            return 2;
        }

        var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data", "seed.json");
        using var host = new ApiServerHost(RecordStore.Load(dataFile), port);
        host.Start();
        Console.WriteLine($"API stand-in listening on {host.Address} (data: {dataFile}); Ctrl+C stops it.");

        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        stop.Wait();
        return 0;
    }
}
