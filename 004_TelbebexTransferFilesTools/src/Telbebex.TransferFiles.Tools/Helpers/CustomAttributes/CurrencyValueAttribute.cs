/*
 * Validates a decimal amount held as a string and normalizes its decimal separator in place. The
 * value's separator is swapped for the current thread culture's, the result is checked with
 * decimal.TryParse, and the converted text is written back to the validated property whether or
 * not it parsed.
 */
using Telbebex.TransferFiles.Tools.Helpers.Exceptions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Threading;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class CurrencyValueAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
                return ValidationResult.Success;

            var numberAsString = value.ToString();

            try
            {
                numberAsString = ConvertSeparatorToCurrentCulture(value.ToString());

                // With a "." culture, "12,50" becomes "12.50" and passes, while "1,234.56" becomes
                // "1.234.56" and fails.
                if (decimal.TryParse(numberAsString, out _))
                    return ValidationResult.Success;

                return new ValidationResult(validationContext.DisplayName + ": Формата на стойността не е отговаря на изискванията!");
            }
            catch (InvalidSeparatorException ex)
            {
                return new ValidationResult(ex.Message);
            }
            finally
            {
                // This block runs after success, failure or the separator exception alike; after
                // the exception numberAsString still holds the unconverted text. The property is
                // looked up by DisplayName, so that name must equal the property name.
                value = numberAsString;
                var propertyName = validationContext.DisplayName;
                var instance = validationContext.ObjectInstance;
                PropertyInfo pr = instance.GetType().GetProperty(propertyName);
                pr.SetValue(instance, value.ToString());
            }
        }

        private string ConvertSeparatorToCurrentCulture(string amount)
        {
            var currentSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Only "." and "," cultures are handled; any other separator raises
            // InvalidSeparatorException, whose message becomes the validation error.
            if (currentSeparator == ".")
                amount = amount.Replace(",", ".");
            else if (currentSeparator == ",")
                amount = amount.Replace(".", ",");
            else
                throw new InvalidSeparatorException(currentSeparator);

            return amount;
        }
    }
}
