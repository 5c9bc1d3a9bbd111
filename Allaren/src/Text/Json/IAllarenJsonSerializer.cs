/*
 * Converts objects to and from JSON as strings or through Streams; deserialization takes the
 * target type as a generic argument or a runtime Type.
 */
using JetBrains.Annotations;
using System.IO;

namespace Allaren.Text.Json
{
    [PublicAPI]
    public interface IAllarenJsonSerializer
    {
        string Serialize(object obj);

        void Serialize(Stream utf8Json, object obj);

        T Deserialize<T>(string json);

        T Deserialize<T>(Stream utf8Json);

        object Deserialize(string json, System.Type returnType);

        object Deserialize(Stream utf8Json, System.Type returnType);
    }
}
