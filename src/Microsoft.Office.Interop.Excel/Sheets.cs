/*
 * Local declaration of Excel's Sheets collection interface, tied to Excel's own type through its
 * GUID and TypeIdentifier. It lets code fetch a sheet through the indexer or enumerate every sheet
 * with foreach.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    
    
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("000208D7-0000-0000-C000-000000000046")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface Sheets : global::System.Collections.IEnumerable
    {
        
        /// <summary>
        /// Index is a required VARIANT: an int selects a 1-based position and a string selects a
        /// sheet by name, so this[1] is the first sheet. The result arrives as an IDispatch object
        /// that the caller casts to a worksheet type.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        object this[[global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] object Index] {
            [global::System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
}
