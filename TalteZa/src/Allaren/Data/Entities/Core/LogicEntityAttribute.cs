/*
 * Marks a class, at most once, with a TypDanychRekordu value that can be read back through
 * DataType.
 */
using Allaren.API.DTO;

namespace Allaren.Data.Entities.Core
{
    [System.AttributeUsage(System.AttributeTargets.Class,AllowMultiple =false)]
    public class LogicEntityAttribute : System.Attribute
    {
        public TypDanychRekordu DataType { get; }
        public LogicEntityAttribute(TypDanychRekordu dataType)
        {
            DataType = dataType;
        }
    }
}
