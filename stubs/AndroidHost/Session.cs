// Plays Android's part (the user's device): runs the app's activities on its UI thread, starts the activities the app
// asks for, shows the current screen whenever it changes, and turns the user's text commands into touches, typing and
// keys, each run on the UI thread and followed by a wait until the screen settles.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Hosting;
using FenraNix.UI;
using FenraNix.UI.Design;
using Xamarin.Forms;

namespace AndroidHost;

internal sealed class Session
{
    private const string Help = "commands: tap N | hold N | type N TEXT | select N ITEM | swipe N left|right | back | menu | scan CODE | wait [TEXT] | show | start [KEY=VALUE ...] | push KEY=VALUE ... | pick PATH | call NUMBER | notifications | notification N | designer | quit";

    private readonly PlatformDialogs _dialogs = new();
    private readonly ScreenReader _reader;
    private readonly BlockingCollection<string> _input = new();
    private Screen _shown;
    private Func<Android.Content.Intent> _launcher;
    private readonly AppManifest _manifest;

    public Session(AppManifest manifest)
    {
        _reader = new ScreenReader(_dialogs, manifest);
        _manifest = manifest;
    }

    public void Run(Func<Android.Content.Intent> launcher)
    {
        _launcher = launcher;
        Host.StartRequested += _ => Host.MainThread.Post(_ => StartActivities(), null);
        OnUiThread("start", () =>
        {
            _dialogs.Subscribe();
            Host.Launch(launcher());
        });
        new Thread(ReadInput) { IsBackground = true, Name = "input" }.Start();

        Settle(waitForPage: true);
        Show();
        while (true)
        {
            if (!_input.TryTake(out var line, 250))
            {
                // Nothing typed: the app may still change its screen by itself (a page that loads, a timer).
                if (Read().Text != _shown?.Text)
                {
                    Settle();
                    Show();
                }
                continue;
            }
            if (line == null)
                return;
            Execute(line.Trim());
            Settle();
            Show();
        }
    }

