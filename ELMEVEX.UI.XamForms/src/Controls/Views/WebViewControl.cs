/*
 * Wraps the platform web view so that one string, Source, can hold either a URL or raw HTML, with
 * SourceType choosing which. Renderers that implement IWebViewScriptsDelegate have scripts
 * injected after every load. Requests for a new page are first offered to the command context as
 * links, and navigation is cancelled unless AllowNavigation is set. A JavaScript bridge runs both
 * ways: GetScriptObjectScript emits stub functions that send JSON messages naming a method of
 * ScriptObject. MessageReceived invokes the matching method by reflection and, for non-void
 * methods with a callback, returns the result through __NativeCallbackExecute using MethodCallToJs
 * and Eval.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.Commands;

namespace ELMEVEX.UI.XamForms.Controls.Views
{
	/// <summary>
	/// Базовый класс для элемента с текстом и гиперссылками.
	/// </summary>
	public class WebViewControl : Xamarin.Forms.WebView, Desktop.Controls.Views.IWebViewControl
	{

		public static readonly Xamarin.Forms.BindableProperty ScriptObjectProperty =
			Xamarin.Forms.BindableProperty.Create("ScriptObject", typeof(object), typeof(WebViewControl), null, Xamarin.Forms.BindingMode.TwoWay);

		/// <summary>
		/// Defaults to false, so unless it is set, OnNavigating cancels every navigation.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty AllowNavigationProperty =
			Xamarin.Forms.BindableProperty.Create("AllowNavigation", typeof(bool), typeof(WebViewControl), false, Xamarin.Forms.BindingMode.TwoWay);

		private readonly Desktop.Controls.IControlLayout m_controlInfo;
		/// <summary>
		/// Read by the Source setter to decide between a URL source and an HTML source.
		/// </summary>
		private UIWebSourceType _sourceType;
		/// <summary>
		/// Keeps BaseUrl while the current source is not HTML and supplies it to each new HTML
		/// source.
		/// </summary>
		private string _baseUrl;

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="WebViewControl"/>.
		/// </summary>
		public WebViewControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
			Navigating += OnNavigating;
			Navigated += OnNavigated;
		}

		/// <summary>
		/// Тип элемента управления: сообщение или гиперссылка.
		/// </summary>
		public UIWebSourceType SourceType
		{
			get
			{
				return _sourceType;
			}
			set
			{
				if (_sourceType != value)
				{
					// Re-assigning the current text makes the setter classify it again under the
					// new type; base.Source is cleared first because the setter returns early when
					// the value equals the current Source.
					var txt = Source;
					_sourceType = value;
					base.Source = null;
					Source = txt;
				}
			}
		}

		/// <summary>
		/// Gets or sets текст сообщения или URL гиперссылки.
		/// </summary>
		/// <value>
		/// The source.
		/// </value>
		public new string Source
		{
			get
			{
				// Returns the URL of a URL source, the HTML of an HTML source, or null when
				// neither is set.
				return (base.Source as Xamarin.Forms.UrlWebViewSource)?.Url ?? (base.Source as Xamarin.Forms.HtmlWebViewSource)?.Html;
			}
			set
			{
				if (Source == value) return;
				if (value == null)
					base.Source = null;
				else
				{
					// Url forces a URL source; Auto picks URL only for a non-blank string of at
					// most 2048 characters that parses as an absolute URI, so markup such as
					// <p>x</p> or any longer text becomes HTML; any other type always gives HTML.
					var url = SourceType == UIWebSourceType.Url
						|| ((SourceType == UIWebSourceType.Auto)
							&& !string.IsNullOrWhiteSpace(value)
							&& (value.Length <= 2048)
							&& Uri.TryCreate(value, UriKind.Absolute, out _));
					// The HTML branch reads BaseUrl before base.Source is replaced, so it carries
					// over the old HTML source's base URL if there is one, else the stored value.
					if (url)
						base.Source = new UrlWebViewSourceWithScriptsInjection { Url = value };
					else
						base.Source = new HtmlWebViewSourceWithScriptsInjection { Html = value, BaseUrl = BaseUrl };
				}
				// Raised after every real change, including clearing to null; an unchanged value
				// returns before reaching this line.
				SourceChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets базовый URL если установлен тип SourceType == UIWebSourceType.Html.
		/// </summary>
		public string BaseUrl
		{
			get
			{
				// The active HTML source's base URL takes precedence over the stored one; a null
				// there falls back to the stored value.
				return (base.Source as Xamarin.Forms.HtmlWebViewSource)?.BaseUrl ?? _baseUrl;
			}
			set
			{
				_baseUrl = value;
				if (base.Source is Xamarin.Forms.HtmlWebViewSource)
					((Xamarin.Forms.HtmlWebViewSource)base.Source).BaseUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets объект с методами которые соотвествуют функциям Javascript.
		/// </summary>
		/// <value>
		/// The script object.
		/// </value>
		public object ScriptObject
		{
			get => GetValue(ScriptObjectProperty);
			set => SetValue(ScriptObjectProperty, value);
		}

		/// <summary>
		/// Возвращает или устанавливает позволять ли переходить на другие страницы при наличии активных ссылок.
		/// </summary>
		/// <value>
		///   <c>true</c> если переходить на другие страницы разрешено; иначе <c>false</c>.
		/// </value>
		public bool AllowNavigation
		{
			get => (bool)GetValue(AllowNavigationProperty);
			set => SetValue(AllowNavigationProperty, value);
		}

		/// <summary>
		/// Gets or sets исполнитель команд.
		/// </summary>
		public ICommandExecutionContext CommandExecutionContext { get; set; }

		/// <summary>
		/// Может содержать любые данные, ассоциированные с данным объектом.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// Событие инициируемое при смене значения источника (текста сообщения или гиперссылки).
		/// </summary>
		public event EventHandler SourceChanged;

		/// <summary>
		/// Внедряет в страницу HTML дополнительный Javascript код для функций обратного вызова.
		/// </summary>
		/// <param name="script">Код на языке Javascript.</param>
		public void InjectScript(string script)
		{
			Eval(script);
		}

		/// <summary>
		/// Renderers that implement this get InjectScripts after each Load of the two source types
		/// below; others are skipped by the as-cast.
		/// </summary>
		internal interface IWebViewScriptsDelegate : Xamarin.Forms.IWebViewDelegate
		{
			/// <summary>
			/// Внедряет в страницу HTML дополнительные Javascript коды.
			/// </summary>
			void InjectScripts();
		}

		private class UrlWebViewSourceWithScriptsInjection : Xamarin.Forms.UrlWebViewSource
		{
			public override void Load(Xamarin.Forms.IWebViewDelegate renderer)
			{
				base.Load(renderer);
				(renderer as IWebViewScriptsDelegate)?.InjectScripts();
			}
		}

		private class HtmlWebViewSourceWithScriptsInjection : Xamarin.Forms.HtmlWebViewSource
		{
			public override void Load(Xamarin.Forms.IWebViewDelegate renderer)
			{
				base.Load(renderer);
				(renderer as IWebViewScriptsDelegate)?.InjectScripts();
			}
		}

		/// <summary>
		/// Gets интерфейс элемента управления.
		/// </summary>
		public Desktop.Controls.IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}

		private void OnNavigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e)
		{
			// A new-page navigation that the command context handles as a link is cancelled; the
			// link is offered even when AllowNavigation is false, and that flag then cancels every
			// navigation, handled or not.
			if ((e.NavigationEvent == Xamarin.Forms.WebNavigationEvent.NewPage)
				&& (CommandExecutionContext?.ExecuteLink(e.Url) == true))
			{
				e.Cancel = true;
			}
			if (!AllowNavigation)
				e.Cancel = true;
		}

		private void OnNavigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
		{
		}

		internal void MessageReceived(string message)
		{
			var scriptObject = ScriptObject;
			if (scriptObject == null)
				return;
			// Declared outside the try so the outer catch can still answer a callback whose name
			// was parsed before the failure.
			string callbackName = null;
			try
			{
				string methodName;
				Dictionary<string, object> parameters;
				if (ParseMessage(message, out methodName, out parameters, out callbackName))
				{
					// Matches public methods by name and argument count only; no match or several
					// matches throw, and the outer catch reports the error to the callback.
					var methods = scriptObject.GetType().GetMethods()
						.Where(x => (x.Name == methodName) && (parameters.Count == x.GetParameters().Length)).ToList();
					if (methods.Count == 0)
						throw new Exception(string.Format("Method {0} taking {1} parameters not found.", methodName, parameters.Count));
					else if (methods.Count > 1)
						throw new Exception(string.Format("More then one method named {0} and taking {1} parameters found.", methodName, parameters.Count));

					var method = methods[0];
					var mparameters = method.GetParameters();
					var methodParams = new object[mparameters.Length];
					// Arguments are bound by parameter name, not position; each parsed value is a
					// string that is converted to the parameter's type.
					for (var i = 0; i < mparameters.Length; i++)
					{
						var param = parameters.TryGetValueDefault(mparameters[i].Name);
						methodParams[i] = param.TryChangeTypeDefault(mparameters[i].ParameterType);
					}
					object result = null;
					try
					{
						result = method.Invoke(scriptObject, methodParams);
					}
					catch (Exception ex)
					{
						// A failure inside the called method becomes an EXCEPTION: string result,
						// so the script receives it as an ordinary callback value.
						result = "EXCEPTION: " + ex.Message;
					}
					// Void methods never call back, matching the stubs, which register callbacks
					// only for non-void methods.
					if ((method.ReturnType != typeof(void)) && !string.IsNullOrEmpty(callbackName))
						EvalFunction("__NativeCallbackExecute", callbackName, result);
				}
			}
			catch (Exception ex)
			{
				if (!string.IsNullOrEmpty(callbackName))
					EvalFunction("__NativeCallbackExecute", callbackName, "EXCEPTION: " + ex.Message);
			}
		}

		private bool ParseMessage(string message, out string methodName, out Dictionary<string, object> parameters, out string callbackName)
		{
			methodName = null;
			callbackName = null;
			parameters = new Dictionary<string, object>();
			var cmd = JObject.Parse(message);
			// Every property other than MethodName and CallbackName is read as a string parameter:
			// {"MethodName":"Add","CallbackName":0,"a":1,"b":2} gives method Add, callback "0" and
			// parameters a="1", b="2".
			foreach (var property in cmd.Children())
			{
				var prop = property as JProperty;
				if (prop != null)
				{
					if (prop.Name == "MethodName")
						methodName = prop.Value.Value<string>();
					else if (prop.Name == "CallbackName")
						callbackName = prop.Value.Value<string>();
					else
					{
						var value = prop.Value.Value<string>();
						parameters[prop.Name] = value;
					}
				}
			}
			// A message without a method name makes MessageReceived do nothing instead of
			// reporting an error.
			return !string.IsNullOrEmpty(methodName);
		}

		internal string GetScriptObjectScript(string name, object scriptObject, string sendMessageFunction)
		{
			var builder = new StringBuilder();
			builder.Append("__NativeCallbacks = [];");
			// The executor clears each callback slot before calling it, so a registered callback
			// runs at most once.
			builder.Append("__NativeCallbackExecute = function(callbackName, result) { var c = __NativeCallbacks[callbackName]; __NativeCallbacks[callbackName] = null;if (c) c(result);};");
			builder.Append(name + " = new Object();");
			// GetMethods also returns inherited public methods and static ones, so those get stubs
			// as well.
			foreach (var method in scriptObject.GetType().GetMethods())
			{
				var parameters = method.GetParameters();
				var parametersStr = string.Join(", ", parameters.Select(x => x.Name));
				if (method.ReturnType != typeof(void))
				{
					var parametersStr2 = DataHelper.JoinWithoutNullOrEmpty(", ", parametersStr, "callback");
					builder.Append(name + "." + method.Name + " = function(" + parametersStr2 + ") {");
				}
				else
				{
					builder.Append(name + "." + method.Name + " = function(" + parametersStr + ") {");
				}
				builder.Append("var message = { MethodName: '" + method.Name + "' };");
				if (method.ReturnType != typeof(void))
					builder.Append("if (callback) message.CallbackName = __NativeCallbacks.push(callback) - 1;");
				foreach (var item in parameters)
					builder.Append("message." + item.Name + " = " + item.Name + ";");
				builder.Append(sendMessageFunction + "(JSON.stringify(message));");
				builder.Append("};");
			}
			return builder.ToString();
		}

		private void EvalFunction(string funcName, params object[] parameters)
		{
			var js = MethodCallToJs(funcName, parameters);
			Eval(js);
		}

		protected static string MethodCallToJs(string methodName, params object[] args)
		{
			var builder = new StringBuilder();
			builder.Append(methodName);
			builder.Append("(");
			for (var i = 0; i < args.Length; i++)
			{
				var arg = args[i];
				if (i > 0)
					builder.Append(", ");
				if (arg == null)
					builder.Append("null");
				else
				{
					var argTypeCode = Type.GetTypeCode(arg.GetType());
					// TypeCode values SByte through Decimal cover the numeric types, written in
					// invariant culture so that 1.5 stays 1.5. Char and bool fall outside this
					// range: bool becomes true or false, and anything else becomes a quoted,
					// escaped JSON string. For example, MethodCallToJs("f", "0", 5, true, null)
					// gives f("0", 5, true, null);
					if ((argTypeCode >= TypeCode.SByte) && (argTypeCode <= TypeCode.Decimal))
						builder.Append(Convert.ToString(arg, CultureInfo.InvariantCulture));
					else if (arg is bool)
						builder.Append(arg.ToString().ToLowerInvariant());
					else
					{
						builder.Append(JsonConvert.ToString(Convert.ToString(arg, CultureInfo.InvariantCulture)));
					}
				}
			}
			builder.Append(");");

			return builder.ToString();
		}
	}
}
