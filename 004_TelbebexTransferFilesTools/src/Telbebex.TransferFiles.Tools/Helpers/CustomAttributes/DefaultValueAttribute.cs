/*
 * Fills an empty property with DefaultValue during validation and never reports an error. Nothing
 * happens when DefaultValue is null; otherwise a null or empty value is replaced by writing
 * DefaultValue to the property named by the context's DisplayName.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class DefaultValueAttribute : ValidationAttribute
    {
        public string DefaultValue { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (DefaultValue == null)
                return ValidationResult.Success;

            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                value = DefaultValue;
                var propertyName = validationContext.DisplayName;
                var instance = validationContext.ObjectInstance;
                PropertyInfo pr = instance.GetType().GetProperty(propertyName);
                pr.SetValue(instance, value.ToString());
            }

            return ValidationResult.Success;
        }
    }
}
