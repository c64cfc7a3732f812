/*
 * Declares COM interop interfaces that let .NET code drive the xlsgen spreadsheet engine. Control
 * flows down the return types: CoXlsEngine.New yields an IXlsWorkbook, which adds worksheets or
 * fetches them by index. Each IXlsWorksheet writes cells and creates IXlsStyle and IXlsRange
 * objects. Every call is InternalCall, so the runtime forwards it to the COM object and there are
 * no managed bodies.
 */
namespace Interop.xlsgen
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier marks a local interop type that the runtime treats as equivalent to the COM
    /// interface with the same GUID, so the order and DispIds of members must match that interface.
    /// </summary>
    [ComImport, Guid("B0D3786B-B121-416F-B045-F7BAED8DFB0C"), TypeIdentifier]
    public interface IXlsAlignment
    {
        /// <summary>
        /// Both accessors share DispId 3, so reading and writing reach the same dispatch member.
        /// </summary>
        [DispId(3)]
        int Wrap { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }

    [ComImport, Guid("7AF26C86-ECAE-42D9-A528-18EAC6AF382D"), TypeIdentifier]
    public interface IXlsRange
    {
        /// <summary>
        /// The result is typed as IXlsMergedCells, which declares no members and can only be used
        /// through late-bound dispatch.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        IXlsMergedCells NewMergedCells();
    }

    [ComImport, TypeIdentifier, Guid("6A3E0242-0A6C-40CA-9136-356955976376")]
    public interface IXlsStyle
    {
        /// <summary>
        /// Strings cross the COM boundary as BSTR in both directions.
        /// </summary>
        [DispId(1)]
        string Format { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Read-only: callers change wrapping through the returned IXlsAlignment rather than
        /// replacing it.
        /// </summary>
        [DispId(2)]
        IXlsAlignment Alignment { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void Apply();
    }

    [Guid("12B7B224-C026-4EB6-BA94-C49B916F7740"), TypeIdentifier, ComImport]
    public interface IXlsWorkbook
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        IXlsWorksheet AddWorksheet([MarshalAs(UnmanagedType.BStr), In] string Name);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Close();
        /// <summary>
        /// IndexerName only changes the metadata name of this indexer, and C# callers still write
        /// workbook[index].
        /// </summary>
        [DispId(4), IndexerName("WorksheetByIndex")]
        IXlsWorksheet this[[In] int index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, TypeIdentifier, Guid("B150D9DA-1F10-4850-9ABB-76D9954796EE")]
    public interface IXlsWorksheet
    {
        /// <summary>
        /// The string cell value is exposed as a two-argument indexer, so C# code writes sheet[row,
        /// col] = text.
        /// </summary>
        [DispId(1), IndexerName("Label")]
        string this[[In] int row, [In] int col] { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Each SpecialName get_/set_ pair sharing one DispId is a parameterized COM property,
        /// which C# cannot declare, so callers invoke these accessors as ordinary methods.
        /// </summary>
        [DispId(2), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_Number([In] int row, [In] int col, [In] int n);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        int get_Number([In] int row, [In] int col);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void set_Float([In] int row, [In] int col, [In] double f);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        double get_Float([In] int row, [In] int col);
        /// <summary>
        /// The formula text is sent as a BSTR, and get_Formula returns it the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(4)]
        void set_Formula([In] int row, [In] int col, [MarshalAs(UnmanagedType.BStr), In] string Formula);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Formula([In] int row, [In] int col);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        IXlsStyle NewStyle();
        /// <summary>
        /// Getting or setting a style at a cell both use DispId 13, and the setter takes an
        /// IXlsStyle such as one made by NewStyle.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IXlsStyle get_StyleFromLocation([In] int row, [In] int col);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_StyleFromLocation([In] int row, [In] int col, [MarshalAs(UnmanagedType.Interface), In] IXlsStyle Style);
        /// <summary>
        /// The range is described by a string, and get_AreaToRangeAXAX returns such a string from
        /// two corner coordinates.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
        IXlsRange NewRange([MarshalAs(UnmanagedType.BStr), In] string cellrange);

        /// <summary>
        /// DispId 0x19 is decimal 25, and 0x2f and 0x39 below are 47 and 57.
        /// </summary>
        [DispId(0x19)]
        string Name { [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        string get_AreaToRangeAXAX([In] int row1, [In] int col1, [In] int row2, [In] int col2);
        /// <summary>
        /// Dates are passed as strings in both directions, not as DateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x39)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Date([In] int row, [In] int col);
        [DispId(0x39), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_Date([In] int row, [In] int col, [MarshalAs(UnmanagedType.BStr), In] string Date);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(89)]
        IXlsWorksheet AddWorksheetAfter([MarshalAs(UnmanagedType.BStr), In] string Name);
    }

    /// <summary>
    /// This GUID is IID_IDispatch, so the interface has no early-bound identity of its own.
    /// </summary>
    [ComImport, Guid("00020400-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IXlsMergedCells
    {
    }

    /// <summary>
    /// Also declared on IDispatch, so New is reached by late-bound dispatch and carries no DispId.
    /// </summary>
    [ComImport, Guid("00020400-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface CoXlsEngine
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IXlsWorkbook New([MarshalAs(UnmanagedType.BStr), In] string excelfilename);
    }
}
