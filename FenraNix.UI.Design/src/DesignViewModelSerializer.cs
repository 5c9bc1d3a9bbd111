/*
 * Converts designer model and unit builders to and from JSON, always serializing their optimized
 * form, and rewrites legacy property settings after every load. It also fills runtime view model
 * data from JSON: for each object, matching writable properties of a value type or string are set
 * through their setters, and all other members are ignored.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class DesignViewModelSerializer
    {
        // Model

        internal static string ModelToJson(DesignViewModelBuilder builder)
            => ModelToJson(builder, false);

        internal static string ModelToJson(DesignViewModelBuilder builder, bool indented)
            => JsonSerializer.Serialize(builder.ToOptimized(true), indented);

        internal static DesignViewModelBuilder ModelFromJson(string json)
        {
            var builder = JsonSerializer.Deserialize<DesignViewModelBuilder>(json);
            CorrectLegacy(builder);
            return builder;
        }


        // Unit

        public static string UnitToJson(DesignViewModelUnitBuilder builder)
            => UnitToJson(builder, false);

        internal static string UnitToJson(DesignViewModelUnitBuilder builder, bool indented)
            => JsonSerializer.Serialize(builder.ToOptimized(true), indented);

        public static DesignViewModelUnitBuilder UnitFromJson(string json)
        {
            var builder = JsonSerializer.Deserialize<DesignViewModelUnitBuilder>(json);
            CorrectLegacy(builder);
            return builder;
        }


        // Stream
        
        public static void UnitToStream(Stream stream, DesignViewModelUnitBuilder builder)
            => JsonSerializer.Serialize(stream, builder.ToOptimized(true));

        public static DesignViewModelUnitBuilder UnitFromStream(Stream stream)
        {
            var builder = JsonSerializer.Deserialize<DesignViewModelUnitBuilder>(stream);
            CorrectLegacy(builder);
            return builder;
        }


        // Data

        internal static void FillModels(DesignViewModelCollection models, DesignViewModelDataContext modelDataContext, string json)
        {
            // Every array element adds one model. Elements that are not objects become models with
            // no values set.
            var array = JArray.Parse(json);
            foreach (var item in array)
            {
                var model = new DesignViewModelData(modelDataContext);

                if (item is JObject jo)
                    FillModelCore(model, jo);

                models.Add(new DesignViewModel(model));
            }
        }

        internal static void FillModel(DesignViewModelData model, string json)
        {
            var jObject = JObject.Parse(json);
            FillModelCore(model, jObject);
        }

        private static void FillModelCore(DesignViewModelData model, JObject jObject)
        {
            foreach (var item in jObject.Properties())
            {
                var name = item.Name;
                var property = model.Context.TryGetProperty(name);
                // Unknown names and read-only properties are skipped without error.
                if (property is null || property.IsReadOnly)
                    continue;

                var propertyType = property.Type;
                // Only value types and strings are converted, with Json.NET's ToObject. Object or
                // collection properties are not set. Each SetValue call also flags the model's
                // values for recomputation.
                if (propertyType.IsValueType || propertyType == typeof(string))
                    model.SetValue(property, item.Value.ToObject(propertyType));
            }
        }


        // Legacy

        private static void CorrectLegacy(DesignViewModelUnitBuilder unit)
        {
            foreach (var model in unit.Models)
                CorrectLegacy(model);
        }

        private static void CorrectLegacy(DesignViewModelBuilder model)
        {
            foreach (var property in model.Properties)
                CorrectLegacy(property);
        }

        /// <summary>
        /// Rewrites two legacy shapes. A Source of "Model" becomes a null Source with
        /// DefaultValueSource "Json". Then, for a source that IsNone accepts, Expression moves to
        /// DefaultValueExpression unless one is already set, and Expression is cleared in either
        /// case. Example: Expression "a+b" with an empty DefaultValueExpression ends with
        /// DefaultValueExpression "a+b" and Expression null.
        /// </summary>
        private static void CorrectLegacy(DesignViewModelPropertyBuilder property)
        {
            if (property.Source == "Model")
            {
                property.Source = null;
                property.DefaultValueSource = "Json";
            }

            if (DesignViewModelPropertySource.IsNone(property.Source))
            {
                if (!string.IsNullOrEmpty(property.Expression))
                {
                    if (string.IsNullOrEmpty(property.DefaultValueExpression))
                        property.DefaultValueExpression = property.Expression;
                        
                    property.Expression = null;
                }
            }
        }
    }
}
