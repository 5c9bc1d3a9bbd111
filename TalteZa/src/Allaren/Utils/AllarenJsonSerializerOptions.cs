namespace Allaren.Utils
{
    /// <summary>
    /// How <see cref="AllarenJsonSerializer"/> writes and reads JSON (the defaults: compact, read-only properties written,
    /// nulls and defaults written, type names where the declared type differs, no references).
    /// </summary>
    public class AllarenJsonSerializerOptions
    {
        public bool IgnoreReadOnlyProperties { get; set; }

        public bool IgnoreAndPopulateDefaultValues { get; set; }

        public bool WriteIndented { get; set; }

        public bool IgnoreNullValues { get; set; }

        public bool IgnoreTypeNames { get; set; }

        public bool EnableJsonbSupport { get; set; }

        public bool EnableReferences { get; set; }

        public AllarenJsonSerializer.TypeResolverDelegate CustomTypeResolver { get; set; }
    }
}
