/*
 * Describes how a model member appears in the UI: display name, description, group path and icon,
 * read from attributes or from static string properties of a resource type. Each getter computes
 * its value on first read and caches it, with a bit in m_flag marking it done. DisplayName,
 * Description and GroupDisplayName try ResourceType first, then fall back to attributes or a label
 * derived from the name. Instances come only from Create, which passes the member through
 * Guard.ArgumentNotNull in the private constructor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using FenraNix.UI.ComponentModel;
using ELMEVEX.Drawing;
using FenraNix.UI.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.UI.XamForms.Utils
{
    public class UIMemberDescriptor : IUIMemberDisplayDescriptor
    {
        /// <summary>
        /// One bit per lazily computed value; a set bit means the matching field holds the final
        /// result, even when that result is null, so a null is not looked up again.
        /// </summary>
        const int FlagCalculatedResourceType = 1;
        const int FlagCalculatedDisplayName = 2;
        const int FlagCalculatedDescription = 4;
        const int FlagCalculatedGroup = 8;
        const int FlagCalculatedGroupDisplayName = 0x10;

        int m_flag;
        string _displayName;
        Type _resourceType;
        string _description;
        string[] _group;
        string[] _groupDisplayName;

        public IMemberDescriptor Member { get; }
        public string Name => Member.Name;
        public Type ResourceType
        {
            get
            {
                if ((m_flag & FlagCalculatedResourceType) == 0)
                {
                    // A UIDisplayAttribute on the member wins; otherwise the one on the member's
                    // component type, inherited attributes included, supplies the resource type.
                    _resourceType = Member.GetAttribute<UIDisplayAttribute>()?.ResourceType ??
                        Member.ComponentType?.GetTypeInfo().GetCustomAttribute<UIDisplayAttribute>(true)?.ResourceType;
                    m_flag |= FlagCalculatedResourceType;
                }

                return _resourceType;
            }
        }

        public string DisplayName
        {
            get
            {
                if ((m_flag & FlagCalculatedDisplayName) == 0)
                {
                    var type = ResourceType;


                    if (type != null)
                    {
                        var att = Member.GetAttribute<UIDisplayAttribute>();
                        // The key is the attribute's ResourceName, else the member name, as picked
                        // by DataHelper.FirstNotNullOrEmpty; withTypeName true tries a key
                        // prefixed with the component type name first.
                        _displayName = GetResourceValue(type, DataHelper.FirstNotNullOrEmpty(att?.ResourceName, Name), true);
                    }

                    // With no resource string, an enum component type uses Description and then a
                    // label made from the name; other members use DisplayNameAttribute and then
                    // the label made from the name.
                    if (_displayName == null)
                    {
                        var t = Member.ComponentType;
                        if (t?.GetTypeInfo().IsEnum == true)
                            _displayName = Description ?? GetDisplayNameFromName(Name);
                        else
                        {
                            var displayName = Member.GetAttribute<DisplayNameAttribute>();
                            if (displayName != null)
                                _displayName = displayName.DisplayName;
                            else
                                _displayName = GetDisplayNameFromName(Name);
                        }
                    }

                    m_flag |= FlagCalculatedDisplayName;
                }

                return _displayName;
            }
        }

        public string Description
        {
            get
            {
                if ((m_flag & FlagCalculatedDescription) == 0)
                {
                    var type = ResourceType;

                    // Resource key is the name plus "_Description": for component type Person and
                    // member Age it tries "Person_Age_Description", then "Age_Description".
                    if (type != null)
                        _description = GetResourceValue(type, Name + "_Description", true);

                    if (_description == null)
                    {
                        var display = Member.GetAttribute<DescriptionAttribute>();
                        if (display != null)
                            _description = display.Description;
                    }

                    m_flag |= FlagCalculatedDescription;
                }

                return _description;
            }
        }

        public string[] Group
        {
            get
            {
                if ((m_flag & FlagCalculatedGroup) == 0)
                {
                    var attribute = Member.GetAttribute<UIGroupAttribute>();
                    // GroupName is split on '/' and empty parts are dropped, so "Main//Address"
                    // becomes ["Main", "Address"]; with no attribute the shared empty array is
                    // returned.
                    _group = attribute?.GroupName.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries) ?? Boxes.EmptyStringArray;

                    m_flag |= FlagCalculatedGroup;
                }

                return _group;
            }
        }

        public string[] GroupDisplayName
        {
            get
            {
                if ((m_flag & FlagCalculatedGroupDisplayName) == 0)
                {
                    var group = Group;
                    // An empty path, or one with any segment IsIdentifier rejects, is returned as
                    // the same array object as Group; only paths made entirely of identifiers are
                    // looked up.
                    if (group.Length == 0 || group.Any(x => !x.IsIdentifier()))
                        _groupDisplayName = group;
                    else
                    {
                        _groupDisplayName = new string[group.Length];

                        for (int i = 0; i < group.Length; i++)
                        {
                            var type = ResourceType;


                            // Segments are looked up without a type prefix; a missing resource
                            // falls back to a label made from the segment name.
                            if (type != null)
                                _groupDisplayName[i] = GetResourceValue(type, group[i], false);

                            if (_groupDisplayName[i] == null)
                                _groupDisplayName[i] = GetDisplayNameFromName(group[i]);
                        }
                    }

                    m_flag |= FlagCalculatedGroupDisplayName;
                }

                return _groupDisplayName;
            }
        }

        private UIMemberDescriptor(IMemberDescriptor member)
        {
            Guard.ArgumentNotNull(member, nameof(member));

            Member = member;
        }

        public object GetImage()
        {
            UIIconAttribute icon = Member.GetAttribute<UIIconAttribute>();
            if (icon == null)
                return null;

            return icon.GetIcon(Name);
        }

        public object GetImage(IImageProvider imageProvider)
        {
            UIIconAttribute icon = Member.GetAttribute<UIIconAttribute>();
            if (icon == null)
                return null;

            // Only an icon with a resource name and no resource type goes through the supplied
            // provider; any other icon uses the attribute's GetIcon with the member name.
            if (icon.ResourceType == null && icon.ResourceName != null && imageProvider != null)
                return imageProvider.GetImage(icon.ResourceName);

            return icon.GetIcon(Name);
        }

        public object GetImage(int size)
        {
            UIIconAttribute icon = Member.GetAttribute<UIIconAttribute>();
            if (icon == null)
                return null;

            return icon.GetIcon(Name);
        }

        string GetResourceValue(Type resourceType, string propertyName, bool withTypeName)
        {
            if (resourceType == null)
                return null;

            PropertyInfo info = null;

            var type = Member.ComponentType;
            // With withTypeName, the key is prefixed by the component type's name: for type Person
            // and key "Age" it tries "Person_Age" first, then "Age".
            if (type != null && withTypeName)
                info = resourceType.GetTypeInfo().GetDeclaredProperty(string.Format("{0}_{1}", type.Name, propertyName));

            if (info == null)
            {
                // GetDeclaredProperty finds only properties declared on resourceType itself, not
                // inherited ones.
                info = resourceType.GetTypeInfo().GetDeclaredProperty(propertyName);
            }

            // Only string properties count, read as static with a null target; a missing property
            // or one of another type yields null.
            if (info != null && info.PropertyType == typeof(string))
                return info.GetValue(null, null) as string;

            return null;
        }

        public static string GetDisplayNameFromName(string name) => name.ToDisplayName();


        /// <summary>
        /// Shows the display name, computing and caching it if needed.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        public static UIMemberDescriptor Create(IMemberDescriptor member)
        {
            return new UIMemberDescriptor(member);
        }
    }
}
