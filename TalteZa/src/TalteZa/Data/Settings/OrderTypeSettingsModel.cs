/*
 * Per-order-type list settings: optional sort column and direction, plus a display name.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Settings
{
    public class OrderTypeSettingsModel
    {
        public EOrderType Type { get; set; }
        public OrderSortColumn? SortColumn { get; set; }
        public bool SortDescending { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// True when Type holds an integer with no named EOrderType member, for example a value
        /// cast from a number.
        /// </summary>
        public bool IsCustom => !Enum.IsDefined(typeof(EOrderType), Type);
    }
}
