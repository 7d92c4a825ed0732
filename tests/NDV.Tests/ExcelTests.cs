/*
 * Tests HomeController's process and generateFile actions by calling them directly, using NPOI
 * both to build the workbooks that are uploaded and to read back the one generateFile rewrites.
 * The upload tests build a header row and one data row in memory and pass them to process through
 * Upload. They then check the view name, the view-data message, and whether a copy was left in the
 * file folder, and Upload deletes anything it may have left under file and deletefiles. The
 * template test rebuilds the database, adds a stray row to template.xls and afterwards restores
 * that file from a temporary copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using MapSuite_using_MVC.Controllers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace NDV.Tests
{
    // POST /Home/process checks an uploaded sheet and keeps it in ~/file when it is valid.
    public class ExcelUploadTests
    {
        /// <summary>
        /// These are the content types for .xls and .xlsx. BadUploadIsRefused also uses Xls to
        /// choose an .xls name and an HSSF book, and any other type gets .xlsx and an XSSF book.
        /// </summary>
        const string Xls = "application/vnd.ms-excel";
        const string Xlsx = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        // A sheet of the upload format: sr, Year, Gender, Age Group and two figures; a null cell stays empty.
        static byte[] Sheet(bool xlsx, string yearHeader, params object[] cells)
        {
            // HSSFWorkbook writes the binary .xls format and XSSFWorkbook writes .xlsx, so the
            // bytes match the extension each test puts in the file name.
            IWorkbook book = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            // Row 0 holds the headers and row 1 holds the given cells, so Sheet(true, "Year", 1,
            // 1998, "Male", "15 - 19", 1200, 7) gives a second row of 1, 1998, Male, 15 - 19,
            // 1200, 7.
            object[][] rows = {
                new object[] { "sr", yearHeader, "Gender", "Age Group", "Urban", "Rural" },
                cells };
            for (int i = 0; i < rows.Length; i++)
            {
                var row = sheet.CreateRow(i);
                for (int j = 0; j < rows[i].Length; j++)
                    if (rows[i][j] == null) continue;
                    else if (rows[i][j] is string) row.CreateCell(j).SetCellValue((string)rows[i][j]);
                    else row.CreateCell(j).SetCellValue(Convert.ToDouble(rows[i][j]));
            }
            // ToArray still works on a closed MemoryStream, so the bytes can be taken after Write
            // whether or not Write closed the stream.
            var stream = new MemoryStream();
            book.Write(stream);
            return stream.ToArray();
        }

        // Runs process with the upload and removes what it wrote under the web root.
        static ViewResult Upload(string name, string contentType, byte[] content, out bool kept)
        {
            // Both paths are deleted in finally, so a run leaves neither file behind whatever
            // happens. File.Delete does nothing when a file is absent.
            var kept1 = Path.Combine(Site.WebRoot, "file", name);
            var checked1 = Path.Combine(Site.WebRoot, "deletefiles", name);
            try
            {
                var result = (ViewResult)new HomeController().With(null, null, new FakeFile("photo", name, contentType, content)).Invoke("process");
                // kept has to be read here, before finally deletes the file.
                kept = File.Exists(kept1);
                return result;
            }
            finally { File.Delete(kept1); File.Delete(checked1); }
        }

        [Fact]
        public void ValidSheetIsAcceptedAndKept()
        {
            bool kept;
            // This is the one row that passes: numeric sr and year, a known gender, an age group,
            // and numbers in both figure columns.
            var result = Upload("ndv-test-valid.xlsx", Xlsx, Sheet(true, "Year", 1, 1998, "Male", "15 - 19", 1200, 7), out kept);
            Assert.Equal("AttachFile", result.ViewName);
            Assert.Equal("Succesfully uploaded", result.ViewData["success"]);
            Assert.True(kept);
        }

        /// <summary>
        /// Each case changes one thing from the valid upload: the year header, the year, the
        /// gender, the first figure, or the content type. The first four expect a message under
        /// ViewData fail and the last under error.
        /// </summary>
        [Theory]
        [InlineData("Yr", 1998, "Male", 1200, Xls, "fail")]
        [InlineData("Year", 1946, "Male", 1200, Xls, "fail")]
        [InlineData("Year", 1998, "Other", 1200, Xlsx, "fail")]
        [InlineData("Year", 1998, "Female", "many", Xlsx, "fail")]
        [InlineData("Year", 1998, "Male", 1200, "text/plain", "error")]
        public void BadUploadIsRefused(string yearHeader, int year, string gender, object figure, string contentType, string message)
        {
            bool kept;
            // With text/plain the name still ends in .xlsx and the bytes are a well-formed
            // workbook, so only the content type is wrong.
            var result = Upload("ndv-test-bad" + (contentType == Xls ? ".xls" : ".xlsx"), contentType,
                Sheet(contentType == Xls, yearHeader, 1, year, gender, "15 - 19", figure, 7), out kept);
            // message picks both the view-data key and its text, and both strings are asserted
            // exactly as written.
            Assert.Equal(message == "fail" ? "Don't use special character / , ? . ect" : "Invalid Entention olny excel file", result.ViewData[message]);
            Assert.Null(result.ViewData["success"]);
            Assert.False(kept);
        }

        /// <summary>
        /// The first case leaves sr as a number but puts text in the last figure column. The second
        /// leaves the sr cell empty and keeps every figure numeric.
        /// </summary>
        [Theory]
        [InlineData(1, "many")]   // the last column holds a figure too
        [InlineData(null, 7)]     // an empty cell
        public void SheetWithAnEmptyCellOrABadLastFigureIsRefused(object sr, object last)
        {
            bool kept;
            var result = Upload("ndv-test-bad.xlsx", Xlsx, Sheet(true, "Year", sr, 1998, "Male", "15 - 19", 1200, last), out kept);
            Assert.Equal("Don't use special character / , ? . ect", result.ViewData["fail"]);
            Assert.False(kept);
        }

        [Fact]
        public void FileWithAnotherExtensionIsNotWritten()
        {
            bool kept;
            // The bytes and content type are those of a valid .xls, so only the .aspx name
            // differs, and kept shows that nothing was written under ~/file.
            var result = Upload("ndv-test-bad.aspx", Xls, Sheet(false, "Year", 1, 1998, "Male", "15 - 19", 1200, 7), out kept);
            Assert.Equal("Invalid Entention olny excel file", result.ViewData["error"]);
            Assert.False(kept);
        }
    }

    // GET /Home/generateFile?y= rewrites ~/file/template.xls for an attribute.
    [Collection("db")]
    public class ExcelTemplateTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a freshly built
        /// database.
        /// </summary>
        public ExcelTemplateTests() { Db.Fresh(); }

        [Fact]
        public void TemplateGetsTheAttributesColumnsAnd15Rows()
        {
            var template = Path.Combine(Site.WebRoot, "file", "template.xls");
            // The copy lets finally put template.xls back, because both this test and generateFile
            // overwrite it.
            var copy = Path.GetTempFileName();
            File.Copy(template, copy, true);
            try
            {
                IWorkbook book;   // a leftover row that generateFile must delete
                using (var stream = File.OpenRead(template)) book = WorkbookFactory.Create(stream);
                // Row 20 lies past the header and 15 data rows, so LastRowNum being 15 afterwards
                // shows that this row was removed.
                book.GetSheetAt(0).CreateRow(20).CreateCell(0).SetCellValue("old");
                using (var stream = File.Create(template)) book.Write(stream);

                var result = (JsonResult)new HomeController().With(null, Site.Form("y", "Religion")).Invoke("generateFile");
                Assert.Equal("Done", result.Data);
                using (var stream = File.OpenRead(template))
                {
                    var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
                    // The expected header is the four fixed columns followed by three Religion
                    // values, in this order.
                    Assert.Equal(new[] { "sr", "Year", "Gender", "Age Group", "Muslim", "Christian", "Hindu" },
                        sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                    // LastRowNum is 0-based, so 15 means the header plus rows 1 to 15, and row
                    // 15's sr of 15 numbers them in order. LastCellNum is one past the last column
                    // index, so 7 matches the seven headers.
                    Assert.Equal(15, sheet.LastRowNum);
                    Assert.Equal(15.0, sheet.GetRow(15).GetCell(0).NumericCellValue);
                    Assert.Equal(7, sheet.GetRow(15).LastCellNum);
                }
            }
            finally { File.Copy(copy, template, true); File.Delete(copy); }
        }
    }
}
