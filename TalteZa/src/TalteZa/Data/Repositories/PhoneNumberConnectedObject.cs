/*
 * Holds a record found for a phone number and the object it is connected to, and builds display
 * names from the record type. ContactName and CompanyName switch on EType and throw
 * NotSupportedException for types outside the five listed; DisplayName combines the two.
 */
namespace TalteZa.Data.Repositories
{
    using System;
    using Vendo.API.DTO;
    using Allaren.Logic;

    public class PhoneNumberConnectedObject
    {
        public int Id { get; set; }

        public int? Type { get; set; }

        /// <summary>
        /// Casting a null Type throws InvalidOperationException, and every name property below
        /// reads this.
        /// </summary>
        public TypDanychRekordu EType => (TypDanychRekordu)Type;

        public string Name { get; set; }

        public int? ConnectedObjectId { get; set; }

        public string ConnectedObjectName { get; set; }

        public int? ConnectedObjectType { get; set; }

        public TypDanychRekordu? EConnectedObjectType => (TypDanychRekordu?)ConnectedObjectType;

        /// <summary>
        /// Equal names are shown once; otherwise the result is, for example, "Acme - Jan Kowal".
        /// </summary>
        public string DisplayName => CompanyName == ContactName ? ContactName : $"{CompanyName} - {ContactName}";
        public string ContactName
        {
            get
            {
                switch (EType)
                {
                    case TypDanychRekordu.Kontakt:
                    case TypDanychRekordu.KontaktOsoba:
                    case TypDanychRekordu.Kontrahent:
                    case TypDanychRekordu.PRACOWNIK:
                    case TypDanychRekordu.KontaktBezFirmy: return Name;
                    default: throw new NotSupportedException();
                }
            }
        }

        public string CompanyName
        {
            get
            {
                switch (EType)
                {
                    case TypDanychRekordu.Kontrahent: return Name;
                    case TypDanychRekordu.PRACOWNIK:
                    case TypDanychRekordu.KontaktBezFirmy: return ProfileManager.Instance.Profile.CompanyName;
                    // Kontakt falls back to Name when there is no connected name, while
                    // KontaktOsoba returns ConnectedObjectName even when it is null.
                    case TypDanychRekordu.Kontakt: return ConnectedObjectName ?? Name;
                    case TypDanychRekordu.KontaktOsoba: return ConnectedObjectName;
                    default: throw new NotSupportedException();
                }
            }
        }
    }
}
