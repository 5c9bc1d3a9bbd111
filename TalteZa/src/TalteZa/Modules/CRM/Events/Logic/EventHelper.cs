/*
 * Maps an event's realization state to a display colour: done events get dark green, cancelled
 * ones light grey, and to-do or any unlisted state falls back to the caller's colour.
 */
using ELMEVEX.UI;
using ELMEVEX.Utils;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Modules.CRM.Events.Logic
{
    public static class EventHelper
    {
        public static StyleColor GetStyleColor(ZdarzenieStanRealizacji realizationState, StyleColor defaultStyleColor)
        {
            switch (realizationState)
            {
                   case ZdarzenieStanRealizacji.Done:
                    return AppColors.DarkGreen;

                case ZdarzenieStanRealizacji.Canceled:
                    return AppColors.LightGrey;

                case ZdarzenieStanRealizacji.ToDo:
                default:
                    return defaultStyleColor;
            }
        }

    }
}
