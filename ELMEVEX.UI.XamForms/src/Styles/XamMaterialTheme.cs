/*
 * Defines a material-style light theme for Xamarin.Forms that also serves as the dark variant's
 * base. Virtual color properties supply the palette, ResolveColor maps '@'-prefixed names onto
 * them, and Apply writes those colors into the application's resource dictionary under the same
 * names. On the first apply it also adds implicit styles whose setters use DynamicResource on
 * those names. Later applies only overwrite the color entries, and every styled element picks up
 * the new values. Subclasses change the palette by overriding the color properties and IsDark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FenraNix.UI.XamForms;
using FenraNix.UI.XamForms.Extensions;
using FenraNix.UI.Styles;

namespace ELMEVEX.UI.XamForms.Styles
{
    public class XamMaterialTheme : UITheme
    {
        /// <summary>
        /// Chooses which color keys input controls and the activity indicator reference; it is read
        /// only while CreateStyles runs, which happens on the first apply.
        /// </summary>
        protected virtual bool IsDark => false;
        /// <summary>
        /// Light palette values; ResolveColor returns each one for its '@' name, and Apply copies
        /// them into application resources.
        /// </summary>
        protected virtual StyleColor PrimaryColor => StyleColor.FromRgb(0x03, 0xA9, 0xF4);

        protected virtual StyleColor LightPrimaryColor => StyleColor.FromRgb(0xB3, 0xE5, 0xFC);

        protected virtual StyleColor DarkPrimaryColor => StyleColor.FromRgb(0x02, 0x88, 0xD1);

        protected virtual StyleColor PrimaryTextColor => StyleColor.FromRgb(0x21, 0x21, 0x21);
        
        protected virtual StyleColor SecondaryTextColor => StyleColor.FromRgb(0x75, 0x75, 0x75);

        protected virtual StyleColor TextColor => StyleColor.FromRgb(0xFF, 0xFF, 0xFF);

        protected virtual StyleColor AccentColor => StyleColor.FromRgb(0xFF, 0xC1, 0x07);


        protected virtual StyleColor DividerColor => StyleColor.FromRgb(0xBD, 0xBD, 0xBD);

        protected virtual StyleColor BackgroundColor => StyleColor.FromRgb(0xFA, 0xFA, 0xFA);

        protected virtual StyleColor ModalBackgroundColor => StyleColor.FromRgb(0xFA, 0xFA, 0xFA);

        protected virtual StyleColor LinkColor => StyleColor.FromRgb(0x02, 0x88, 0xD1);


        public XamMaterialTheme() : this("Material")
        {
        }

        /// <summary>
        /// Each instance passes a new BasicTheme to the base along with its name; the public
        /// constructor uses "Material".
        /// </summary>
        protected XamMaterialTheme(string name) : base(name, new BasicTheme())
        {
        }

        /// <summary>
        /// The switch is exact and case-sensitive, so any other name, including a known one in
        /// different case, goes to the base UITheme's ResolveColor.
        /// </summary>
        public override StyleColor ResolveColor(string colorName)
        {
            switch (colorName)
            {
                case "@primary":
                    return PrimaryColor;
                case "@primary-light":
                    return LightPrimaryColor;
                case "@primary-dark":
                    return DarkPrimaryColor;
                case "@primary-text":
                    return PrimaryTextColor;
                case "@secondary-text":
                    return SecondaryTextColor;
                case "@text":
                    return TextColor;
                case "@accent":
                    return AccentColor;
                case "@divider":
                    return DividerColor;
                case "@background":
                    return BackgroundColor;
                case "@modal-background":
                    return ModalBackgroundColor;
                case "@link":
                    return LinkColor;
                default:
                    return base.ResolveColor(colorName);
            }
        }

        /// <summary>
        /// The resolver argument, not this instance, supplies the colors written to resources,
        /// while the styles always come from this instance's CreateStyles.
        /// </summary>
        protected override void Apply(UITheme resolver)
        {
            base.Apply(resolver);

            // All resource work below is skipped when Application.Current is null; only the base
            // apply has run by then.
            var application = Xamarin.Forms.Application.Current;
            if (ReferenceEquals(application, null))
                return;


            var target = application.Resources;

            bool firstTime = true;

            // A missing dictionary is created and assigned, and a brand-new dictionary always
            // needs the styles.
            if (ReferenceEquals(target, null))
                application.Resources = target = new ResourceDictionary();
            else
                firstTime = !target.Values.Any(x => (x is Style && ((Style)x).TargetType == typeof(NavigationPage)));

            // Every apply rewrites each key with the resolver's color converted by ToColor, and
            // the DynamicResource setters then show the new value. Every name used by a
            // DynamicResource in CreateStyles appears here; a name added there without an entry
            // here has no resource to bind to.
            string[] queryColors = new[] { "@primary", "@primary-light", "@primary-dark", "@primary-text", "@secondary-text", "@text", "@accent", "@divider", "@background", "@modal-background", "@link" };
            foreach (var name in queryColors)
                target[name] = resolver.ResolveColor(name).ToColor();

            // Styles are added once, so a later apply with another theme leaves them in place, and
            // the IsDark-based key choices made at the first apply persist.
            if (firstTime)
            {
                foreach (var x in CreateStyles())
                    target.Add(x);
            }
        }

        /// <summary>
        /// Lazy iterator: the styles, including the platform check, are built while Apply
        /// enumerates them. Each one becomes an implicit style keyed by its target type when added
        /// to the dictionary.
        /// </summary>
        IEnumerable<Style> CreateStyles()
        {
            // ApplyToDerivedTypes true lets this reach subclasses, so a ContentPage gets the
            // '@background' color.
            yield return new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource("@background")
                    }
                }
            };

            // The navigation bar background follows '@primary' and its title text follows '@text'.
            yield return new Style(typeof(NavigationPage))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {   
                        new Setter
                        {
                            Property = NavigationPage.BarBackgroundColorProperty,
                            Value = new DynamicResource("@primary")
                        },
                        new Setter
                        {
                            Property = NavigationPage.BarTextColorProperty,
                            Value = new DynamicResource("@text")
                        }
             
                }
            };

            // TabbedPage's own implicit style is found before the Page style, which is then not
            // used, so the background setter is repeated here.
            yield return new Style(typeof(TabbedPage))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                        new Setter
                        {
                            Property = VisualElement.BackgroundColorProperty,
                            Value = new DynamicResource("@background")
                        },
                        new Setter
                        {
                            Property = TabbedPage.BarBackgroundColorProperty,
                            Value = new DynamicResource("@primary")
                        },
                        new Setter
                        {
                            Property = TabbedPage.BarTextColorProperty,
                            Value = new DynamicResource("@text")
                        }
                }
            };

    
            // Labels, and types derived from Label, default to '@secondary-text'.
            yield return new Style(typeof(Label))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = new DynamicResource("@secondary-text")
                    },
                }
            };

            // With ApplyToDerivedTypes false this matches exact Button instances only, which is
            // why ButtonControl gets its own style below.
            yield return new Style(typeof(Button))
            {
                ApplyToDerivedTypes = false,
                Setters =
                {
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = new DynamicResource("@secondary-text")
                    },
                }
            };

            // ButtonControl text uses '@link' on iOS and '@secondary-text' elsewhere; the platform
            // is read when enumeration reaches this point.
            if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios)
            {
                yield return new Style(typeof(FenraNix.UI.XamForms.Controls.Common.ButtonControl))
                {
                    ApplyToDerivedTypes = false,
                    Setters =
                {
                     new Setter
                        {
                            Property = Button.TextColorProperty,
                            Value = new DynamicResource("@link")
                        },
                }
                };
            }
            else
            {
                yield return new Style(typeof(FenraNix.UI.XamForms.Controls.Common.ButtonControl))
                {
                    ApplyToDerivedTypes = false,
                    Setters =
                {
                     new Setter
                        {
                            Property = Button.TextColorProperty,
                            Value = new DynamicResource("@secondary-text")
                        },
                }
                };
            }

            // The floating action button's style (a button's text colour and colour) was written for 008's FloatingActionButtonControl,
            // a ButtonControl; the built one (005) is a Frame that AppBottomMenu colours itself, so the style has no control here.

            yield return new Style(typeof(SearchBar))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        // Input controls show typed text in '@primary-text' in the light theme and
                        // in '@secondary-text' when dark, while placeholders and the cancel button
                        // always use '@secondary-text'.
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource("@background")
                    },
                     new Setter
                    {
                        Property = SearchBar.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                     new Setter
                    {
                        Property = SearchBar.PlaceholderColorProperty,
                        Value = new DynamicResource("@secondary-text")
                    },
                     new Setter
                    {
                        Property = SearchBar.CancelButtonColorProperty,
                        Value = new DynamicResource("@secondary-text")
                    },
                }
            };

            // Entry follows the same text and placeholder rule as SearchBar.
            yield return new Style(typeof(Entry))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                     new Setter
                    {
                        Property = Entry.PlaceholderColorProperty,
                        Value = new DynamicResource("@secondary-text")
                    },
                }
            };

            yield return new Style(typeof(Editor))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = Editor.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                }
            };

            yield return new Style(typeof(Picker))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = Picker.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                }
            };
            yield return new Style(typeof(DatePicker))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = DatePicker.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                }
            };
            yield return new Style(typeof(TimePicker))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = TimePicker.TextColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary-text")
                    },
                }
            };

            // Lists take the page background and '@divider' separators.
            yield return new Style(typeof(ListView))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource("@background")
                    },
                     new Setter
                    {
                        Property = ListView.SeparatorColorProperty,
                        Value = new DynamicResource("@divider")
                    },
                }
            };

            // Frames use '@modal-background', which equals '@background' in the light palette but
            // is lighter than it in the dark one.
            yield return new Style(typeof(Frame))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource("@modal-background")
                    },
                }
            };

            // The activity indicator is '@primary' in the light theme and '@secondary-text' when
            // dark.
            yield return new Style(typeof(ActivityIndicator))
            {
                ApplyToDerivedTypes = true,
                Setters =
                {
                     new Setter
                    {
                        Property = ActivityIndicator.ColorProperty,
                        Value = IsDark? new DynamicResource("@secondary-text") : new DynamicResource("@primary")
                    },
                }
            };
        }

      

    }
}
