/*
 * Picks custom view definitions from the current settings according to where they apply. The card
 * and main-list lookups map an entity class to a record type through a fixed table and keep
 * definitions for that type. They then keep those whose context is null or is CP for cards, or LG
 * for main lists, so a null context appears in both. Menu definitions have neither a record type
 * nor a context. Each method returns null when settings hold no definitions. The entity lookups
 * also return null for classes not in the table, so callers must handle null as distinct from an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Program.TalteZa;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.CRM;

namespace TalteZa.Modules.CustomViews
{
    public static class CustomViewHelper
    {
        /// <summary>
        /// Keys are compared as exact types, so a subclass of one of these entities is not found by
        /// ContainsKey.
        /// </summary>
        static readonly Dictionary<Type, TypDanychRekordu> s_entitiesToentitiesTypes = new Dictionary<Type, TypDanychRekordu>
        {
            { typeof(Document), TypDanychRekordu.DokHandlowy },
            { typeof(DocumentPosition), TypDanychRekordu.ElementDoc },
            { typeof(Client), TypDanychRekordu.Kontrahent },
            { typeof(ClientPerson), TypDanychRekordu.OsobaKontaktowa },
            { typeof(Event), TypDanychRekordu.VendoZdarzenie },
            { typeof(Order), TypDanychRekordu.Zamowienie },
            { typeof(Article), TypDanychRekordu.Towar  }
        };

        /* Metoda zwraca wiązania w kartach po pobraniu konfiguracji z ustawień */

        public static IList<TalteZaWidokDefinicjaDTO> GetCardDefinitions(Type entityType)
        {
            var defs = GetDeinitionByEntity(entityType);

            if (defs == null)
                return null;

            // For Document, definitions with record type DokHandlowy and context null or CP are
            // returned, and those with LG are dropped.
            return defs.Where(x => x.Kontekst == null || x.Kontekst == TalteZaWidokKontekst.CP).ToList();
        }

        /* Metoda zwraca wiązania w głównych listach po pobraniu konfiguracji z ustawień */

        public static IList<TalteZaWidokDefinicjaDTO> GetMainListDefinitions(Type entityType)
        {
            var defs = GetDeinitionByEntity(entityType);

            if (defs == null)
                return null;

            return defs.Where(x => x.Kontekst == null || x.Kontekst == TalteZaWidokKontekst.LG).ToList();
        }

        /* Metoda zwraca wiązania w części widokowej aplikacji po pobraniu konfiguracji z ustawień */

        public static IList<TalteZaWidokDefinicjaDTO> GetMenuDefinitions()
        {
            var defs = SettingsManager.Current.CustomViewDefinition;

            if (defs == null)
                return null;

            // Definitions that have a record type but no context are left out here; they reach
            // both the card and the list lookups for that type instead.
            return defs.Where(x => x.TypDanychRekordu == null && x.Kontekst == null).ToList();
        }

        static IList<TalteZaWidokDefinicjaDTO> GetDeinitionByEntity(Type entityType)
        {
            if (!s_entitiesToentitiesTypes.ContainsKey(entityType))
                return null;

            var recordType = s_entitiesToentitiesTypes[entityType];

            // Settings are read on every call, so a change to CustomViewDefinition takes effect on
            // the next lookup.
            var defs = SettingsManager.Current.CustomViewDefinition;

            if (defs == null)
                return null;

            return defs.Where(x => x.TypDanychRekordu == recordType).ToList();
        }
    }
}
