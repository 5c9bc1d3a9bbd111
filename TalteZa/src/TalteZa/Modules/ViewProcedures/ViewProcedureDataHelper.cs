/*
 * Computes structural hash codes for views and their elements and builds the request object a view
 * sends to the server. An element's hash mixes its identity, layout and style, plus list column
 * definitions, so ViewProcedureData can recognise the same element in a later response; a view's
 * hash folds its elements' hashes in order. GetQuery stamps each request with the current device's
 * name and platform.
 */
using System.ComponentModel.DataAnnotations;
using Plugin.DeviceInfo;
using Allaren.API.DTO;
using Allaren.API.DTO.Interfejsy;

namespace TalteZa.Modules.ViewProcedures
{
    public static class ViewProcedureDataHelper
    {
        public static int GetViewHashCode(WidokDTO view)
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // context.
            unchecked
            {
                var result = 0;
                if (view.Elementy != null)
                {
                    foreach (var element in view.Elementy)
                    {
                        // Order matters: for element hashes h1 then h2 the result is (h1 * 653) ^
                        // h2, which swapping the elements would change. A null or empty element
                        // list gives 0.
                        result = (result * 653) ^ GetElementHashCode(element);
                    }
                }
                return result;
            }
        }

        public static int GetElementHashCode(WidokElementDTO element)
        {
            int GetHashCodeIfNotNull(string value) => value == null ? 0 : value.GetHashCode();
            unchecked
            {
                // Each step multiplies the running hash by 397 and XORs in the next field, so
                // field order affects the result; null strings contribute 0.
                int hashCode = (element.ID != null ? element.ID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ element.Typ.GetHashCode();
                hashCode = (hashCode * 397) ^ (element.TylkoDoOdczytu).GetHashCode();
                hashCode = (hashCode * 397) ^ (element.PolePowiazane).GetHashCode();
                hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(element.Odnosnik);
                hashCode = (hashCode * 397) ^ element.Kolumna.GetHashCode();
                hashCode = (hashCode * 397) ^ element.Wiersz.GetHashCode();
                hashCode = (hashCode * 397) ^ element.Szerokosc.GetHashCode();
                hashCode = (hashCode * 397) ^ element.SzerokoscTyp.GetHashCode();

                // The value takes part only for Edycja elements, so other types keep the same hash
                // when only their value changes, which lets RefreshValues match them.
                if (element.Typ == WidokElementTyp.Edycja && element.Wartosc != null)
                {
                    hashCode = (hashCode * 397) ^ element.Wartosc.GetHashCode();
                }

                if (element.Typ == WidokElementTyp.Lista)
                {
                    // For list elements Dane and its Kolumny must be non-null; each column's
                    // identity, visibility, format, position, name, type and style feed the hash,
                    // so a changed column layout counts as a different element.
                    hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(element.Dane.KluczKolumnaID);
                    hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(element.Dane.NazwaKolumnaID);
                    foreach (var column in element.Dane.Kolumny)
                    {
                        hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(column.ID);
                        hashCode = (hashCode * 397) ^ column.CzyWidoczna.GetHashCode();
                        hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(column.Format);
                        hashCode = (hashCode * 397) ^ column.Indeks.GetHashCode();
                        hashCode = (hashCode * 397) ^ GetHashCodeIfNotNull(column.Nazwa);
                        hashCode = (hashCode * 397) ^ column.Typ.GetHashCode();
                        if (column.Styl != null)
                        {
                            hashCode = (hashCode * 397) ^ column.Styl.TloKolor.GetHashCode();
                            hashCode = (hashCode * 397) ^ column.Styl.CzcionkaKolor.GetHashCode();
                            if (column.Styl.CzcionkaPogrubienie != null)
                            {
                                hashCode = (hashCode * 397) ^ column.Styl.CzcionkaPogrubienie.Value.GetHashCode();
                            }
                        }
                    }
                }

                // Style is optional; when it is absent, no colour or weight data is mixed in.
                if (element.Styl != null)
                {
                    hashCode = (hashCode * 397) ^ element.Styl.TloKolor.GetHashCode();
                    hashCode = (hashCode * 397) ^ element.Styl.CzcionkaKolor.GetHashCode();
                    if (element.Styl.CzcionkaPogrubienie != null)
                    {
                        hashCode = (hashCode * 397) ^ element.Styl.CzcionkaPogrubienie.Value.GetHashCode();
                    }
                }

                return hashCode;
            }
        }

        public static WidokZapytanieDTO GetQuery(string address, KluczWartoscDTO[] context = null, string action = null, KluczWartoscDTO[] data = null, string formElementFocused = null)
        {
            // Device name and platform are read from CrossDeviceInfo.Current on every call, and
            // the device type is always Podreczne.
            return new WidokZapytanieDTO()
            {
                Adres = address,
                Kontekst = context,
                Akcja = action,
                DaneFormularza = data,
                AktywnyElementFormularza = formElementFocused,
                UrzadzenieModel = CrossDeviceInfo.Current.DeviceName,
                UrzadzenieSystem = CrossDeviceInfo.Current.Platform.ToString(),
                UrzadzenieTyp = UrzadzenieTyp.Podreczne
            };
        }
    }
}
