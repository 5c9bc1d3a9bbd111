// Stands in for the product's remote API server: the HTTP side. Listens on http://127.0.0.1:{port}/ and hands each
// POST /{controller}/{method} with a JSON request (context, credentials, model) to the dispatcher.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class ApiServerHost : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly ApiDispatcher _dispatcher;

    public ApiServerHost(RecordStore store, int port)
    {
        Port = port;
        _dispatcher = new ApiDispatcher(store);
        _listener.Prefixes.Add(Address + "/");
        _listener.Prefixes.Add($"http://localhost:{port}/");
    }

    public int Port { get; }
    public string Address => $"http://127.0.0.1:{Port}";

    public void Start()
    {
        _listener.Start();
        Task.Run(Loop);
    }

    private async Task Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            catch (HttpListenerException)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        int status;
        string body;
        try
        {
            if (context.Request.HttpMethod != "POST")
                throw new ApiError(405, "MethodNotAllowed", "Tylko POST");
            var path = context.Request.Url!.AbsolutePath.Trim('/').Split('/');
            if (path.Length != 2)
                throw new ApiError(404, "NotFound", "Adres ma postać /{kontroler}/{metoda}");
            string json;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                json = reader.ReadToEnd();
            var request = string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
            var result = _dispatcher.Dispatch(path[0], path[1], request);
            status = 200;
            body = result == null ? "null" : result.ToString(Formatting.None);
        }
        catch (ApiError e)
        {
            status = e.Status;
            body = ErrorBody(e.Code, e.Message);
        }
        catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException)
        {
            status = 400;
            body = ErrorBody("BadRequest", e.Message);
        }

        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private static string ErrorBody(string code, string message) =>
        new JObject { ["ResponseStatus"] = new JObject { ["ErrorCode"] = code, ["Message"] = message } }.ToString(Formatting.None);

    public void Dispose()
    {
        if (_listener.IsListening)
            _listener.Stop();
        _listener.Close();
    }
}
