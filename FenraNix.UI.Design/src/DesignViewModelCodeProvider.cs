/*
 * Builds C# source text for a design-time view model class from a DesignViewModelBuilder: class
 * attributes, the class header, backing fields, then one member per property. GetModelCode drives
 * the run and hands property and attribute work to GetPropertyCode and GetAttributesCode. Every
 * step adds types to one shared HashSet<Type> through GetCode and GetValueString. Only after the
 * closing brace are their namespaces deduplicated, sorted and placed in front as using directives,
 * so the set must be complete by then. Attributes lose their "Attribute" suffix, and an attribute
 * with no arguments can be dropped when the property type already implies it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Sources;
using FenraNix.Utils;
#pragma warning disable 618

namespace FenraNix.UI.Design;

static class DesignViewModelCodeProvider
{
    // Code

    public static string GetModelCode(DesignViewModelBuilder modelBuilder, DesignViewModelSource source)
    {
        // Gathers each type named by attributes, property types and enum values, so that its
        // namespace can become a using directive at the end.
        var types = new HashSet<Type>();
        // Only one-time expression properties that have an expression get a backing field; this
        // filter matches the OneTimeExpression case in GetPropertyCode, which writes "_name ??=
        // expression".
        var oneTimeExpressionProperties = modelBuilder.Properties
            .Where(x => x.Source == DesignViewModelPropertySource.OneTimeExpression && !string.IsNullOrEmpty(x.Expression))
            .ToList();

        // Code
        var code = new StringBuilder();

        // Attributes
        var attributesCode = GetAttributesCode(modelBuilder, modelBuilder.Attributes, types, null);
        // At class level the property argument is null, so GetAttributesCode drops any
        // argument-less attribute whose type resolves.
        if (!string.IsNullOrEmpty(attributesCode))
            code.AppendLine(attributesCode);

        // Public
        code.Append("public");
        code.Append(' ');

        // Class
        code.Append("class");
        code.Append(' ');

        // Name
        code.Append(modelBuilder.Name);
        code.AppendLine();
        code.AppendLine("{");

        // Fields
        if (oneTimeExpressionProperties.Count > 0)
        {
            foreach (var property in oneTimeExpressionProperties)
            {
                var type = property.TypeInfo?.Type;
                // A non-nullable value type gets "?" so that null can mean "not yet computed" for
                // the ??= getter, e.g. int becomes int?; int? and reference types keep their name.
                var typeName = type?.IsValueType == true && Nullable.GetUnderlyingType(type) == null
                    ? property.TypeName + "?"
                    : property.TypeName;
                // The field name is an underscore plus the property name with its first letter
                // lowered, e.g. "TotalCount" gives "_totalCount"; it must match the name built in
                // GetPropertyCode.
                code.AppendTabLine(1, "private " + typeName + " _" + property.Name?[..1].ToLower() + property.Name?[1..] + ";");
            };
            code.AppendLine();
        }
        if (source?.ModelType != null)
        {
            var typeName = TypeUtils.GetFriendlyTypeName(source.ModelType);
            code.AppendTabLine(1, "private " + typeName + " _model;");
        }
        if (source?.ModelContextType != null)
        {
            var typeName = TypeUtils.GetFriendlyTypeName(source.ModelContextType);
            code.AppendTabLine(1, "private " + typeName + " _modelContext;");
        }
        // A blank line follows the model fields only when at least one of them was written.
        if (source?.ModelType != null || source?.ModelContextType != null)
            code.AppendLine();

        // Properties
        for (var i = 0; i < modelBuilder.Properties.Count; i++)
        {
            var propertyBuilder = modelBuilder.Properties[i];
            // Blank lines separate property blocks, but a related property is written directly
            // under the one before it.
            if (i > 0 && !propertyBuilder.IsRelatedProperty)
                code.AppendLine();

            code.AppendTabLine(1, GetPropertyCode(modelBuilder, propertyBuilder, types, source));
        }

        // End
        code.AppendLine("}");

        // Usings
        var usings = types
            .Concat(new[] { source?.ModelType, source?.ModelContextType }.Where(x => x != null))
            .Select(x => x.Namespace)
            .Where(x => !string.IsNullOrEmpty(x))
            .Distinct()
            .OrderBy(x => x)
            .ToList();
        // The namespaces of the collected types and of the model and context types, with
        // duplicates and empty namespaces removed.
        var usingsText = new StringBuilder();
        foreach (var ns in usings)
            usingsText.AppendLine("using " + ns + ";");
        // With no namespaces the class text is returned as is, without a leading blank line.
        if (usingsText.Length > 0)
        {
            usingsText.AppendLine();
            usingsText.Append(code);
            code = usingsText;
        }

        // Return
        return code.ToString();
    }
    /// <summary>
    /// Writes one property: attributes, "public", the type name, the name and a body chosen by the
    /// property source. A resolved CLR type replaces the stored TypeName with its friendly name and
    /// is recorded for the usings.
    /// </summary>
    private static string GetPropertyCode(DesignViewModelBuilder modelBuilder, DesignViewModelPropertyBuilder propertyBuilder, HashSet<Type> types, DesignViewModelSource source)
    {
        // Type
        var typeName = propertyBuilder.TypeName;
        if (propertyBuilder.TypeInfo?.Type is { } type)
        {
            types.Add(type);
            typeName = TypeUtils.GetFriendlyTypeName(type);
        }

        // Property code
        var sb = new StringBuilder();

        // Attributes
        var attributesCode = GetAttributesCode(modelBuilder, propertyBuilder.Attributes, types, propertyBuilder);
        if (!string.IsNullOrEmpty(attributesCode))
            sb.AppendLine(attributesCode);

        // Public
        sb.Append("public");
        sb.Append(' ');

        // Type
        sb.Append(typeName);
        sb.Append(' ');

        // Name
        sb.Append(propertyBuilder.Name);
        sb.Append(' ');

        // Value
        var sourceExpression = propertyBuilder.Expression;
        // Read-only status decides whether a member source gets an expression-bodied getter or a
        // get/set block.
        var isReadOnly = propertyBuilder.CalculateIsReadOnly();
        // A property with no source becomes an auto-property; this is the only case that can take
        // an initializer.
        if (DesignViewModelPropertySource.IsNone(propertyBuilder.Source))
        {
            // {get;set;}
            sb.Append("{ get; set; }");
            AppendDefaultValue(propertyBuilder, sb, types);
        }
        else
            switch (propertyBuilder.Source)
            {
                case DesignViewModelPropertySource.Dictionary:
                    {
                        sb.Append("{ get; set; }");
                        break;
                    }
                // Member paths are null-propagated for reading, e.g. "Order.Customer.Name" becomes
                // "=> Order?.Customer?.Name;".
                case DesignViewModelPropertySource.Member when !string.IsNullOrEmpty(sourceExpression) && (isReadOnly || DesignPropertyAccessorBuilder.IsReadOnlyMember(modelBuilder, sourceExpression)):
                    {
                        sb.Append("=> ");
                        sb.Append(sourceExpression.Replace(".", "?."));
                        sb.Append(';');
                        break;
                    }
                // A writable member path gets a setter that checks its parent path first.
                // "Order.Customer.Name" gives "if (Order?.Customer != null) Order.Customer.Name =
                // value;". A path with no dot, or with its only dot at the start or end, gets a
                // plain assignment.
                case DesignViewModelPropertySource.Member when !string.IsNullOrEmpty(sourceExpression) && source != null:
                    {
                        sb.AppendLine();
                        sb.AppendLine("{");
                        sb.AppendTabLine(1, $"get => " + sourceExpression.Replace(".", "?.") + ";");
                            
                        var lastIndex = sourceExpression.LastIndexOf('.');
                        if (lastIndex > 0 && lastIndex < sourceExpression.Length - 1)
                        {
                            var condition = sourceExpression[..lastIndex].Replace(".", "?.");
                            sb.AppendTabLine(1, $"set");
                            sb.AppendTabLine(1, $"{{");
                            sb.AppendTabLine(2, $"if ({condition} != null)");
                            sb.AppendTabLine(3, $"{sourceExpression} = value;");
                            sb.AppendTabLine(1, $"}}");
                        }
                        else
                            sb.AppendTabLine(1, $"set => " + sourceExpression + " = value;");
                            
                        sb.AppendLine("}");
                        break;
                    }
                    
                // Model member reads go through the _model field, e.g. "Address.City" gives "=>
                // _model.Address?.City;".
                case DesignViewModelPropertySource.ModelMember when !string.IsNullOrEmpty(sourceExpression) && source != null && (isReadOnly || DesignPropertyAccessorBuilder.IsReadOnlyModelMember(source, sourceExpression)):
                    {
                        sb.Append("=> _model.");
                        sb.Append(sourceExpression.Replace(".", "?."));
                        sb.Append(';');
                        break;
                    }
                case DesignViewModelPropertySource.ModelMember when !string.IsNullOrEmpty(sourceExpression) && source != null:
                    {
                        sb.AppendLine();
                        sb.AppendLine("{");
                        sb.AppendTabLine(1, "get => _model." + sourceExpression.Replace(".", "?.") + ";");

                        // The setter check is the literal prefix "Model." followed by the
                        // null-propagated parent path, while the assignment goes through _model.
                        var condition = "Model";
                        var lastIndex = sourceExpression.LastIndexOf('.');
                        if (lastIndex > 0 && lastIndex < sourceExpression.Length - 1)
                        {
                            condition = condition + "." + sourceExpression[..lastIndex].Replace(".", "?.");
                            sb.AppendTabLine(1, $"set");
                            sb.AppendTabLine(1, $"{{");
                            sb.AppendTabLine(2, $"if ({condition} != null)");
                            sb.AppendTabLine(3, $"_model.{sourceExpression} = value;");
                            sb.AppendTabLine(1, $"}}");
                        }
                        else
                            sb.AppendTabLine(1, $"set => _model.{sourceExpression} = value;");

                        sb.AppendLine("}");
                        break;
                    }
                // The expression is copied as written, so it is evaluated again on each read.
                case DesignViewModelPropertySource.Expression when !string.IsNullOrEmpty(sourceExpression):
                    {
                        sb.Append("=> ");
                        sb.Append(sourceExpression);
                        sb.Append(';');
                        break;
                    }
                // The value is cached lazily in the field declared by GetModelCode, e.g. property
                // "Total" with "Compute()" gives "=> _total ??= Compute();".
                case DesignViewModelPropertySource.OneTimeExpression when !string.IsNullOrEmpty(sourceExpression):
                    {
                        sb.Append("=> ");
                        sb.Append("_" + propertyBuilder.Name?[..1].ToLower() + propertyBuilder.Name?[1..]);
                        sb.Append(" ??= ");
                        sb.Append(sourceExpression);
                        sb.Append(';');
                        break;
                    }
                // No SQL text is written; the call holds a fixed "..." placeholder.
                case DesignViewModelPropertySource.Sql:
                    {
                        sb.Append("=> ExecuteSql(\"...\");");
                        break;
                    }
                default:
                    {
                        sb.Append("=> default;" + (!propertyBuilder.IsGroup ? " // TODO" : ""));
                        break;
                    }
            }

        // End
        return sb.ToString();
    }
    /// <summary>
    /// Renders one attribute as "[Name(args)]". It also returns a flag, named IsNameOf, that stays
    /// true only when no argument was written.
    /// </summary>
    private static (string Code, bool IsNameOf) GetCode(DesignViewModelBuilder context, DesignViewModelAttributeBuilder builder, HashSet<Type> types)
    {
        // Name
        var typeName = builder.TypeName;
        var type = builder.GetAttributeType();
        if (type != null)
        {
            types.Add(type);
            typeName = TypeUtils.GetFriendlyTypeName(type);
        }

        // GetInitInfo
        var (constructorInfo, constructorParameters, initParameters) = builder.TryGetInitInfo();
        // If the constructor or its argument lists cannot be resolved, or there is no type name,
        // this returns an "(error)" marker (with "NoName" for a null name) and false, so the
        // attribute is never skipped.
        if (constructorInfo == null || constructorParameters == null || initParameters == null || string.IsNullOrEmpty(typeName))
            return ($"[{typeName ?? "NoName"}(error)]", false);

        // Build code
        var sb = new StringBuilder();
        var initParametersList = initParameters.ToList();
        var isNameOf = true;

        sb.Append('[');
        // The suffix is cut, e.g. "UILayoutAttribute" becomes "UILayout".
        sb.Append(typeName.EndsWith("Attribute", StringComparison.Ordinal)
            ? typeName[..^"Attribute".Length]
            : typeName);
        if (constructorParameters.Length > 0 || initParametersList.Count > 0)
        {
            sb.Append('(');

            var constructorParameterInfos = constructorInfo.GetParameters();
            // Marks the length just after "(" so the named-argument loop can tell whether a
            // positional argument came first and needs a comma.
            var emptyPosition = sb.Length;
            for (var i = 0; i < constructorParameters.Length; i++)
            {
                var parametersValue = constructorParameters[i];
                // Stops at the first null argument whose parameter has a default, so no later
                // positional argument is written either.
                if (parametersValue == null && constructorParameterInfos[i].HasDefaultValue)
                    break;

                if (i > 0)
                    sb.Append(", ");

                // A string that names a property of the model is written as nameof(...) instead of
                // a literal.
                var p = IsNameOf(context, type, constructorParameterInfos[i].Name, parametersValue) ? $"nameof({parametersValue})" : GetValueString(parametersValue, types);
                sb.Append(p);
            }
            for (var i = 0; i < initParametersList.Count; i++)
            {
                var parametersValue = initParametersList[i].Value;
                if (i > 0 || emptyPosition != sb.Length)
                    sb.Append(", ");

                sb.Append(initParametersList[i].Key);
                sb.Append(" = ");
                var p = IsNameOf(context, type, initParametersList[i].Key, parametersValue) ? $"nameof({parametersValue})" : GetValueString(parametersValue, types);
                sb.Append(p);
            }

            sb.Append(')');

            // If only "()" was written, both characters are removed, e.g. "[UIColorPicker()"
            // becomes "[UIColorPicker"; otherwise arguments exist and the flag turns false.
            if (sb[^2] == '(')
                sb.Remove(sb.Length - 2, 2);
            else
                isNameOf = false;
        }
        sb.Append(']');

        // Return
        return (sb.ToString(), isNameOf);
    }

    /// <summary>
    /// Sorts attributes by falling priority from DesignViewHelper, then by type name. It renders
    /// each one on its own line and trims the trailing newline.
    /// </summary>
    private static string GetAttributesCode(DesignViewModelBuilder context, IList<DesignViewModelAttributeBuilder> attributeBuilders, HashSet<Type> types, DesignViewModelPropertyBuilder property)
    {
        var code = new StringBuilder();

        var bs = attributeBuilders
            .Select(x => (x, priority: DesignViewHelper.GetAttributePriority(x.GetAttributeType(), true)))
            .OrderByDescending(x => x.priority)
            .ThenBy(x => x.x.GetAttributeType()?.Name ?? "")
            .Select(x => x.x)
            .ToList();
        foreach (var attributeBuilder in bs)
        {
            var (attributeCode, isNameOf) = GetCode(context, attributeBuilder, types);
            // An argument-less attribute is dropped when its type resolves and either this is
            // class level, or the property type is known and CanIncludeEmptyAttribute returns
            // false. For example, a bare UIString on a string property is left out. If the
            // property type is unknown, the attribute is kept.
            var skip = isNameOf;
            if (skip)
            {
                var attributeType = attributeBuilder.GetAttributeType();
                var propertyType = property?.TypeInfo?.Type;
                skip = attributeType != null && (property == null || propertyType != null && !CanIncludeEmptyAttribute(attributeType, propertyType));
            }

            if (skip)
                continue;

            code.AppendLine(attributeCode);
        }

        return code.ToString().Trim();
    }
    /// <summary>
    /// Appends " = initializer" only for a property with no source, a default-value source and a
    /// default expression that is not blank.
    /// </summary>
    private static void AppendDefaultValue(DesignViewModelPropertyBuilder propertyBuilder, StringBuilder sb, HashSet<Type> types)
    {
        if (!DesignViewModelPropertySource.IsNone(propertyBuilder.Source))
            return;

        if (DesignViewModelPropertySource.IsNone(propertyBuilder.DefaultValueSource))
            return;

        var defaultValue = propertyBuilder.GetDefaultValueExpressionInternal();
        if (string.IsNullOrWhiteSpace(defaultValue))
            return;

        sb.Append(" = ");
        switch (propertyBuilder.DefaultValueSource)
        {
            case DesignViewModelPropertyDefaultValueSource.Expression:
                sb.Append(defaultValue);
                break;
            // JSON for a collection of a designed item model becomes a List of anonymous objects,
            // one per line, each with its keys in name order and a comma after every item except
            // the last.
            case DesignViewModelPropertyDefaultValueSource.Json when propertyBuilder.TypeInfo is { ItemModelName: not null } && propertyBuilder.TypeInfo.IsCollection:
                {
                    sb.AppendLine("new List<" + propertyBuilder.TypeInfo.ItemModelName + ">() {");

                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        // A deserialization failure is swallowed, so the initializer is still
                        // closed with "};" and simply has no items.
                        try
                        {
                            var list = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(defaultValue);
                            for (var i = 0; i < list.Count; i++)
                            {
                                var item = list[i];
                                var keysAndValues = item
                                    .OrderBy(x => x.Key)
                                    .Select(x => $"{x.Key} = {GetValueString(x.Value, types)}");
                                sb.AppendTabLine(1, $"new {{ {string.Join(", ", keysAndValues)} }}" + (i + 1 < list.Count ? "," : null));
                            }
                        }
                        catch
                        {
                        }
                    }
                        
                    sb.AppendLine("};");
                    break;
                }
            case DesignViewModelPropertyDefaultValueSource.Json when propertyBuilder.TypeInfo?.Type != null && propertyBuilder.TypeInfo.IsCollection:
                {
                    // A leading 'I' is trimmed from the collection type text, e.g. if it reads
                    // "IList<int>" the result is "new List<int>() {".
                    sb.AppendLine("new " + propertyBuilder.TypeInfo.ToString().TrimStart('I') + "() {");

                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        try
                        {
                            // Items are read as a List of ItemType, and each one is written
                            // through GetValueString.
                            var list = (System.Collections.IList)JsonSerializer.Deserialize(defaultValue, typeof(List<>).MakeGenericType(propertyBuilder.TypeInfo.ItemType));
                            for (var i = 0; i < list.Count; i++)
                            {
                                var item = list[i];
                                sb.AppendTabLine(1, GetValueString(item, types) + (i + 1 < list.Count ? "," : null));
                            }
                        }
                        catch
                        {
                        }
                    }
                        
                    sb.AppendLine("};");
                    break;
                }
            case DesignViewModelPropertyDefaultValueSource.Json:
                break;
            // Any other default-value source is rejected.
            default:
                throw new ArgumentOutOfRangeException(nameof(propertyBuilder.DefaultValueSource));
        }
    }

    #region Helpers

    /// <summary>
    /// True only for a string value given to a parameter ending in "Property", or to a
    /// UIGroupAttribute parameter ending in "GroupName" (ignoring case), when a model property has
    /// that name, also ignoring case.
    /// </summary>
    private static bool IsNameOf(DesignViewModelBuilder context, Type attributeType, string parameterName, object value)
    {
        if (value?.GetType() == typeof(string) && (parameterName.EndsWith("Property", StringComparison.Ordinal) || attributeType == typeof(UIGroupAttribute) && parameterName.EndsWith("GroupName", StringComparison.OrdinalIgnoreCase)))
        {
            var name = (string)value;
            return context.Properties.FirstOrDefault(x => x.Name?.Equals(name, StringComparison.OrdinalIgnoreCase) == true) != null;
        }

        return false;
    }
    /// <summary>
    /// Strings are wrapped in double quotes as they are. An enum becomes "TypeName.Member" and adds
    /// its type for the usings. Other values use the invariant culture, e.g. 1.5 gives "1.5".
    /// </summary>
    private static string GetValueString(object parametersValue, HashSet<Type> types)
    {
        switch (parametersValue)
        {
            case null:
                return "null";
            case string s:
                return $"\"{s}\"";
            case bool b:
                return b ? "true" : "false";
            case Enum enumValue:
                types.Add(enumValue.GetType());
                return $"{enumValue.GetType().Name}.{enumValue}";
            default:
                return Convert.ToString(parametersValue, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
    /// <summary>
    /// Returns false where a bare attribute adds nothing: UIString on string, UINumeric on a
    /// numeric type, UIDateTime on DateTime, UITimeSpan on TimeSpan, any style attribute and
    /// UIAccess; every other pair returns true.
    /// </summary>
    private static bool CanIncludeEmptyAttribute(Type attributeType, Type propertyType)
    {
        if (attributeType == typeof(UIStringAttribute) && propertyType == typeof(string))
            return false;

        if (attributeType == typeof(UINumericAttribute) && TypeUtils.IsNumericType(propertyType))
            return false;

        if (attributeType == typeof(UIDateTimeAttribute) && propertyType == typeof(DateTime))
            return false;

        if (attributeType == typeof(UITimeSpanAttribute) && propertyType == typeof(TimeSpan))
            return false;

        if (typeof(IUIStyleAttribute).IsAssignableFrom(attributeType))
            return false;

        if (attributeType == typeof(UIAccessAttribute))
            return false;

        return true;
    }

    #endregion
}
