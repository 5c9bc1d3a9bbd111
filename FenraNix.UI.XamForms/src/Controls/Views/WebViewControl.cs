/*
 * A WebView that accepts its Source either as a URL or as raw HTML and links page JavaScript to a
 * .NET ScriptObject. The Source setter records in _isUrl whether the content is a URL, and
 * OnNavigating uses that flag to send link clicks from HTML content to SectionController and to
 * block other navigation unless AllowNavigation is set. CreateScriptObjectScript builds
 * window.ScriptObject, whose invokeMethodAsync sends a JSON message of the form [name, argsJson,
 * id]. InvokeWithCallback takes that message, calls the matching method by reflection and answers
 * through __setResult or __setException, using the same id.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Runtime;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Views
{
	public class WebViewControl : WebView, IWebViewControl, IControlWithSectionController
	{
		public event EventHandler<UIEventArgs> ContentLoaded;
		public event EventHandler<UIEventArgs> ContentDestroyed;

		private UIWebSourceType _sourceType;
		/// <summary>
		/// Changing the type re-applies the current string so that it is classified again. The base
		/// source is cleared first because the Source setter returns early when the value is
		/// unchanged.
		/// </summary>
		public UIWebSourceType SourceType
		{
			get => _sourceType;
			set
			{
				if (_sourceType != value)
				{
					var url = Source;
					_sourceType = value;
					base.Source = null;
					Source = url;
				}
			}
		}
		public string Source
		{
			// Returns the URL or the HTML currently loaded, or null when there is neither.
			get =>
				(base.Source as Xamarin.Forms.UrlWebViewSource)?.Url ??
				(base.Source as Xamarin.Forms.HtmlWebViewSource)?.Html;
			set
			{
				if (Source == value) return;

				if (value == null)
				{
					base.Source = null;
				}
				else
				{
					if (SourceType != UIWebSourceType.Undefined)
						_isUrl = SourceType == UIWebSourceType.Url;
					else
					{
						// Url
						if (string.IsNullOrWhiteSpace(value) || value.Length > 2048) _isUrl = false;
						else _isUrl = Uri.TryCreate(value, UriKind.Absolute, out _);
					}

					if (_isUrl)
						base.Source = new Xamarin.Forms.UrlWebViewSource { Url = value };
					else
						base.Source = new Xamarin.Forms.HtmlWebViewSource { Html = value, BaseUrl = BaseUrl };
				}
			}
		}
		public static readonly BindableProperty ScriptObjectProperty = BindableProperty.Create("ScriptObject", typeof(object), typeof(WebViewControl));
		public WebComponentResourceFilter ResourceFilter { get; set; }
		public object ScriptObject { get => GetValue(ScriptObjectProperty); set => SetValue(ScriptObjectProperty, value); }
		public string BaseUrl
		{
			// The value is kept even while a URL is loaded, so HTML sources assigned later receive
			// it.
			get => (base.Source as Xamarin.Forms.HtmlWebViewSource)?.BaseUrl ?? _baseUrl;
			set
			{
				_baseUrl = value;
				if (base.Source is Xamarin.Forms.HtmlWebViewSource)
					((Xamarin.Forms.HtmlWebViewSource)base.Source).BaseUrl = value;
			}
		}
		public static readonly BindableProperty AllowNavigationProperty = BindableProperty.Create(nameof(AllowNavigation), typeof(bool), typeof(WebViewControl), false);
		public bool AllowNavigation { get => (bool)GetValue(AllowNavigationProperty); set => SetValue(AllowNavigationProperty, value); }


		public WebViewControl()
		{
			VisualController = new XamFormsControlInfo(this);
			Navigating += OnNavigating;
		}

		public void InjectScript(string script)
		{
			Eval(script);
		}

		/// <summary>
		/// For URL content, navigation to the same page after normalization is always allowed. For
		/// HTML content, a new-page navigation is handed to SectionController and cancelled.
		/// Anything else is cancelled unless AllowNavigation is true.
		/// </summary>
		private void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			if (_isUrl)
			{
				if (NormalizeUrl(e.Url) == NormalizeUrl(Source))
					return;
			}

			if (e.NavigationEvent == WebNavigationEvent.NewPage)
			{
				if (!_isUrl)
				{
					SectionController?.ExecuteLinkAsync(e.Url);
					e.Cancel = true;
					return;
				}
			}

			if (!AllowNavigation)
				e.Cancel = true;
		}
		internal async void OnContentLoaded()
		{
			try
			{
				if (ContentLoaded != null)
					await ContentLoaded.InvokeAsync(this, SectionController);
			}
			catch
			{
				// ignored
			}
		}
		internal async void OnContentDestroyed()
		{
			try
			{
				if (ContentDestroyed != null)
					await ContentDestroyed.InvokeAsync(this, SectionController);
			}
			catch
			{
				// ignored
			}
		}
		/// <summary>
		/// The message arrives from invokeMethodAsync. Its second element is itself a JSON string
		/// holding the argument array, or null when the call had no arguments.
		/// </summary>
		public async void InvokeWithCallback(string message)
		{
			var scriptObject = ScriptObject;
			if (scriptObject == null)
				throw new InvalidOperationException("ScriptObject not found.");

			var reader = JArray.Parse(message);
			var methodName = reader[0].ToObject<string>();
			var arguments = reader[1].ToObject<string>();
			var callbackId = reader[2].ToObject<int>();

			try
			{
				var method = TypeUtils.GetMethod(scriptObject, methodName, false);
				if (method == null)
					throw new InvalidOperationException($"ScriptObject of type {scriptObject.GetType().Name} does not contain a public invokable method {methodName}.");

				// A fresh serializer with camelCase names and a maximum depth of 32 is built for
				// each call.
				Prepare();

				var args = ParseArguments(methodName, arguments, method.GetParameters());
				var result = method.Invoke(scriptObject, args);
				// A returned Task is awaited and its result is taken out before it is sent back.
				if (result is Task t)
					result = await t.TryGetObjectResultAsync();

				SectionController?.RefreshRequestedFromBackground();

				// Resolves the JavaScript promise that is stored under callbackId.
				var script = WebViewControlHelper.MethodCallToJs("ScriptObject.__setResult", new[] { callbackId, result });
				Eval(script);
			}
			catch (Exception e)
			{
				// Only the message crosses over, and the JavaScript side rejects with new
				// Error(message).
				var script = WebViewControlHelper.MethodCallToJs("ScriptObject.__setException", new object[] { callbackId, e.Message });
				Eval(script);
			}
		}

		internal static string CreateScriptObjectScript(string sendMessageFunction)
		{
            // Callback ids start at 1 and increase. The given function name is inserted into the
            // script verbatim and called with the message string.
            return @"
window.ScriptObject = 
{
    __callbacks: new Map(),
    __nextCallbackId: 0,
    __setResult: function(id, result) {
        var callbacks = this.__callbacks.get(id);
        this.__callbacks.delete(id);
        callbacks[0](result);
    },
    __setException: function(id, message) {
        var callbacks = this.__callbacks.get(id);
        this.__callbacks.delete(id);
        callbacks[1](new Error(message));
    },
    invokeMethodAsync: function(name, ...args) {
        var argsJson = args.length > 0 ? JSON.stringify(args) : null;
        return new Promise((resolve, reject) => {
            var id = ++this.__nextCallbackId;
            this.__callbacks.set(id, [resolve, reject]);
            var message = JSON.stringify([name, argsJson, id]);
            " + sendMessageFunction + @"(message);
         });
    }
};";
		}


		private JsonSerializer _serializer;
		private string _baseUrl;
		private bool _isUrl;


		private void Prepare()
		{
			_serializer = new JsonSerializer
			{
				MaxDepth = 32,
				ContractResolver = new DefaultContractResolver
				{
					NamingStrategy = new CamelCaseNamingStrategy()
				}
			};
		}

		private object[] ParseArguments(string methodIdentifier, string arguments, ParameterInfo[] parameters)
		{
			// With no parameters, the argument string is never parsed.
			if (parameters.Length == 0)
				return Array.Empty<object>();

			var reader = JArray.Parse(arguments);

			var args = new object[parameters.Length];

			int i;
			// Stops at whichever runs out first, so extra JavaScript arguments are ignored. If a
			// two-parameter method receives ["a"], i ends at 1 and the check below throws. JSON
			// objects are rejected.
			for (i = 0; i < parameters.Length && i < reader.Count; i++)
			{
				var type = parameters[i].ParameterType;
				var token = reader[i];

				if (token.Type == JTokenType.Object)
					throw new InvalidOperationException($"In call to '{methodIdentifier}', parameter of type '{type.Name}' at index {i + 1} must be declared as primitive type");

				args[i] = token.ToObject(type, _serializer);
			}

			if (i != parameters.Length)
				throw new ArgumentException($"The call to '{methodIdentifier}' expects '{parameters.Length}' parameters, but received '{i}'.");

			return args;
		}
		internal static string NormalizeUrl(string address)
		{
			if (string.IsNullOrEmpty(address))
				return string.Empty;

			address = address.ToLower().TrimEnd('/');
			if (address.StartsWith("https://")) address = address.Substring("https://".Length);
			if (address.StartsWith("http://")) address = address.Substring("http://".Length);
			if (address.StartsWith("www.")) address = address.Substring("www.".Length);

			return address;
		}


		#region IUIWebView

		public IControlVisualController VisualController { get; }
		public ISectionController SectionController { get; set; }
		public object Tag { get; set; }

		#endregion
	}
}
