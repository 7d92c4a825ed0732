/*
 * Local declaration of Excel's Range COM interface, made equivalent to Excel's own type through
 * TypeIdentifier and its GUID, so code can read and write cells without a separate interop
 * assembly at run time. Each member is called late-bound through IDispatch by its DispId, and
 * VARIANT arguments and results cross as object. Range also implements IEnumerable, so foreach can
 * walk its cells.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    
    
    /// <summary>
    /// InterfaceIsIDispatch routes calls through IDispatch::Invoke by DispId rather than by vtable
    /// slot. Member order here therefore does not matter, but each DispId must match Excel's.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("00020846-0000-0000-C000-000000000046")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : global::System.Collections.IEnumerable
    {
        /// <summary>
        /// Count is read through DispId 118. On the Range returned by Rows or Columns it counts
        /// those units, so usedRange.Rows.Count gives a row total.
        /// </summary>
        int Count
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(118)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// The indexer is named _Default and uses DispId 0, the default member. Both indexes are
        /// optional VARIANTs, and positions are relative to the range, so for a range starting at
        /// A1, range[2, 3] is cell C2.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        object this[
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object RowIndex, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object ColumnIndex]
        {
            // The getter returns the VARIANT result as object, which is usually a cell Range that
            // the caller must cast before reading its Value.
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            [global::System.Runtime.InteropServices.DispIdAttribute(0)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
            // Setting through the indexer writes to the addressed cell through the same DispId 0,
            // with the assigned value sent as a VARIANT.
            [global::System.Runtime.InteropServices.DispIdAttribute(0)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.OptionalAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Delete removes the range's cells. Shift is an optional VARIANT; if it is left out, Excel
        /// picks the shift direction from the shape of the range. The VARIANT result is returned as
        /// object.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.InteropServices.DispIdAttribute(117)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        object Delete(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Shift);

        /// <summary>
        /// EntireRow returns the full worksheet rows that cover this range as a new Range, so
        /// EntireRow.Delete(Type.Missing) removes whole rows instead of shifting only the range's
        /// cells.
        /// </summary>
        Microsoft.Office.Interop.Excel.Range EntireRow
        {
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.InteropServices.DispIdAttribute(247)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Rows returns the same cells viewed as a collection of rows. Its Count gives the number
        /// of rows, and indexing it selects a single row.
        /// </summary>
        Microsoft.Office.Interop.Excel.Range Rows
        {
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.InteropServices.DispIdAttribute(258)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Columns is the column view of the same cells. Columns.Count gives the column count,
        /// which pairs with Rows.Count to bound nested loops over a sheet.
        /// </summary>
        Microsoft.Office.Interop.Excel.Range Columns
        {
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.InteropServices.DispIdAttribute(241)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Row is the 1-based worksheet row number of the range's first row, for example 5 for a
        /// range that starts at B5.
        /// </summary>
        int Row
        {
            [global::System.Runtime.InteropServices.DispIdAttribute(257)]
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// get_Value and set_Value are the accessor pair for Excel's parameterized Value property
        /// under DispId 6, marked SpecialName because C# cannot declare a non-indexer property with
        /// a parameter. For a multi-cell range the result is a 1-based object[,] array; for one
        /// cell it is a single value.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        object get_Value(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object RangeValueDataType);

        /// <summary>
        /// set_Value writes through DispId 6. Pass Type.Missing as RangeValueDataType for the
        /// default form, and pass a 2-D array shaped like the range to fill many cells in one call.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void set_Value(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object RangeValueDataType, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object value);
    }
}
