// Stands in for Java.Lang.ICharSequence (Mono.Android): a Java string-like value; ToString() gives its text.
namespace Java.Lang;

public interface ICharSequence
{
}
