namespace Allaren.Utils
{
    /// <summary>
    /// One name=value parameter of a query string (<see cref="HttpValueCollection"/>).
    /// </summary>
    public class HttpValue
    {
        public HttpValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
