/*
 * Builds string editor settings from an optional UIStringAttribute or, when there is none, from
 * the property's name. Char properties are limited to one character and ignore the attribute.
 * Other properties take their type, syntax, limits and alignment from the attribute, or guess a
 * string type from a case-sensitive name suffix. The settings class keeps the minimum and maximum
 * line counts consistent, so setting one can move the other.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class StringControlSettings : UIControlSettings
{
    /// <summary>
    /// These are the initial values of the line-count fields, matching the documented defaults of 3
    /// and 10.
    /// </summary>
    internal const int DefaultMinimumLineCount = 3;
    internal const int DefaultMaximumLineCount = 10;

    /// <inheritdoc />
    protected internal override bool IsEdit() => true;
    /// <inheritdoc />
    protected internal override bool CanUseWithoutLayout() => StringType == UIStringType.MultilineText || StringType == UIStringType.HtmlSource;

    /// <summary>
    /// Gets whether string value is multiline.
    /// </summary>
    public bool IsMultiline => StringType == UIStringType.MultilineText || StringType == UIStringType.HtmlSource;

    /// <summary>
    /// String type.
    /// </summary>
    public UIStringType StringType { get; set; }
    /// <summary>
    /// Code syntax e.g: html, xml, json etc.
    /// </summary>
    public string? CodeSyntax { get; set; }
    /// <summary>
    /// Maximum length. Default 32767. <br />Max: 32767.
    /// </summary>
    public int MaximumLength
    {
        get => _maximumLength;
        set
        {
            // The value passes through Guard.ArgumentPositive before it is stored; the initial
            // value is 32767.
            Guard.ArgumentPositive(value);
            _maximumLength = value;
        }
    }
    private int _maximumLength = 32767;

    /// <summary>
    /// Minimum number of displayed lines in the multiline editor. Default 3.
    /// </summary>
    public int MinimumLineCount
    {
        get => _minimumLineCount;
        set
        {
            Guard.ArgumentPositive(value);
            _minimumLineCount = value;
            // Raising the minimum above the maximum pulls the maximum up with it. For example,
            // with 3 and 10, setting the minimum to 12 gives 12 and 12.
            if (_minimumLineCount > _maximumLineCount)
                _maximumLineCount = _minimumLineCount;
        }
    }
    private int _minimumLineCount = DefaultMinimumLineCount;
    /// <summary>
    /// Maximum number of displayed lines in the multiline editor. Default 10.
    /// </summary>
    public int MaximumLineCount
    {
        get => _maximumLineCount;
        set
        {
            Guard.ArgumentPositive(value);
            _maximumLineCount = value;
            // Lowering the maximum below the minimum pulls the minimum down with it. For example,
            // with 3 and 10, setting the maximum to 2 gives 2 and 2.
            if (_minimumLineCount > _maximumLineCount)
                _minimumLineCount = _maximumLineCount;
        }
    }
    private int _maximumLineCount = DefaultMaximumLineCount;

    /// <summary>
    /// Editor alignment.
    /// </summary>
    public UIAlignment Alignment { get; set; }
}

/// <inheritdoc />
public class StringControlSettingsResolver : ControlSettingsResolver<UIStringAttribute, StringControlSettings>
{
    /// <inheritdoc />
    protected override StringControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UIStringAttribute attribute)
    {
        var type = descriptor.PropertyType;
        var settings = CreateSettings();

        // Both char and nullable char count as a single character.
        var isChar = type == typeof(char) || type == typeof(char?);
        if (isChar)
            settings.MaximumLength = 1;

        if (attribute is not null)
        {
            if (!isChar)
            {
                settings.CodeSyntax = attribute.CodeSyntax;
                settings.StringType = attribute.StringType;
                // An attribute value of zero or less leaves the current value unchanged instead of
                // overwriting it.
                if (attribute.MaximumLength > 0)
                    settings.MaximumLength = attribute.MaximumLength;
                // The maximum is set before the minimum, so the minimum decides conflicts: Max 4
                // with Min 6 ends as 6 and 6.
                if (attribute.MaximumLineCount > 0)
                    settings.MaximumLineCount = attribute.MaximumLineCount;
                if (attribute.MinimumLineCount > 0)
                    settings.MinimumLineCount = attribute.MinimumLineCount;
                settings.Alignment = attribute.Alignment;
            }
        }
        else
        {
            if (!isChar)
            {
                var name = descriptor.Name;

                // Suffix checks are ordinal and case-sensitive and run in this order, so only the
                // first match applies; a name like "UserDescription" becomes MultilineText.
                if (name.EndsWith("Password", StringComparison.Ordinal))
                    settings.StringType = UIStringType.Password;
                else if (name.EndsWith("Description", StringComparison.Ordinal) || name.EndsWith("Multiline", StringComparison.Ordinal))
                    settings.StringType = UIStringType.MultilineText;
                else if (name.EndsWith("Html", StringComparison.Ordinal))
                {
                    // Only the Html guess also sets a code syntax. The other guesses leave
                    // CodeSyntax null.
                    settings.CodeSyntax = "html";
                    settings.StringType = UIStringType.HtmlSource;
                }
                else if (name.EndsWith("Email", StringComparison.Ordinal))
                    settings.StringType = UIStringType.EmailText;
                else if (name.EndsWith("Url", StringComparison.Ordinal))
                    settings.StringType = UIStringType.Url;
                else if (name.EndsWith("Telephone", StringComparison.Ordinal) ||
                    name.EndsWith("TelephoneNumber", StringComparison.Ordinal) ||
                    name.EndsWith("Phone", StringComparison.Ordinal) || name.EndsWith("PhoneNumber", StringComparison.Ordinal))
                {
                    settings.StringType = UIStringType.TelephoneNumberText;
                }
            }
        }

        return settings;
    }

    /// <inheritdoc />
    public override IList<Type> ValueTypes { get; } = new[] { typeof(char), typeof(string) };
}
