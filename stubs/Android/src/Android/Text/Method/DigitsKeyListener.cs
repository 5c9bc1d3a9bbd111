// Stands in for Android.Text.Method.DigitsKeyListener and IKeyListener (Mono.Android): which characters a number field takes.
namespace Android.Text.Method;

public interface IKeyListener
{
}

public class DigitsKeyListener : Java.Lang.Object, IKeyListener
{
    private DigitsKeyListener(bool sign, bool @decimal)
    {
        Sign = sign;
        Decimal = @decimal;
    }

    public bool Sign { get; }
    public bool Decimal { get; }

    public static DigitsKeyListener GetInstance(bool sign, bool @decimal) => new DigitsKeyListener(sign, @decimal);
}
