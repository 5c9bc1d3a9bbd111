// Stands in for Java.Lang.Throwable (Mono.Android): a Java exception, which on Xamarin.Android is a System.Exception.
namespace Java.Lang;

public class Throwable : System.Exception
{
    public Throwable()
    {
    }

    public Throwable(string message, System.Exception innerException = null) : base(message, innerException)
    {
    }
}
