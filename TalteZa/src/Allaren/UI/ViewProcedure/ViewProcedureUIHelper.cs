/*
 * Converts enums and style records from server view descriptions into grid sizes, alignment,
 * element styles, themes and CLR types. Fill and pixel sizes both become star units, so pixel
 * values act as relative weights, while inches become points. The theme is picked from a pair of
 * light and dark variants according to the central dark-mode setting.
 */
using System;
using System.Linq;
using Zalledor.UI;
using ELMEVEX.UI;
using FenraNix.UI.Design;
using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy;
using TalteZa.Data.Settings;
using Allaren.Styles;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using static ELMEVEX.Utils.DataHelper;
using static FenraNix.UI.UIManager;

namespace Allaren.UI.ViewProcedure
{
    public static class ViewProcedureUIHelper
    {
        /// <summary>
        /// Piksele becomes a star weight, not a fixed width: 3 gives Star 3, and 0 or a negative
        /// value gives Star 1. Cale passes the value unchanged as points. Any other type throws
        /// NotSupportedException.
        /// </summary>
        public static UIGridLayoutModel.ColumnDefinition GetColumnDefinition(RozmiarTyp type, int value)
        {
            switch (type)
            {
                case RozmiarTyp.Wypelnienie:
                    return new UIGridLayoutModel.ColumnDefinition(GridUnitType.Star, 1);

                case RozmiarTyp.Piksele:
                    return new UIGridLayoutModel.ColumnDefinition(GridUnitType.Star, value <= 0 ? 1 : value);

                case RozmiarTyp.Cale:
                    return new UIGridLayoutModel.ColumnDefinition(GridUnitType.Points, value);

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same mapping as GetColumnDefinition, applied to rows.
        /// </summary>
        public static UIGridLayoutModel.RowDefinition GetRowDefinition(RozmiarTyp type, int value)
        {
            switch (type)
            {
                case RozmiarTyp.Wypelnienie:
                    return new UIGridLayoutModel.RowDefinition(GridUnitType.Star, 1);

                case RozmiarTyp.Piksele:
                    return new UIGridLayoutModel.RowDefinition(GridUnitType.Star, value <= 0 ? 1 : value);

                case RozmiarTyp.Cale:
                    return new UIGridLayoutModel.RowDefinition(GridUnitType.Points, value);

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Any value not listed falls back to Start.
        /// </summary>
        public static LayoutOptions GetAlignment(WyrownanieTyp x)
        {
            switch (x)
            {
                case WyrownanieTyp.Poczatek:
                    return LayoutOptions.Start;

                case WyrownanieTyp.Koniec:
                    return LayoutOptions.End;

                case WyrownanieTyp.Srodek:
                    return LayoutOptions.Center;

                default:
                    return LayoutOptions.Start;
            }
        }

        /// <summary>
        /// A null style gives a default UIElementStyle. Bold is applied only when the flag is
        /// exactly true; null or false leaves the font unset.
        /// </summary>
        public static UIElementStyle GetStyle(WidokElementStylDTO style)
        {
            var result = new UIElementStyle();

            if (style == null)
            {
                return result;
            }

            if (style.CzcionkaPogrubienie == true)
            {
                result.Font = UIStyleManager.Body1Font.With(FontWeight.Bold);
            }
            result.Color = GetColor(style.CzcionkaKolor);
            result.BackgroundColor = GetBackGroundColor(style.TloKolor);

            return result;
        }

        /// <summary>
        /// Text colors: None and unknown values map to the default color.
        /// </summary>
        public static StyleColor GetColor(VendoColorName color)
        {
            switch (color)
            {
                case VendoColorName.None:
                    return StyleColor.Default;

                case VendoColorName.Primary:
                    return UIStyleManager.PrimaryTextColor;

                case VendoColorName.Secondary:
                    return UIStyleManager.SecondaryTextColor;

                case VendoColorName.Success:
                    return AppColors.Success;

                case VendoColorName.Danger:
                    return AppColors.Danger;

                case VendoColorName.Warning:
                    return AppColors.Warning;

                case VendoColorName.Info:
                    return AppColors.Info;

                default:
                    return StyleColor.Default;
            }
        }

        /// <summary>
        /// Differs from GetColor only for Primary, which uses the primary color rather than the
        /// primary text color; Secondary still maps to the secondary text color.
        /// </summary>
        public static StyleColor GetBackGroundColor(VendoColorName color)
        {
            switch (color)
            {
                case VendoColorName.None:
                    return StyleColor.Default;

                case VendoColorName.Primary:
                    return UIStyleManager.PrimaryColor;

                case VendoColorName.Secondary:
                    return UIStyleManager.SecondaryTextColor;

                case VendoColorName.Success:
                    return AppColors.Success;

                case VendoColorName.Danger:
                    return AppColors.Danger;

                case VendoColorName.Warning:
                    return AppColors.Warning;

                case VendoColorName.Info:
                    return AppColors.Info;

                default:
                    return StyleColor.Default;
            }
        }

        /// <summary>
        /// The theme is assigned only when one was found and it differs from the current theme, so
        /// repeated calls with the same color leave it alone.
        /// </summary>
        public static void SwitchTheme(WidokMotywKolor color)
        {
            var tm = UIPlatform.Current.ThemeManager;

            var theme = GetTheme(tm, color);

            if (theme != null && tm.CurrentTheme != theme)
            {
                tm.CurrentTheme = theme;
            }
        }

        /// <summary>
        /// The dark variant is chosen when dark mode is on. Domyslny and any unlisted value use the
        /// blue pair. Returns null when the manager has no matching theme.
        /// </summary>
        private static UITheme GetTheme(FenraNix.UI.UIThemeManager tm, WidokMotywKolor color)
        {
            var dm = CentralSettingsManager.IsDarkMode;

            switch (color)
            {
                case WidokMotywKolor.Szary:
                    return tm.Themes.FirstOrDefault(x => dm ? x is DarkGreyTheme : x is GreyTheme);

                case WidokMotywKolor.Indygo:
                    return tm.Themes.FirstOrDefault(x => dm ? x is DarkIndigoTheme : x is IndigoTheme);

                case WidokMotywKolor.SzaroNiebieski:
                    return tm.Themes.FirstOrDefault(x => dm ? x is DarkBlueGreyTheme : x is BlueGreyTheme);

                case WidokMotywKolor.Domyslny:
                case WidokMotywKolor.Niebieski:
                default:
                    return tm.Themes.FirstOrDefault(x => dm ? x is DarkBlueTheme : x is BlueTheme);
            }
        }

        /// <summary>
        /// Kwota maps to string rather than a number, Liczbowy maps to float, and unknown types map
        /// to string.
        /// </summary>
        public static Type GetType(TypDanych dataType)
        {
            switch (dataType)
            {
                case TypDanych.Tekstowy:
                    return typeof(string);

                case TypDanych.Logiczny:
                    return typeof(bool);

                case TypDanych.Liczbowy:
                    return typeof(float);

                case TypDanych.Kwota:
                    return typeof(string);

                case TypDanych.DataCzas:
                    return typeof(DateTime);

                default:
                    return typeof(string);
            }
        }
    }
}
