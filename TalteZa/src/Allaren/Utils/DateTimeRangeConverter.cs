/*
 * Turns a DateTimeRange, plain or nullable, into a JSON object and back with Newtonsoft.Json.
 * WriteJson writes one of three shapes by the range's kind, and ReadJson tells them apart only by
 * which key is present, so the written keys and the tested keys must stay matched.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FenraNix.UI;

namespace Allaren.Utils
{
    /// <summary>
    /// Writes a <see cref="DateTimeRange"/> (of a saved list filter) as a JSON object of what defines it (a custom range by its
    /// start and end; a relative range by its precision, offset, size and open ends; a range fixed at now) and reads it back.
    /// </summary>
    public class DateTimeRangeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTimeRange) || objectType == typeof(DateTimeRange?);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is not DateTimeRange range)
            {
                writer.WriteNull();
                return;
            }

            var o = new JObject();
            // A custom range keeps only its resolved dates, and ReadJson rebuilds it from Start
            // and End.
            if (range.IsCustomRange)
            {
                var (start, end) = range.GetInterval();
                o["Start"] = start;
                o["End"] = end;
            }
            else if (range.IsFixedNow)
            {
                // Only this shape carries FixedType, which is what marks it when it is read.
                o["RangeType"] = (int)range.RangeType;
                o["Size"] = range.Size;
                o["FixedNowForward"] = range.FixedNowForward;
                o["FixedType"] = (int)range.FixedType;
            }
            else if (!range.Equals(new DateTimeRange()))
            {
                o["RangeType"] = (int)range.RangeType;
                o["Offset"] = range.Offset;
                o["Size"] = range.Size;
                o["IsInfinityStart"] = range.IsInfinityStart;
                o["IsInfinityEnd"] = range.IsInfinityEnd;
            }
            // A range equal to the default one leaves the object empty ({}), which reads back as
            // the default range.
            o.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives an empty range for the plain type and null for the nullable one.
            if (reader.TokenType == JsonToken.Null)
                return objectType == typeof(DateTimeRange) ? new DateTimeRange() : null;

            var o = JObject.Load(reader);
            if (o["Start"] != null)
                return new DateTimeRange(o.Value<DateTime>("Start"), o.Value<DateTime>("End"));
            // FixedType is tested before RangeType because both the fixed-now and the relative
            // shapes carry RangeType; if the tests were swapped, a fixed-now range would read back
            // as a relative one.
            if (o["FixedType"] != null)
                return new DateTimeRange((DateTimePrecision)o.Value<int>("RangeType"), o.Value<bool>("FixedNowForward"), o.Value<int>("Size"), (DateTimePrecision)o.Value<int>("FixedType"));
            if (o["RangeType"] != null)
                return new DateTimeRange((DateTimePrecision)o.Value<int>("RangeType"), o.Value<int>("Offset"), o.Value<int>("Size"), o.Value<bool>("IsInfinityStart"), o.Value<bool>("IsInfinityEnd"));
            return new DateTimeRange();
        }
    }
}