    private void Execute(string line)
    {
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var command = parts.FirstOrDefault()?.ToLowerInvariant() ?? "show";
        switch (command)
        {
            case "show":
                return;
            case "help":
            case "?":
                Host.WriteLine(Help);
                return;
            case "quit":
            case "exit":
                Console.Out.Flush();
                Environment.Exit(0);
                return;
            case "start":
                // The launcher icon: the app's launcher activity again (after back closed the last one); with KEY=VALUE
                // extras, the intent another app or a notification starts it with.
                var intent = _launcher();
                foreach (var extra in line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(x => x.Split('=', 2)).Where(x => x.Length == 2))
                    intent.PutExtra(extra[0], extra[1]);
                OnUiThread(line, () => Host.Launch(intent));
                return;
            case "pick":
                var path = parts.Length < 2 ? null : line.Substring(5).Trim();
                if (path == null || !System.IO.File.Exists(path))
                    Host.WriteLine(path == null ? Help : $"[host] no file {path}");
                else if (!ImplicitIntents.Pick(path))
                    Host.WriteLine("[host] no picker is open");
                return;
            case "back":
                OnUiThread(line, () =>
                {
                    if (ImplicitIntents.Pick(null))
                        return;
                    if (!_dialogs.Cancel())
                        Host.Back();
                });
                return;
            case "menu":
                OnUiThread(line, () =>
                {
                    _reader.Read();
                    if (_reader.ToggleMenu == null)
                        Host.WriteLine("[host] this screen has no menu");
                    else
                        _reader.ToggleMenu();
                });
                return;
            case "designer":
                OnUiThread(line, ShowDesigner);
                return;
            case "push":
                // A push message with its data: Firebase creates the app's messaging service and hands it the message on a
                // thread of its own.
                var service = _manifest.MessagingService == null ? null : AppManifest.FindType(_manifest.MessagingService);
                if (service == null)
                {
                    Host.WriteLine("[host] the manifest names no messaging service");
                    return;
                }
                var data = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(x => x.Split('=', 2)).Where(x => x.Length == 2).ToDictionary(x => x[0], x => x[1]);
                var receiver = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(service);
                try
                {
                    System.Threading.Tasks.Task.Run(() => receiver.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data))).Wait();
                }
                catch (AggregateException e)
                {
                    Host.WriteLine($"[host] push: {e.GetBaseException().GetType().Name}: {e.GetBaseException().Message}");
                }
                ListNotifications();
                return;
            case "call":
                // An incoming call from NUMBER, answered and ended: the phone-state broadcasts RINGING, OFFHOOK, IDLE to
                // the manifest's receiver (a new one each, as Android makes them), on the UI thread.
                var callReceiver = _manifest.PhoneStateReceiver == null ? null : AppManifest.FindType(_manifest.PhoneStateReceiver);
                if (callReceiver == null || parts.Length < 2)
                {
                    Host.WriteLine(callReceiver == null ? "[host] the manifest names no phone-state receiver" : Help);
                    return;
                }
                foreach (var state in new[] { "RINGING", "OFFHOOK", "IDLE" })
                {
                    var phoneState = new Android.Content.Intent("android.intent.action.PHONE_STATE");
                    phoneState.PutExtra("state", state);
                    phoneState.PutExtra("incoming_number", parts[1]);
                    OnUiThread($"call {parts[1]} {state}", () => ((Android.Content.BroadcastReceiver)Activator.CreateInstance(callReceiver)).OnReceive(Android.App.Application.Context, phoneState));
                }
                return;
            case "notifications":
                ListNotifications();
                return;
            case "notification":
                // A tap on a posted notification (numbered as `notifications` lists them): sends its content intent.
                var posted = Android.App.NotificationManager.Posted;
                if (parts.Length < 2 || !int.TryParse(parts[1], out var index) || index < 1 || index > posted.Count)
                {
                    Host.WriteLine($"[host] no notification {(parts.Length > 1 ? parts[1] : "")}");
                    return;
                }
                var tapped = posted[index - 1];
                if (tapped.Notification.AutoCancel)
                    new Android.App.NotificationManager().Cancel(tapped.Tag, tapped.Id);
                OnUiThread(line, () => tapped.Notification.ContentIntent?.Send());
                return;
            case "scan":
                if (parts.Length < 2)
                    break;
                var code = line.Substring(line.IndexOf(' ') + 1).Trim();
                // A camera scanner page shown: the camera sees the code; else the device's scanner reads it and reports
                // from its own thread, as the scanner SDKs do.
                if (!Host.MainThread.Invoke(() => ShowToCamera(code)))
                    Host.Scan(code);
                return;
            case "wait":
                Wait(parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null);
                return;
            case "tap":
            case "hold":
            case "type":
            case "select":
            case "swipe":
                var item = parts.Length > 1 && int.TryParse(parts[1], out var number) ? _shown?.Find(number) : null;
                if (item == null)
                {
                    Host.WriteLine($"[host] no item {(parts.Length > 1 ? parts[1] : "")} on this screen");
                    return;
                }
                var text = parts.Length > 2 ? parts[2] : "";
                Action action = command switch
                {
                    "tap" => item.Tap,
                    "hold" => item.Hold,
                    "type" => item.Type == null ? null : () => item.Type(text),
                    "swipe" => item.Swipe == null ? null : () => item.Swipe(text),
                    _ => item.Select != null ? () => item.Select(text) : item.Type == null ? null : () => item.Type(text),
                };
                if (action == null)
                    Host.WriteLine($"[host] [{item.Number}] {item.Kind} cannot be {(command == "tap" ? "tapped" : command == "hold" ? "held" : command == "type" ? "typed into" : command == "swipe" ? "swiped" : "chosen from")}");
                else
                    OnUiThread(line, action);
                return;
        }
        Host.WriteLine(Help);
    }

    private static void ListNotifications()
    {
        var posted = Android.App.NotificationManager.Posted;
        if (posted.Count == 0)
            Host.WriteLine("[host] notifications: none");
        for (var i = 0; i < posted.Count; i++)
            Host.WriteLine($"[host] notification {i + 1}: {posted[i].Notification.Title} - {posted[i].Notification.Text}");
    }

    // The README's designer example (002) on the view model of the page now shown (the app's ActiveViewModel).
    private static void ShowDesigner()
    {
        var model = Application.Current?.GetType().GetProperty("ActiveViewModel")?.GetValue(Application.Current)
            ?? throw new InvalidOperationException("this page shows no view model");
        var unit = new DesignViewModelUnitBuilder();
        unit.Models.Add(new DesignViewModelBuilder(model.GetType(), DesignViewModelPropertySource.ModelMember));
        var designer = new ViewModelUnitDesigner(unit, new DesignViewModelSource { Model = model });
        designer.SaveAction = () => System.IO.File.WriteAllText(model.GetType().Name + ".design.json", DesignViewModelSerializer.UnitToJson(designer.Builder));
        _ = UIManager.ShowWindowAsync(designer);
    }

    // The app starts activities through the host; those that name an activity class are launched on the UI thread.
    private static void StartActivities()
    {
        foreach (var request in Host.RunPendingStarts())
            ImplicitIntents.Handle(request);
    }

    // The camera scanner page shown (ZXingScannerPage) gets a frame that decodes to the code, as its camera preview would.
    private static bool ShowToCamera(string code)
    {
        var root = Application.Current?.MainPage;
        var top = root?.Navigation.ModalStack.LastOrDefault() ?? root;
        if (((top as NavigationPage)?.CurrentPage ?? top) is not ZXing.Net.Mobile.Forms.ZXingScannerPage camera)
            return false;
        var bits = new ZXing.BarcodeWriterGeneric { Format = ZXing.BarcodeFormat.CODE_128, Options = new ZXing.Common.EncodingOptions { Height = 100, Margin = 20 } }.Encode(code);
        var frame = new byte[bits.Width * bits.Height];
        for (var y = 0; y < bits.Height; y++)
            for (var x = 0; x < bits.Width; x++)
                frame[y * bits.Width + x] = bits[x, y] ? (byte)0 : (byte)255;
        camera.ProcessFrame(frame, bits.Width, bits.Height);
        return true;
    }

    private static void OnUiThread(string what, Action action)
    {
        try
        {
            Host.MainThread.Invoke(action);
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException or AggregateException && e.InnerException != null)
                e = e.InnerException;
            Host.WriteLine($"[host] {what}: {e.GetType().Name}: {e.Message}");
        }
    }

    private Screen Read()
    {
        try
        {
            return Host.MainThread.Invoke(_reader.Read);
        }
        catch (Exception e)
        {
            var screen = new Screen();
            var shown = e is System.Reflection.TargetInvocationException { InnerException: { } inner } ? inner : e;
            System.Console.Error.WriteLine(shown);
            screen.Line(0, $"(the screen cannot be read: {shown.GetType().Name}: {shown.Message})");
            return screen;
        }
    }

    // Waits until the UI thread has run what was posted and the screen stays the same for a moment (at most a few
    // seconds); at the start, until the app shows its first page.
    private void Settle(bool waitForPage = false)
    {
        var clock = Stopwatch.StartNew();
        string last = null;
        var stable = 0;
        while (clock.ElapsedMilliseconds < (waitForPage ? 120_000 : 15_000))
        {
            var text = Read().Text;
            var hasPage = Host.MainThread.Invoke(() => Host.CurrentActivity is Xamarin.Forms.Platform.Android.FormsAppCompatActivity && Application.Current?.MainPage != null);
            if (text == last && Host.PendingStarts.IsEmpty)
                stable++;
            else
                stable = 0;
            last = text;
            if (stable >= 3 && (!waitForPage || hasPage))
                return;
            Thread.Sleep(100);
        }
    }

    // wait TEXT: until the screen shows TEXT (30 s); wait: until the screen changes (10 s).
    private void Wait(string text)
    {
        var clock = Stopwatch.StartNew();
        var before = _shown?.Text;
        while (clock.ElapsedMilliseconds < (text != null ? 30_000 : 10_000))
        {
            var now = Read().Text;
            if (text != null ? now.Contains(text, StringComparison.CurrentCultureIgnoreCase) : now != before)
                return;
            Thread.Sleep(100);
        }
        Host.WriteLine(text != null ? $"[host] \"{text}\" did not appear" : "[host] the screen did not change");
    }

    private void Show()
    {
        _shown = Read();
        Console.WriteLine();
        Console.Write(_shown.Text);
        if (!Console.IsInputRedirected)
            Console.Write("> ");
    }

    private void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            _input.Add(line);
        _input.Add(null);
    }
}
