/*
 * Supplies the flag commands shown in the right-hand "Flagi" group of an event form, each reading
 * and usually toggling a property of the Event reached through the injected EventGeneralVM. Each
 * command has companion methods, named in IconMethod and DisplayNameMethod or prefixed with Can,
 * that compute its icon, label and availability from the current model state. The toggling actions
 * return early when the event's Kind marks that flag read-only, so the click changes nothing.
 * Nullable flags are read with GetValueOrDefault or compared with true, so a null flag behaves as
 * false throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.UI;
using Vendo.API.DTO.CRM;
using Allaren.Utils;
using Vendo.B2B.ViewModels;
using Allaren.Modules;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventIconsController
    {
        /// <summary>
        /// Every member goes through Model, which dereferences VM, so nothing here can be evaluated
        /// before injection sets this property.
        /// </summary>
        [UIInject]
        public EventGeneralVM VM { get; set; }

        public Event Model
        {
            get { return VM.Model; }
        }

        #region Group: Flags

        /// <summary>
        /// Group header property; its returned text is the group caption that the flag commands
        /// below reference by the name "GroupFlags".
        /// </summary>
        [UILayout(28, Order = 10000000)]
        [UIGroup]
        public string GroupFlags
        {
            get { return "Flagi"; }
        }

        #region NotRead

        /// <summary>
        /// The action body is empty, so this command acts only as an indicator, with its visibility
        /// driven by CanNotRead.
        /// </summary>
        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 33)]
        [UIIcon(typeof(AppIcons), "Email")]
        [DisplayName("Nie odczytane")]
        public void NotRead()
        { }
        /// <summary>
        /// Available only for mail kinds whose MailWasRead is false or null; Model.Kind must not be
        /// null here.
        /// </summary>
        public IUICommandStatus CanNotRead()
        {
            return UICommandStatus.CreateAbsolute(Model.Kind.IsMail == true && Model.MailWasRead != true);
        }

        #endregion
        #region B2B

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 40,
                   IconMethod = nameof(B2BIcon), DisplayNameMethod = nameof(B2BName))]
        [DisplayName("B2B")]
        public void B2B()
        {
            // A null IsOnB2B counts as false, so the first toggle on a null value sets it to true.
            Model.IsOnB2B = !Model.IsOnB2B.GetValueOrDefault();
        }
        /// <summary>
        /// Returns UnavailableHidden regardless of model state.
        /// </summary>
        public IUICommandStatus CanB2B()
        {
            return UICommandStatus.UnavailableHidden;
        }

        public object B2BIcon()
        {
            // A red globe is shown when IsOnB2B is false or null and a plain globe when it is
            // true; the object cast lets both branches of the conditional share one type.
            return Model.IsOnB2B != true
                ? new UIIconWithColor(AwesomeIcons.Globe, UIColors.Red)
                : (object)AwesomeIcons.Globe;
        }

        public string B2BName()
        {
            return Model.IsOnB2B != true
                ? "Brak B2B"
                : "Występuje na B2B";
        }

        #endregion

        #region Kind

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 51,
                   IconMethod = nameof(KindIcon), DisplayNameMethod = nameof(KindName))]
        public void Kind() { }

        public object KindIcon()
        {
            // Falls back to CalendarAlt both when the kind has no icon name and when
            // AppIcons.GetIcon returns null for that name.
            if (string.IsNullOrEmpty(Model.Kind.IconName))
                return AwesomeIcons.CalendarAlt;

            return AppIcons.GetIcon(Model.Kind.IconName) ?? AwesomeIcons.CalendarAlt;
        }

        public string KindName()
        {
            // Passes WindowName, Name and Code to DataHelper.FirstNotNullOrEmpty in that order of
            // preference.
            return DataHelper.FirstNotNullOrEmpty(Model.Kind.WindowName, Model.Kind.Name, Model.Kind.Code);
        }

        #endregion
        #region Important

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 57,
                   IconMethod = nameof(ImportantIcon), DisplayNameMethod = nameof(ImportantName))]
        public void Important()
        {
            // The kind can lock this flag; when FlagIsImportantReadOnly is set, the click leaves
            // IsImportant unchanged.
            if (Model.Kind.FlagIsImportantReadOnly)
                return;

            Model.IsImportant = !Model.IsImportant.GetValueOrDefault();
        }

        public object ImportantIcon()
        {
            // Not important (false or null) shows a yellow flag; important shows a red one.
            return Model.IsImportant != true
                ? new UIIconWithColor(AwesomeIcons.FlagAlt, UIColors.Yellow)
                : (object)new UIIconWithColor(AwesomeIcons.FlagAlt, UIColors.Red);
        }

        public string ImportantName()
        {
            return Model.IsImportant != true
                ? "Normalne"
                : "Ważne";
        }

        #endregion
        #region FixedTime

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 69,
                   IconMethod = nameof(FixedDateTimeIcon), DisplayNameMethod = nameof(FixedDateTimeName))]
        public void FixedDateTime()
        {
            // When FlagIsDynamicReadOnly is set, IsFixedDateTime stays as it is.
            if (Model.Kind.FlagIsDynamicReadOnly)
                return;

            Model.IsFixedDateTime = !Model.IsFixedDateTime.GetValueOrDefault();
        }

        public object FixedDateTimeIcon()
        {
            // Only an explicit true shows the clock; false and null both show CalendarTimes.
            return Model.IsFixedDateTime == true ? AwesomeIcons.Clock : AwesomeIcons.CalendarTimes;
        }

        public string FixedDateTimeName()
        {
            return Model.IsFixedDateTime != true
                ? "O dowolnej godzinie"
                : "O ustalonej dacie i godzinie";
        }

        #endregion
        #region Confirmed

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 81,
                   IconMethod = nameof(ConfirmedIcon), DisplayNameMethod = nameof(ConfirmedName))]
        public void Confirmed()
        {
            // When FlagIsConfirmedReadOnly is set, IsConfirmed stays as it is.
            if (Model.Kind.FlagIsConfirmedReadOnly)
                return;

            Model.IsConfirmed = !Model.IsConfirmed.GetValueOrDefault();
        }

        public object ConfirmedIcon()
        {
            // Unconfirmed, including null, shows a yellow warning triangle; confirmed shows a
            // green shield.
            return Model.IsConfirmed != true
                ? new UIIconWithColor(AwesomeIcons.ExclamationTriangle, UIColors.Yellow)
                : (object)new UIIconWithColor(AwesomeIcons.ShieldCheck, UIColors.Green);
        }

        public string ConfirmedName()
        {
            return Model.IsConfirmed != true
                ? "Niepotwierdzone"
                : "Potwierdzone";
        }

        #endregion
        #region InPerson

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 93,
                   IconMethod = nameof(PersonIcon), DisplayNameMethod = nameof(PersonName))]
        public void InPerson()
        {
            // When FlagIsInPersonReadOnly is set, IsInPerson stays as it is.
            if (Model.Kind.FlagIsInPersonReadOnly)
                return;

            Model.IsInPerson = !Model.IsInPerson.GetValueOrDefault();
        }

        public object PersonIcon()
        {
            // False or null shows a phone icon; true shows a green user icon.
            return Model.IsInPerson != true
                ? (object)AwesomeIcons.Phone
                : new UIIconWithColor(AwesomeIcons.User, UIColors.Green);
        }

        public string PersonName()
        {
            return Model.IsInPerson != true
                ? "Telefoniczne"
                : "Osobiste";
        }

        #endregion
        #region Away

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 105,
                   IconMethod = nameof(AwayIcon), DisplayNameMethod = nameof(AwayName))]
        public void Away()
        {
            // When FlagIsAwayReadOnly is set, IsAway stays as it is.
            if (Model.Kind.FlagIsAwayReadOnly)
                return;

            Model.IsAway = !Model.IsAway.GetValueOrDefault();
        }

        public object AwayIcon()
        {
            // True shows a car, false or null a building.
            return Model.IsAway == true ? AwesomeIcons.CarSide : AwesomeIcons.Building;
        }

        public string AwayName()
        {
            return Model.IsAway != true
                ? "Lokalne"
                : "Wyjazdowe";
        }

        #endregion
        #region OrderStructure

        [UIGroup("GroupFlags")]
        [UICommand(UICommandSection.Right,
                   UIKey.None, 117,
                   IconMethod = nameof(OrderStructureIcon), DisplayNameMethod = nameof(OrderStructureName))]
        public void OrderStructure()
        {
        }

        public IUICommandStatus CanOrderStructure()
        {
            // Events without an OrderId hide this command entirely.
            if (Model.OrderId == null)
                return UICommandStatus.UnavailableHidden;

            return UICommandStatus.Available;
        }

        public object OrderStructureIcon()
        {
            // IsInOrderStructure is negated directly, without a null check, so it is read as a
            // plain boolean here.
            return !Model.IsInOrderStructure
                ? (object)AwesomeIcons.ProjectDiagram
                : new UIIconWithColor(AwesomeIcons.ProjectDiagram, UIColors.Green);
        }

        public string OrderStructureName()
        {
            return !Model.IsInOrderStructure
                ? "Poza strukturą zlecenia"
                : "W strukturze zlecenia";
        }

        #endregion

        /// <summary>
        /// Uses reflection to list the public instance methods declared on this class that carry a
        /// UICommandAttribute, sorted by the attribute's Order, returning their names. Icon, name
        /// and Can- companions have no such attribute, so they are left out.
        /// </summary>
        private static List<String> CreateCommands()
        {
            return typeof(EventIconsController).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                                               .Select(m => new { m, a = m.GetCustomAttributes<UICommandAttribute>()?.FirstOrDefault() })
                                               .Where(a => a.a != null)
                                               .OrderBy(a => a.a.Order)
                                               .Select(a => a.m.Name)
                                               .ToList();
        }

        #endregion
    }
}
