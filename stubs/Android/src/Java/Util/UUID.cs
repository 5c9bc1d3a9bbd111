// Stands in for Java.Util.UUID (Mono.Android): a service UUID read from its text form (FromString).
namespace Java.Util;

public sealed class UUID : Java.Lang.Object
{
    private readonly System.Guid _value;

    private UUID(System.Guid value) => _value = value;

    public static UUID FromString(string name) => new UUID(System.Guid.Parse(name));

    public override string ToString() => _value.ToString();
}
