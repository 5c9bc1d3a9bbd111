/*
 * Holds a named, typed value getter for one declaring type and can convert it into the non-generic
 * PropertyResolver, which accepts any object and records both types.
 */
using System;

namespace TalteZa.Printing.EscPos.Nodes
{
    public class PropertyResolver<TDeclaringType, TPropertyType>
         where TDeclaringType : class
    {
        public string Name { get; set; }

        public Func<TDeclaringType, TPropertyType> ValueGetter { get; set; }

        public bool ExtendsDeclaringType { get; set; }

        public PropertyResolver ToNonGeneric()
        {
            return new PropertyResolver
            {
                DeclaringType = typeof(TDeclaringType),
                PropertyType = typeof(TPropertyType),
                Name = Name,
                ExtendsDeclaringType = ExtendsDeclaringType,
                ValueGetter = x =>
                {
                    // The wrapper casts at call time; null or an object of another type throws
                    // InvalidCastException. It reads ValueGetter when called, so replacing
                    // ValueGetter here later changes what the converted resolver returns.
                    var castedX = x as TDeclaringType;
                    if(castedX == null)
                    {
                        throw new InvalidCastException();
                    }

                    return ValueGetter(castedX);
                }
            };
        }
    }
    
}
