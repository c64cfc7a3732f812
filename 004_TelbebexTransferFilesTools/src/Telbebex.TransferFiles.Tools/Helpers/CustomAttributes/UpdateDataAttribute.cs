/*
 * Marker attribute carrying no data; only whether a member has it can matter.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class UpdateDataAttribute : Attribute
    {
        public UpdateDataAttribute() { }
    }
}
