/*
 * Abstract base for validation attributes that adds an InvalidState, which starts at
 * default(DataStateType).
 */
using System.ComponentModel.DataAnnotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.Annotations
{
    public abstract class UIValidationAttribute : ValidationAttribute
    {
        public DataStateType InvalidState { get; set; }
    }
}
