/*
 * Validates a date-only string in the same way as the date-and-time check. A day-month-year value
 * is rebuilt and written back, a value already in DateTimeParser.DateFormat is accepted unchanged,
 * and anything else yields an error naming the property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class DateAttribute : ValidationAttribute
    {
        private string propertyName;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Only null passes straight through; an empty string yields no parts, reaches the
            // fallback parse, fails it and is reported as an error.
            if (value == null)
                return ValidationResult.Success;

            try
            {
                //This works only when user type JUST date in this format - dd.MM.yyyy. If they change the separator - this works no more
                var splitedDateOnly = value.ToString().Split(new string[] { "-", ".", ",", "г." }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                // Parts from the split are read as day, month, year; fewer than three parts,
                // trailing text such as a time, or an impossible date throws into the swallowed
                // catch.
                var dateTimeResult = new DateTime(splitedDateOnly[2], splitedDateOnly[1], splitedDateOnly[0]);
                // The written value follows the current culture's short date pattern, not
                // DateFormat, so what ends up stored depends on the thread culture.
                var formatedDate = dateTimeResult.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                if (DateTime.TryParse(formatedDate, CultureInfo.CurrentCulture,
                    DateTimeStyles.AdjustToUniversal, out _))
                {

                    validationContext.ObjectType.GetProperty(validationContext.DisplayName).SetValue(validationContext.ObjectInstance, formatedDate);

                    return ValidationResult.Success;
                }

            }
            catch
            {

            }

            if (DateTime.TryParseExact(value.ToString(), DateTimeParser.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                return ValidationResult.Success;
            }
            else
            {
                propertyName = validationContext.DisplayName;
                return new ValidationResult(this.GetErrorMessage());
            }
        }

        private string GetErrorMessage()
        {
            return propertyName + ": Въведената дата не отговаря на зададения формат! (" + DateTimeParser.DateFormat + ")";
        }
    }
}
