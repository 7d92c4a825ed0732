// Stand-in for Microsoft Excel through Office interop (Excel.Application, Workbook, Worksheet and
// classes behind the Workbooks, Sheets and Range interfaces of src/Microsoft.Office.Interop.Excel),
// which cannot run here. Only what HomeController's isvalid and generateFile call; the workbook file
// (.xls or .xlsx) is read and written for real through NPOI.
using System;
using System.Collections;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new WorkbookList();
    }

    class WorkbookList : Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            return new Workbook(Filename);
        }

        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }

    public class Workbook
    {
        readonly string path;
        readonly IWorkbook book;

        public Workbook(string path)
        {
            this.path = path;
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
                book = WorkbookFactory.Create(stream);
            Sheets = new SheetList(book);
        }

        public Sheets Sheets { get; }

        public void Save()
        {
            using (var stream = File.Create(path))
                book.Write(stream);
        }

        // Excel would ask about unsaved changes; the callers save first or change nothing.
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            book.Close();
        }
    }

    class SheetList : Sheets
    {
        readonly IWorkbook book;
        public SheetList(IWorkbook book) { this.book = book; }

        public object this[object Index] { get { return new Worksheet(book.GetSheetAt(Convert.ToInt32(Index) - 1)); } }

        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }

    public class Worksheet
    {
        readonly ISheet sheet;
        public Worksheet(ISheet sheet) { this.sheet = sheet; }

        // From the first to the last row and column that hold a cell; A1 when the sheet is empty.
        public Range UsedRange
        {
            get
            {
                int top = int.MaxValue, left = int.MaxValue, bottom = 0, right = 0;
                for (var rows = sheet.GetRowEnumerator(); rows.MoveNext(); )
                    foreach (ICell cell in ((IRow)rows.Current).Cells)
                    {
                        top = Math.Min(top, cell.RowIndex); bottom = Math.Max(bottom, cell.RowIndex);
                        left = Math.Min(left, cell.ColumnIndex); right = Math.Max(right, cell.ColumnIndex);
                    }
                if (top == int.MaxValue) top = left = 0;
                return new CellRange(sheet, top, left, bottom - top + 1, right - left + 1);
            }
        }

        public Range Cells
        {
            get { var v = sheet.Workbook.SpreadsheetVersion; return new CellRange(sheet, 0, 0, v.MaxRows, v.MaxColumns); }
        }

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                var a = new CellReference((string)Cell1);
                var b = new CellReference((string)Cell2);
                return new CellRange(sheet, Math.Min(a.Row, b.Row), Math.Min(a.Col, b.Col),
                    Math.Abs(b.Row - a.Row) + 1, Math.Abs(b.Col - a.Col) + 1);
            }
        }
    }

    // A block of cells: first row and column (0-based), its size, and what Count counts
    // (cells, or rows for Rows, columns for Columns).
    class CellRange : Range
    {
        readonly ISheet sheet;
        readonly int top, left, rows, cols, count;

        public CellRange(ISheet sheet, int top, int left, int rows, int cols, int count = -1)
        {
            this.sheet = sheet; this.top = top; this.left = left; this.rows = rows; this.cols = cols;
            this.count = count < 0 ? rows * cols : count;
        }

        public int Count { get { return count; } }
        public int Row { get { return top + 1; } }
        public Range Rows { get { return new CellRange(sheet, top, left, rows, cols, rows); } }
        public Range Columns { get { return new CellRange(sheet, top, left, rows, cols, cols); } }
        public Range EntireRow { get { return new CellRange(sheet, top, 0, rows, sheet.Workbook.SpreadsheetVersion.MaxColumns); } }

        // Deletes the range's whole rows (the callers delete only EntireRow) and moves the rows below up.
        public object Delete(object Shift)
        {
            int bottom = top + rows - 1, last = sheet.LastRowNum;
            for (int i = top; i <= Math.Min(bottom, last); i++)
                if (sheet.GetRow(i) != null) sheet.RemoveRow(sheet.GetRow(i));
            if (last > bottom)
            {
                sheet.ShiftRows(bottom + 1, last, -rows);
                for (int i = Math.Max(bottom + 1, last - rows + 1); i <= last; i++)
                    if (sheet.GetRow(i) != null) sheet.RemoveRow(sheet.GetRow(i));
            }
            return true;
        }

        // Cells[row, col] = value. Like Excel, text that reads as a number is stored as a number.
        public object this[object RowIndex, object ColumnIndex]
        {
            get { throw new NotImplementedException(); }
            set
            {
                int r = top + Convert.ToInt32(RowIndex) - 1, c = left + Convert.ToInt32(ColumnIndex) - 1;
                var cell = (sheet.GetRow(r) ?? sheet.CreateRow(r)).GetCell(c) ?? sheet.GetRow(r).CreateCell(c);
                double number;
                if (value == null) cell.SetBlank();
                else if (value is string && !double.TryParse((string)value, out number)) cell.SetCellValue((string)value);
                else cell.SetCellValue(Convert.ToDouble(value));
            }
        }

        // The values as a 1-based [rows, cols] array: numbers as double, text as string, empty cells null.
        public object get_Value(object RangeValueDataType)
        {
            var values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
            for (int i = 0; i < rows; i++)
            {
                var row = sheet.GetRow(top + i);
                for (int j = 0; row != null && j < cols; j++)
                {
                    var cell = row.GetCell(left + j);
                    if (cell == null) continue;
                    var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                    if (type == CellType.Numeric) values[i + 1, j + 1] = cell.NumericCellValue;
                    else if (type == CellType.String) values[i + 1, j + 1] = cell.StringCellValue;
                    else if (type == CellType.Boolean) values[i + 1, j + 1] = cell.BooleanCellValue;
                }
            }
            return values;
        }

        public void set_Value(object RangeValueDataType, object value) { throw new NotImplementedException(); }
        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }
}
