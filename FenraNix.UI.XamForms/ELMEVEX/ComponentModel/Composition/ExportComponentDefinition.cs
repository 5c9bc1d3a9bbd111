namespace ELMEVEX.ComponentModel.Composition
{
    using System;

    /// <summary>
    /// An exported part: the class that an Export attribute marks, the contract it is exported under and its location
    /// (an address that names the part, so that the app can tell its windows and commands apart).
    /// </summary>
    public class ExportComponentDefinition
    {
        public const string UriScheme = "export";

        public ExportComponentDefinition(Type contractType, string contractName, Type partType)
        {
            ContractType = contractType ?? throw new ArgumentNullException(nameof(contractType));
            ContractName = contractName ?? string.Empty;
            PartType = partType ?? throw new ArgumentNullException(nameof(partType));
            Location = GetDefaultUri(contractType, contractName, partType);
        }

        public Type ContractType { get; }
        public string ContractName { get; }
        public Type PartType { get; }
        public Uri Location { get; }

        /// <summary>export://{contract type}/{part type}[?{contract name}]</summary>
        public static Uri GetDefaultUri(Type contractType, string contractName, Type partType)
        {
            var uri = UriScheme + "://" + Uri.EscapeDataString(contractType.FullName) + "/" + Uri.EscapeDataString(partType.FullName);
            if (!string.IsNullOrEmpty(contractName))
                uri += "?" + Uri.EscapeDataString(contractName);
            return new Uri(uri);
        }

        public override string ToString() => Location.ToString();
    }
}
