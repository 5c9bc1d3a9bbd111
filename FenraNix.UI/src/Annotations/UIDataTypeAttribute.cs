/*
 * An abstract, empty base shared by the property attributes that choose how a value is presented.
 */
using System;
using FenraNix.Utils;
using System.ComponentModel.DataAnnotations;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class UIDataTypeAttribute : UIAttribute
    {
    }
}
