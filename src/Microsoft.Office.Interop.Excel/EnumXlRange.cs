/*
 * Embedded copy of Excel's XlRangeValueDataType enum, matched to Excel's own type through its
 * TypeIdentifier scope and name. The numeric values are what Excel receives, so they must stay
 * unchanged.
 */
namespace Microsoft.Office.Interop.Excel
{
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlRangeValueDataType")]
    public enum XlRangeValueDataType
    {
        xlRangeValueDefault = 10,
        xlRangeValueXMLSpreadsheet = 11,
        xlRangeValueMSPersistXML = 12
    }
}
