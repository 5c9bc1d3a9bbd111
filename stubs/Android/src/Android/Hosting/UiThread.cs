// Part of the Android stand-in's host hooks (stands in for Android's main looper): one thread that runs posted work in
// order, with itself as the thread's SynchronizationContext. An exception that escapes posted work goes to
// Host.RaiseUnhandledException; when nothing handles it, it ends the process, as an Android app crashes.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Hosting;

public sealed class UiThread : SynchronizationContext, IDisposable
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new();
    private readonly Thread _thread;

    private UiThread(string name)
    {
        _thread = new Thread(Run) { Name = name, IsBackground = true };
        _thread.Start();
    }

    public static UiThread Start(string name = "main") => new UiThread(name);

    public bool IsCurrent => Thread.CurrentThread == _thread;

    public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

    public override void Send(SendOrPostCallback d, object state)
    {
        if (IsCurrent)
        {
            d(state);
            return;
        }

        ExceptionDispatchInfo error = null;
        using var done = new ManualResetEventSlim();
        _queue.Add((_ =>
        {
            try { d(state); }
            catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            finally { done.Set(); }
        }, null));
        done.Wait();
        error?.Throw();
    }

    public void Invoke(Action action) => Send(_ => action(), null);

    public T Invoke<T>(Func<T> func)
    {
        T result = default;
        Send(_ => result = func(), null);
        return result;
    }

    public override SynchronizationContext CreateCopy() => this;

    public void Dispose() => _queue.CompleteAdding();

    private void Run()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state) in _queue.GetConsumingEnumerable())
        {
            try
            {
                callback(state);
            }
            catch (Exception e) when (Host.RaiseUnhandledException(e))
            {
            }
        }
    }
}
