/*
 * Validates a date-and-time string and, when it reads as day-month-year followed by
 * hour:minute:second, rewrites the property in DateTimeParser.DateTimeFormat. Input the custom
 * split cannot read falls back to an exact parse against that format. This includes text already
 * in the service format, since '/' is not a split character, and such text is accepted unchanged.
 * Anything else yields an error naming the property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class DateAndHoursAttribute : ValidationAttribute
    {
        private string propertyName;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return ValidationResult.Success;
            }

            try
            {
                // Split() with no arguments breaks on whitespace, and only the first and last
                // pieces are used. A value with no time makes both the same piece, so int.Parse on
                // the time side throws.
                var splitedDate = value.ToString().Split();
                var dateOnly = splitedDate.FirstOrDefault();
                var timeOnly = splitedDate.LastOrDefault();

                var splitedDateOnly = dateOnly.Split("-.,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var splitedTimeOnly = timeOnly.Split(':').Select(int.Parse).ToList();
                // Parts are read as day, month, year and hour, minute, second; too few parts or
                // out-of-range values throw and are swallowed below. An input hour of 14 is stored
                // as 02 PM because the format uses hh and tt.
                var dateTimeResult = new DateTime(splitedDateOnly[2], splitedDateOnly[1], splitedDateOnly[0],
                    splitedTimeOnly[0], splitedTimeOnly[1], splitedTimeOnly[2]);

                var formatedDate = dateTimeResult.ToString(DateTimeParser.DateTimeFormat, CultureInfo.InvariantCulture);
                DateTime dt;
                if (DateTime.TryParse(formatedDate, CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal, out dt))
                {

                    validationContext.ObjectType.GetProperty(validationContext.DisplayName).SetValue(validationContext.ObjectInstance, formatedDate);

                    return ValidationResult.Success;
                }
            }
            catch
            {

            }

            if (DateTime.TryParseExact(value.ToString(), DateTimeParser.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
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
            return propertyName + ": Въведените дата и час не отговарят на зададения формат! (" + DateTimeParser.DateTimeFormat + ")";
        }
    }
}
