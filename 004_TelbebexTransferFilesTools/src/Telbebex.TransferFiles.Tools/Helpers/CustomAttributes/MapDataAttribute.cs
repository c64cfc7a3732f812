/*
 * Marker attribute with no members or data; only its presence on a member can matter.
 */
using System;

namespace Telbebex.TransferFiles.Tools.Helpers.CustomAttributes
{
    public class MapDataAttribute : Attribute
    {
        public MapDataAttribute() { }
    }
}
