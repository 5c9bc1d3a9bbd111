/*
 * Routes unhandled exceptions from both the .NET side
 * (AndroidEnvironment.UnhandledExceptionRaiser) and the Java side (the default uncaught-exception
 * handler) into one ExceptionOccured event, each tagged with context name "Thread". The
 * constructor does all the wiring, so handling starts as soon as an instance is created.
 */
using Allaren.Device;
using Allaren.Framework;
using Java.Lang;
using System;

namespace TalteZa.XamAndroid.Device
{
	[VendoDependencyExport(typeof(IPlatformDependantExceptionHandler))]
	public class AndroidExceptionHandler : IPlatformDependantExceptionHandler
	{
		public event EventHandler<ExceptionEventArgs> ExceptionOccured;

		public AndroidExceptionHandler()
		{
			global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
			// The lambda reads ExceptionOccured when the exception happens, so handlers added
			// after construction are still reached; on this path the sender is the
			// CustomExceptionHandler.
			Thread.DefaultUncaughtExceptionHandler = new CustomExceptionHandler((s, a) => ExceptionOccured?.Invoke(s, a));
		}

		private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, global::Android.Runtime.RaiseThrowableEventArgs e)
		{
			ExceptionOccured?.Invoke(this, new ExceptionEventArgs
			{
				ContextName = "Thread",
				Exception = e.Exception,
				OriginalEventArgs = e
			});
		}

		public class CustomExceptionHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler
		{
			private EventHandler<ExceptionEventArgs> m_exceptionOccured;

			public CustomExceptionHandler(EventHandler<ExceptionEventArgs> exceptionOccured)
			{
				m_exceptionOccured = exceptionOccured;
			}

			public void UncaughtException(Thread t, Throwable e)
			{
				m_exceptionOccured?.Invoke(this, new ExceptionEventArgs
				{
					ContextName = "Thread",
					Exception = e
				});
			}
		}
	}
}
