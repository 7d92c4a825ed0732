/*
 * Local declaration of Excel's Workbooks collection, matched to Excel's own interface through its
 * GUID and TypeIdentifier, and used to open a workbook file. DefaultMember names _Default as the
 * member that late-bound callers reach by default. Its one declared method, Open, turns a file
 * path into a Workbook object, and it also implements IEnumerable, so foreach can walk the open
 * workbooks.
 */
namespace Microsoft.Office.Interop.Excel {
    using System;
    
    
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("000208DB-0000-0000-C000-000000000046")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Reflection.DefaultMemberAttribute("_Default")]
    public interface Workbooks : global::System.Collections.IEnumerable {
        
        /// <summary>
        /// Open takes the path as a BSTR plus fourteen optional VARIANTs. In C# 4 and later those
        /// can be omitted or named, as in Open(path) or Open(path, ReadOnly: true), and the runtime
        /// passes omitted ones as missing so Excel applies its own defaults. LCIDConversion(15)
        /// makes the runtime add the calling thread's culture LCID as a sixteenth unmanaged
        /// argument, after the fifteen declared ones. The Workbook comes back as a COM interface
        /// pointer wrapped by the runtime.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.LCIDConversionAttribute(15)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1923)]
        Microsoft.Office.Interop.Excel.Workbook Open(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] [global::System.Runtime.InteropServices.InAttribute()] 
                    string Filename, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object UpdateLinks, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object ReadOnly, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Format, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Password, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object WriteResPassword, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object IgnoreReadOnlyRecommended, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Origin, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Delimiter, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Editable, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Notify, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Converter, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object AddToMru, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object Local, 
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] 
                    object CorruptLoad);
    }
}
