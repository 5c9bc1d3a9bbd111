/*
 * Pairs a record type and name with a callback that yields the object id on demand.
 */
using System;
using Vendo.API.DTO;

namespace Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels
{
    public class PhoneNumbersGroupDefinition
    {
        public TypDanychRekordu ObjectType { get; set; }  

        public Func<int> ObjectIdProvider { get; set; }  

        public string Name { get; set; }   
    }
}
