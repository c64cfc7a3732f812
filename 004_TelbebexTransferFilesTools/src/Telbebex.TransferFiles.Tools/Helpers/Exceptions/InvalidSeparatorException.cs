/*
 * Reports an unsupported decimal separator, with the separator text passed in embedded in the
 * message.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Helpers.Exceptions
{
    public class InvalidSeparatorException : Exception
    {
        public InvalidSeparatorException(string separator) : base(string.Format($"Разделителният символ { separator } не е валиден")) { }
    }
}
