using System.ComponentModel.DataAnnotations;

namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// Validate collections or properties with <see cref="System.ComponentModel.INotifyDataErrorInfo"/>
    /// </summary>
    public sealed class UIRecursiveValidationAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) => ValidationResult.Success;
    }
}
