/*
 * Builds a command object and hands it out once: UI code sets captions, icons, delegates and an
 * execute method descriptor through the builder, then calls Create. On its first execution the
 * command compiles an expression-tree delegate. That delegate binds each parameter of the
 * described method to a property of the arguments object, to the model, or to a progress or
 * cancellation value, then calls the method on the controller. The compiled delegate is cached per
 * arguments type. Its outcome becomes a command result, or a background action run through
 * ProgressExecutor. Refresh re-evaluates the icon, caption, status and checked delegates against
 * Owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;

namespace FenraNix.UI
{
    internal class UICommandBuilder
    {
        /// <summary>
        /// Static hook that ExecuteAsync calls with the component and background action whenever
        /// the compiled method produced one; it must be assigned before any such command runs,
        /// since invoking a null delegate throws NullReferenceException.
        /// </summary>
        internal static Func<object, UIBackgroundAction, Task<UIBackgroundActionResult>> ProgressExecutor { get; set; }
        internal static Func<object, object, Task> ResultExecutor { get; set; }

        /// <summary>
        /// The single product of this builder; Create sets it to null, so any property or setter
        /// used after Create throws NullReferenceException.
        /// </summary>
        private Command _command = new Command();

        /// <summary>
        /// True when either a fixed icon or a delegate that computes one during Refresh is present;
        /// HasCaption works the same way for captions.
        /// </summary>
        public bool HasIcon => _command.IconDelegate != null || Icon != null;
        public bool HasCaption => _command.CaptionDelegate != null || Caption != null;

        public object Owner { get => _command.Owner; set => _command.Owner = value; }
        public UICommandBehavior Behavior { get => _command.Behavior; set => _command.Behavior = value; }
        public bool? IsForWindow { get => _command.IsForWindow; set => _command.IsForWindow = value; }
        public object Icon { get => _command.Icon; set => _command.Icon = value; }
        public string Caption { get => _command.Caption; set => _command.Caption = value; }
        public UIColor Color { get => _command.Color; set => _command.Color = value; }
        public bool HasCustomArguments => _command.HasCustomArguments;

        /// <summary>
        /// Each Set*Delegate method rejects null, so a delegate once set can only be replaced,
        /// never cleared.
        /// </summary>
        public void SetIconDelegate(Func<object, object> iconDelegate)
        {
            _command.IconDelegate = iconDelegate ?? throw new ArgumentNullException(nameof(iconDelegate));
        }
        public void SetCaptionDelegate(Func<object, string> captionDelegate)
        {
            _command.CaptionDelegate = captionDelegate ?? throw new ArgumentNullException(nameof(captionDelegate));
        }
        public void SetStatusDelegate(Func<object, IUICommandStatus> statusDelegate)
        {
            _command.StatusDelegate = statusDelegate ?? throw new ArgumentNullException(nameof(statusDelegate));
        }
        public void SetCheckedDelegate(Func<object, bool> checkedDelegate)
        {
            _command.CheckedDelegate = checkedDelegate ?? throw new ArgumentNullException(nameof(checkedDelegate));
        }
        /// <summary>
        /// controllerType is the type the Owner's controller is cast to in the compiled call,
        /// modelType may be null when no model is bound, and onTask makes the call run as a
        /// background action instead of inline.
        /// </summary>
        public void SetExecuteDescriptor(ComponentModel.IMethodDescriptor descriptor, Type controllerType, Type modelType, bool onTask)
        {
            _command.ExecuteDescriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
            _command.ControllerType = controllerType;
            _command.ModelType = modelType;
            _command.OnTask = onTask;
        }

        /// <summary>
        /// Fails unless SetExecuteDescriptor was called; after returning, the builder no longer
        /// holds the command, so each builder yields exactly one command.
        /// </summary>
        public IUICommand Create()
        {
            var command = _command;
            if (command.ExecuteDescriptor == null)
                throw new InvalidOperationException("Call SetExecute before creating command.");

            _command = null;
            return command;
        }

        /// <summary>
        /// The command returned by the builder; its execution logic is compiled lazily from
        /// ExecuteDescriptor and reused while the arguments type stays the same.
        /// </summary>
        private class Command :
            IUIAsyncCommandWithResult,
            IUIAsyncCommand,
            IUICommandInternal,
            IUIMenuItemWithOwner,
            IUIMenuItemWithRefresh,
            IUIMenuItemWithChecked,
            IUIMenuItemWithMenuResultInfo,
            INotifyPropertyChanged
        {
            #region Delegates

            /// <summary>
            /// These delegates are only read in Refresh and receive Owner as their argument.
            /// </summary>
            internal Func<object, string> CaptionDelegate;
            internal Func<object, object> IconDelegate;
            internal Func<object, IUICommandStatus> StatusDelegate;
            internal Func<object, bool> CheckedDelegate;
            internal ComponentModel.IMethodDescriptor ExecuteDescriptor;
            internal Type ControllerType;
            internal Type ModelType;
            internal bool OnTask;

            #endregion

            #region State

            /// <summary>
            /// Compiled execute delegate and the runtime arguments type it was built for; the type
            /// stays null when it was built for null arguments.
            /// </summary>
            private Func<object, CommandExecuteContext, Task> _executeFunc;
            private Type _executeFuncArgumentsType;

            /// <summary>
            /// Set for the duration of one ExecuteAsync call; it makes further calls return null
            /// and makes Status report unavailable.
            /// </summary>
            private bool _executing;
            private IUICommandStatus _status;

            #endregion
            #region Properties

            public object Owner { get; set; } = null;

            public UICommandBehavior Behavior { get; internal set; }
            public bool? IsForWindow { get; set; }
            public object Icon { get; internal set; }
            public string Caption { get; internal set; }
            public UIColor Color { get; internal set; }
            /// <summary>
            /// A missing status defaults to Available; while executing, an available status is
            /// reported as unavailable with its visibility kept, so the UI disables the command
            /// until the run ends.
            /// </summary>
            public IUICommandStatus Status
            {
                get
                {
                    if (_status == null)
                        _status = UICommandStatus.Available;

                    if (_executing && _status.Available)
                        return UICommandStatus.Create(false, _status.Visible);

                    return _status;
                }
                private set => _status = value;
            }

            public bool SupportChecked => CheckedDelegate != null;
            public bool Checked { get; private set; }
            /// <summary>
            /// True if any method parameter must come from the arguments object. For example, with
            /// model type Order, a method (IUIProgress p, Order o) gives false, but (IUIProgress p,
            /// string name) gives true because string is not assignable from Order.
            /// </summary>
            public bool HasCustomArguments => ExecuteDescriptor.Parameters.Any(x =>
                x.ParameterType != typeof(IUIProgress) &&
                x.ParameterType != typeof(IProgress<double>) &&
                x.ParameterType != typeof(CancellationToken) &&
                (ModelType == null || !x.ParameterType.IsAssignableFrom(ModelType)));
            /// <summary>
            /// True when the described method returns a UIMenu or a subtype of it.
            /// </summary>
            public bool HasMenuResult => ExecuteDescriptor != null && typeof(UIMenu).IsAssignableFrom(ExecuteDescriptor.Type);

            #endregion
            #region Events

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Lifecycle Members

            /// <summary>
            /// Returns null when already executing, a cancelled result when the background action
            /// does not report success, the converted method result, or null when the method
            /// produced nothing.
            /// </summary>
            public async Task<IUICommandResult> ExecuteAsync(object arguments)
            {
                if (_executing)
                    return null;

                if (Status is { } status && !status.Available)
                    throw new InvalidOperationException("Method is unavailable. " + Status.UnavailableReason);

                // The cache is dropped when the arguments type differs, or when the arguments have
                // object-typed properties. Build types those properties by the value they hold at
                // build time, so the delegate is rebuilt on every such call.
                if (_executeFunc != null && (arguments?.GetType() != _executeFuncArgumentsType || HasObjectProperties(arguments)))
                {
                    _executeFunc = null;
                    _executeFuncArgumentsType = null;
                }

                // Set before the try so the finally always clears it, even when building or
                // invoking throws.
                _executing = true;
                try
                {
                    if (_executeFunc == null)
                    {
                        _executeFuncArgumentsType = arguments?.GetType();
                        // Build returns null when a Task<T> method has more parameters than any
                        // CaptureResult overload accepts.
                        _executeFunc = UICommandExecuteBuilder.Build(ExecuteDescriptor, ControllerType, ModelType, arguments, OnTask);
                        if (_executeFunc == null) throw new Exception("Command has not supported signature.");
                    }

                    var data = new CommandExecuteContext(Owner, arguments);

                    // ConfigureAwait(true) resumes on the captured context, so the background
                    // action and the result handling below continue there.
                    await _executeFunc(Owner, data).ConfigureAwait(true);

                    // Action is only assigned by the compiled delegate for OnTask commands; in
                    // that case the method runs inside ProgressExecutor rather than inside
                    // _executeFunc.
                    if (data.Action is { } da)
                    {
                        // Build always creates the action with a null caption, so the command's
                        // current caption is used unless the action already has one.
                        da.Caption ??= Caption;

                        var backgroundResult = await ProgressExecutor(data.Component, da).ConfigureAwait(true);
                        // Any outcome other than true, including false, counts as cancellation and
                        // skips result handling.
                        if (backgroundResult.Result != true)
                            return UICommand.OperationCancelled();
                    }

                    // Result is filled by the compiled delegate for methods whose return type is
                    // neither void nor Task, or through CaptureResult for Task<T> methods. Plain
                    // delegates and execution plans are wrapped into command results here.
                    Object result = data.Result;
                    if (result != null)
                    {
                        switch (result)
                        {
                            case Action a:
                                result = UICommand.Action(a);
                                break;

                            case Func<Task> taskFunc:
                                result = UICommand.Action(taskFunc);
                                break;

                            case Threading.ExecutionPlan plan:
                                result = UIBackgroundAction.Create(plan, true);
                                break;
                        }

                        if (result is IUICommandResult r)
                            return r;

                        // Any value that is not one of the handled delegate types and does not
                        // implement IUICommandResult is rejected.
                        throw new Exception("Command returns unsupported result of type '" + result.GetType().Name + "'.");
                    }

                    return null;
                }
                finally
                {
                    _executing = false;
                }
            }

            /// <summary>
            /// Owner is required only when the icon, caption or status delegates are set; the
            /// checked delegate alone may run with a null Owner.
            /// </summary>
            public void Refresh()
            {
                if (Owner == null && (IconDelegate != null || CaptionDelegate != null || StatusDelegate != null))
                    throw new InvalidOperationException("Owner is not set.");

                var changed = false;

                if (IconDelegate != null)
                {
                    var value = IconDelegate(Owner);
                    // Icon, status and the other values are compared with the != operator before
                    // being stored, so changed stays false when every delegate returns what is
                    // already held. PropertyChanged is raised at most once per Refresh.
                    changed |= value != Icon;
                    Icon = value;
                }
                if (CaptionDelegate != null)
                {
                    var value = CaptionDelegate(Owner);
                    changed |= value != Caption;
                    Caption = value;
                }
                if (StatusDelegate != null)
                {
                    var value = StatusDelegate(Owner);
                    changed |= value != Status;
                    Status = value;
                }
                if (CheckedDelegate != null)
                {
                    var value = CheckedDelegate(Owner);
                    changed |= value != Checked;
                    Checked = value;
                }

                if (changed)
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            }

            public override string ToString() => Caption ?? "";

            /// <summary>
            /// Properties declared by UIEventArgs are ignored here, matching the properties that
            /// Build skips when mapping arguments.
            /// </summary>
            private static bool HasObjectProperties(object arguments) =>
                arguments != null && arguments.GetType().GetProperties().Any(p => p.PropertyType == typeof(object) && p.DeclaringType != typeof(UIEventArgs));

            /// <summary>
            /// Only the asynchronous, argument-taking ExecuteAsync is supported; the parameterless
            /// interface members throw.
            /// </summary>
            void IUICommand.Execute() => throw new NotSupportedException();
            Task IUIAsyncCommand.ExecuteAsync() => throw new NotSupportedException();

            #endregion
        }
        /// <summary>
        /// Carries one execution's Owner and arguments into the compiled delegate, and carries its
        /// Result or background Action back out.
        /// </summary>
        private class CommandExecuteContext
        {
            private object Owner { get; }
            /// <summary>
            /// When Owner is a UIControllerCommandContext its controller is used, otherwise the
            /// Owner itself.
            /// </summary>
            public object Component => (Owner as UIControllerCommandContext)?.Controller ?? Owner;
            public object Model => (Owner as UIControllerCommandContext)?.Model;

            public object Arguments { get; }
            public object Result { get; set; }

            public UIBackgroundAction Action { get; set; }

            public CommandExecuteContext(object owner, object arguments)
            {
                Owner = owner;
                Arguments = arguments;
            }

            /// <summary>
            /// Each overload turns a Task&lt;TResult&gt; function into a Task function that stores
            /// the awaited value in Result. The numeric suffix equals the parameter count, and
            /// Build picks the overload by that name. Because of ConfigureAwait(false), the
            /// assignment may run off the caller's context.
            /// </summary>
            public Func<Task> CaptureResult<TResult>(Func<Task<TResult>> fun) => async () => Result = await fun().ConfigureAwait(false);
            public Func<T1, Task> CaptureResult1<T1, TResult>(Func<T1, Task<TResult>> fun) => async (T1 p1) => Result = await fun(p1).ConfigureAwait(false);
            public Func<T1, T2, Task> CaptureResult2<T1, T2, TResult>(Func<T1, T2, Task<TResult>> fun) => async (T1 p1, T2 p2) => Result = await fun(p1, p2).ConfigureAwait(false);
            public Func<T1, T2, T3, Task> CaptureResult3<T1, T2, T3, TResult>(Func<T1, T2, T3, Task<TResult>> fun) => async (T1 p1, T2 p2, T3 p3) => Result = await fun(p1, p2, p3).ConfigureAwait(false);
        }
        private static class UICommandExecuteBuilder
        {
            /// <summary>
            /// Parameter binding happens once here; the returned delegate only reads Owner,
            /// Arguments and the model at call time. It converts every method outcome into a Task.
            /// </summary>
            public static Func<object, CommandExecuteContext, Task> Build(ComponentModel.IMethodDescriptor method, Type controllerType, Type modelType, object arguments, bool onTask)
            {
                var returnType = method.Type;

                // Method parameters
                var methodParameters = method.Parameters;

                // Execute parameters
                var executeOwner = Expression.Parameter(typeof(object));
                var executeData = Expression.Parameter(typeof(CommandExecuteContext));

                // Properties
                var executeDataOwner = Expression.Convert(executeOwner, typeof(UIControllerCommandContext));
                // The compiled code casts Owner to UIControllerCommandContext and its controller
                // to controllerType. An Owner of another type fails with InvalidCastException when
                // the delegate runs.
                var executeController = Expression.Convert(Expression.MakeMemberAccess(executeDataOwner, typeof(UIControllerCommandContext).GetProperty(nameof(UIControllerCommandContext.Controller))), controllerType);
                var executeModel = modelType != null ? Expression.Convert(Expression.MakeMemberAccess(executeDataOwner, typeof(UIControllerCommandContext).GetProperty(nameof(UIControllerCommandContext.Model))), modelType) : null;
                var arguemntsType = arguments?.GetType();
                // Arguments are cast to the exact runtime type seen at build time, which is why
                // ExecuteAsync rebuilds when that type changes.
                var executeArgumentsType = arguemntsType != null ? Expression.Convert(Expression.MakeMemberAccess(executeData, typeof(CommandExecuteContext).GetProperty(nameof(CommandExecuteContext.Arguments))), arguemntsType) : null;

                // Filled lazily on the first parameter that is neither progress nor a cancellation
                // token.
                List<(string Name, Type Type, PropertyInfo Property)> availableArguments = null;
                // Invoke parameters
                IList<Expression> invokeParameters = null;

                ParameterExpression progressParameter = null;
                ParameterExpression cancellationTokenParameter = null;

                // Each method parameter adds exactly one expression to invokeParameters, in
                // declaration order. invokeParameters stays null for a parameterless method.
                for (var i = 0; i < methodParameters.Count; i++)
                {
                    invokeParameters ??= new List<Expression>();
                    var parameterType = methodParameters[i].ParameterType;

                    // Progress
                    if (parameterType == typeof(IUIProgress) || parameterType == typeof(IProgress<double>))
                    {
                        // Progress and the cancellation token become lambda parameters that
                        // UIBackgroundAction supplies later, so each may appear at most once.
                        if (progressParameter != null) throw new InvalidOperationException($"Progress parameter is duplicated.");

                        progressParameter = Expression.Parameter(parameterType);
                        invokeParameters.Add(progressParameter);
                    }

                    // CancellationToken
                    else if (parameterType == typeof(CancellationToken))
                    {
                        if (cancellationTokenParameter != null) throw new InvalidOperationException($"CancellationToken parameter is duplicated.");

                        cancellationTokenParameter = Expression.Parameter(typeof(CancellationToken));
                        invokeParameters.Add(cancellationTokenParameter);
                    }

                    // Others
                    else
                    {
                        // Create arguments mapping
                        if (availableArguments == null)
                        {
                            var argProperties = arguemntsType?.GetProperties();

                            availableArguments = new List<(string, Type, PropertyInfo)>((argProperties?.Length ?? 0) + 1);
                            if (argProperties != null)
                                foreach (var p in argProperties)
                                {
                                    if (p.DeclaringType == typeof(UIEventArgs)) continue;

                                    var t = p.PropertyType;
                                    // An object-typed property is typed by its current value, so a
                                    // property holding a string can bind to a string parameter. A
                                    // null value keeps the type object.
                                    if (t == typeof(object))
                                        t = p.GetValue(arguments)?.GetType() ?? t;

                                    availableArguments.Add((p.Name, t, p));
                                }
                            // The model is offered as an extra candidate named Model; its null
                            // Property marks it below.
                            if (modelType != null)
                                availableArguments.Add((nameof(UIControllerCommandContext.Model), modelType, null));
                        }

                        // Candidates are chosen by type assignability. Ties are broken by a
                        // case-insensitive name match. For example, with string properties Name
                        // and Title, a parameter named title binds to Title.
                        var parameterMatches = availableArguments.Where(x => parameterType.IsAssignableFrom(x.Type)).ToList();
                        (string Name, Type Type, PropertyInfo Property) matchedArgument;
                        if (parameterMatches.Count == 1) matchedArgument = parameterMatches[0];
                        else if (parameterMatches.Count > 1)
                        {
                            matchedArgument = parameterMatches.SingleOrDefault(x => string.Equals(x.Name, methodParameters[i].Name, StringComparison.OrdinalIgnoreCase));
                            // A default tuple has a null Type, which means no candidate matched
                            // the parameter name.
                            if (matchedArgument.Type == null)
                                throw new InvalidOperationException($"Parameter '{methodParameters[i].Name}' for method '{method.Name}' matches more then one argument ({string.Join(", ", availableArguments.Select(x => x.Name + " (Type: " + x.Type.Name + ")"))}). Change parameter name to match one of the arguments.");
                        }
                        else throw new InvalidOperationException($"Parameter '{methodParameters[i].Name}' for method '{method.Name}' has no matching argument. Available arguments: {string.Join(", ", availableArguments.Select(x => x.Name + " (Type: " + x.Type.Name + ")"))}. Change parameter name or/and type to match one of the arguments.");

                        if (matchedArgument.Property == null)
                        {
                            // Contains compares expression references; the same executeModel
                            // instance is added each time, so a second model parameter is
                            // detected.
                            if (invokeParameters.Contains(executeModel))
                                throw new InvalidOperationException($"Model parameter is duplicated.");

                            invokeParameters.Add(executeModel);
                        }
                        else
                        {
                            // The property value is read from the typed arguments and converted to
                            // the parameter type, for example narrowing an object property to
                            // string.
                            var parameter = (Expression)Expression.MakeMemberAccess(executeArgumentsType, matchedArgument.Property);
                            parameter = Expression.Convert(parameter, parameterType);
                            invokeParameters.Add(parameter);
                        }
                    }
                }

                // Invoke
                Expression invokeExpression;
                // Reflection descriptors are called directly on the controller. Any other
                // descriptor is called through its own Invoke(controller, object[]) method, with
                // every argument boxed into the array.
                switch (method)
                {
                    case ComponentModel.ReflectionMemberDescriptor nd:
                        invokeExpression = invokeParameters == null
                            ? Expression.Call(executeController, (MethodInfo)nd.MemberInfo)
                            : Expression.Call(executeController, (MethodInfo)nd.MemberInfo, invokeParameters);
                        break;

                    // Core method
                    default:
                        var instance = Expression.Convert(Expression.Constant(method), method.GetType());
                        var invokeMethodInfo = method.GetType().GetMethod("Invoke");
                        Expression invokeArguments = invokeParameters != null
                            ? Expression.NewArrayInit(typeof(object), invokeParameters.Select(x => Expression.Convert(x, typeof(object))))
                            : Expression.Constant(null, typeof(object[]));
                        invokeExpression = Expression.Call(instance, invokeMethodInfo, executeController, invokeArguments);

                        // Invoke's return value is cast to the declared return type so the
                        // branches below see the expected type.
                        if (invokeExpression.Type != returnType && returnType != typeof(void))
                            invokeExpression = Expression.Convert(invokeExpression, returnType);

                        break;
                }

                // Task result
                if (returnType == typeof(void))
                {
                    invokeExpression = Expression.Block(
                        invokeExpression,
                        Expression.Constant(Task.CompletedTask)
                    );
                    returnType = typeof(Task);
                }
                else if (typeof(Task).IsAssignableFrom(returnType))
                {
                    if (returnType != typeof(Task))
                    {
                        // The overload is chosen by suffix; for example two bound parameters
                        // select CaptureResult2. Four or more bound parameters find no overload,
                        // and Build returns null.
                        var captureMethodName = nameof(CommandExecuteContext.CaptureResult) + (invokeParameters != null && invokeParameters.Count > 0 ? invokeParameters.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) : "");
                        var capture = typeof(CommandExecuteContext).GetMethod(captureMethodName);
                        if (capture == null)
                            return null;

                        // Generic arguments are the bound parameter types followed by T from
                        // Task<T>.
                        capture = invokeParameters != null && invokeParameters.Count > 0
                            ? capture.MakeGenericMethod(invokeParameters.Select(x => x.Type).Concat(new[] { returnType.GetGenericArguments()[0] }).ToArray())
                            : capture.MakeGenericMethod(returnType.GetGenericArguments()[0]);

                        // The call is wrapped in a lambda of the shape CaptureResultN accepts. The
                        // function CaptureResultN returns is then invoked with the same parameter
                        // expressions, so the resulting Task finishes only after Result is stored.
                        invokeExpression = invokeParameters != null && invokeParameters.Count > 0
                            ? Expression.Lambda(invokeExpression, invokeParameters.Select(x => Expression.Parameter(x.Type)))
                            : Expression.Lambda(invokeExpression);

                        invokeExpression = Expression.Call(executeData, capture, invokeExpression);
                        invokeExpression = Expression.Invoke(invokeExpression, invokeParameters);
                        returnType = typeof(Task);
                    }
                }

                // Result
                else
                {
                    var outputProperty = typeof(CommandExecuteContext).GetProperty(nameof(CommandExecuteContext.Result));
                    var outputMemberExpression = Expression.MakeMemberAccess(executeData, outputProperty);
                    var outputAssign = Expression.Assign(outputMemberExpression, invokeExpression);
                    invokeExpression = Expression.Block(
                        outputAssign,
                        Expression.Constant(Task.CompletedTask)
                    );
                    returnType = typeof(Task);
                }

                // Progress / Cancellation
                if (progressParameter != null || cancellationTokenParameter != null || onTask)
                {
                    if (!onTask)
                        throw new Exception("This command is using progress, but it has not been declared as OnTask command.");

                    // Progress comes before the token, and GetDelegateType builds the delegate
                    // type in that same order.
                    var parameters = new[] { progressParameter, cancellationTokenParameter }.Where(x => x != null).ToArray();
                    var lambdaExpression = Expression.Lambda(invokeExpression, tailCall: true, parameters);

                    var delegateType = GetDelegateType(parameters, returnType);
                    var createDelegateType = new[] { typeof(string), delegateType };

                    // The Create overload is resolved by the exact (string, delegate type)
                    // signature that GetDelegateType produces.
                    var createMethodInfo = typeof(UIBackgroundAction).GetMethod(nameof(UIBackgroundAction.Create), createDelegateType);
                    invokeExpression = Expression.Call(createMethodInfo, Expression.Constant(null, typeof(string)), lambdaExpression);

                    var outputProperty = typeof(CommandExecuteContext).GetProperty(nameof(CommandExecuteContext.Action));
                    var outputMemberExpression = Expression.MakeMemberAccess(executeData, outputProperty);
                    var outputAssign = Expression.Assign(outputMemberExpression, invokeExpression);
                    invokeExpression = Expression.Block(
                        outputAssign,
                        Expression.Constant(Task.CompletedTask)
                    );
                }

                // Lambda
                return Expression.Lambda<Func<object, CommandExecuteContext, Task>>(invokeExpression, executeOwner, executeData).Compile();
            }

            /// <summary>
            /// Maps up to four parameter types and the return type to the matching Func or Action
            /// type. Build always passes Task, so the Func cases apply. Any other combination
            /// throws NotSupportedException.
            /// </summary>
            private static Type GetDelegateType(ParameterExpression[] parameters, Type returnType)
            {
                if (returnType == typeof(Task))
                {
                    switch (parameters.Length)
                    {
                        case 0: return typeof(Func<>).MakeGenericType(returnType);
                        case 1: return typeof(Func<,>).MakeGenericType(parameters[0].Type, returnType);
                        case 2: return typeof(Func<,,>).MakeGenericType(parameters[0].Type, parameters[1].Type, returnType);
                        case 3: return typeof(Func<,,,>).MakeGenericType(parameters[0].Type, parameters[1].Type, parameters[2].Type, returnType);
                        case 4: return typeof(Func<,,,,>).MakeGenericType(parameters[0].Type, parameters[1].Type, parameters[2].Type, parameters[3].Type, returnType);
                    }
                }
                if (returnType == typeof(void))
                {
                    switch (parameters.Length)
                    {
                        case 0: return typeof(Action);
                        case 1: return typeof(Action<>).MakeGenericType(parameters[0].Type);
                        case 2: return typeof(Action<,>).MakeGenericType(parameters[0].Type, parameters[1].Type);
                        case 3: return typeof(Action<,,>).MakeGenericType(parameters[0].Type, parameters[1].Type, parameters[2].Type);
                        case 4: return typeof(Action<,,,>).MakeGenericType(parameters[0].Type, parameters[1].Type, parameters[2].Type, parameters[3].Type);
                    }
                }

                throw new NotSupportedException();
            }
        }
    }
}
