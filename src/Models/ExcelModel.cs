/*
 * Builds an empty spreadsheet with a fixed file name in an ExcelPlugin folder under the temp path.
 * ExportExcel makes sure the folder exists and calls CreateExcelDocument. That method opens the
 * package and hands it to WriteExcelFile, which adds a visible Sheet1 and a hidden sheet named
 * HcmEmpImport. Failures are written to Trace and thrown again, so ExportExcel either returns true
 * or throws.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Focus.Common.DataStructs;
using Focus.Masters.BL;
using Focus.Masters.DataStructs;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.DS;
using Focus.HRMS.Service;

namespace HrmsApi.Models
{
    public class ExcelModel
    {
        string excelFilename = "EmployeeImport.xlsx";

        internal bool ExportExcel()
        {
            // GetTempPath ends with a directory separator, so plain concatenation yields a
            // subfolder path.
            string subDir = Path.GetTempPath() + @"ExcelPlugin\";
            string filename = "EmployeeImport.xlsx";
            // The folder is created only when missing, because the package file cannot be created
            // inside a folder that does not exist.
            if (!Directory.Exists(subDir))
            {
                Directory.CreateDirectory(subDir);
            }
            string fullpath = Path.Combine(subDir, filename);
            bool ret = CreateExcelDocument(fullpath, true);
            return ret;
        }


        private bool CreateExcelDocument(string fullPath, bool includeAutoFilter)
        {
            try
            {
                // The using block disposes the package whether WriteExcelFile returns or throws.
                using (SpreadsheetDocument spreadsheet = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(fullPath, SpreadsheetDocumentType.Workbook))
                {
                    WriteExcelFile(spreadsheet, includeAutoFilter);
                }

                System.Diagnostics.Trace.WriteLine("Successfully created: " + this.excelFilename);
                return true;
            }
            catch (Exception moduleEx)
            {
                System.Diagnostics.Trace.WriteLine("Failed, exception thrown: " + moduleEx.Message);
                // The exception reaches ExportExcel's caller after its message is traced.
                throw moduleEx;
            }
        }

        // Create the Excel file
        private static void WriteExcelFile(SpreadsheetDocument spreadsheet, bool includeAutoFilter)
        {
            try
            {
                WorkbookPart workbookPart = spreadsheet.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                // Create the Worksheet part and Sheet Data objects (pseudo equivalent to 'Sheet1').
                WorksheetPart newWorksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                newWorksheetPart.Worksheet = new Worksheet();
                SheetData sheetData = new SheetData();
                newWorksheetPart.Worksheet.Append(sheetData);
                // A Sheets element must exist in the workbook before a Sheet can be linked to the
                // worksheet part by its relationship id.
                Sheets sheets = spreadsheet.WorkbookPart.Workbook.AppendChild<Sheets>(new Sheets());
                Sheet sheet = new Sheet()
                {
                    Id = spreadsheet.WorkbookPart.GetIdOfPart(newWorksheetPart),
                    SheetId = 1,
                    Name = "Sheet1"
                };
                sheets.Append(sheet);

                workbookPart.Workbook.Save();

                //  Create hidden sheet for code list
                WorksheetPart hiddenWorksheetPart = spreadsheet.WorkbookPart.AddNewPart<WorksheetPart>();
                hiddenWorksheetPart.Worksheet = new Worksheet(new SheetData());
                // Picks up the Sheets element appended above, so both sheets sit in one list.
                Sheets sheetsCollection = spreadsheet.WorkbookPart.Workbook.GetFirstChild<Sheets>();
                string wvrelationshipId = spreadsheet.WorkbookPart.GetIdOfPart(hiddenWorksheetPart);

                // for each additional sheet, increment sheetID
                uint sheetId = 1;
                // With Sheet1 already present the largest SheetId is 1, so the hidden sheet gets
                // 2; SheetId values must differ within one workbook.
                if (sheetsCollection.Elements<Sheet>().Count() > 0)
                {
                    sheetId =
                        sheetsCollection.Elements<Sheet>().Select(s => s.SheetId.Value).Max() + 1;
                }

                string wvSheetName = "HcmEmpImport";
                Sheet wvSheetData = new Sheet() { Id = wvrelationshipId, SheetId = sheetId, Name = wvSheetName };
                sheetsCollection.Append(wvSheetData);
                spreadsheet.WorkbookPart.Workbook.Save();
                // enumerate the Sheets collection to find the code-list sheet and hide it.

                foreach (OpenXmlElement element in spreadsheet.WorkbookPart.Workbook.Sheets.ChildElements)
                {
                    // The match is by name, so only HcmEmpImport is marked hidden and Sheet1 stays
                    // visible.
                    if (((Sheet)element).Name == "HcmEmpImport")
                    {
                        ((Sheet)element).State = new EnumValue<SheetStateValues>(SheetStateValues.Hidden);
                    }
                }
                spreadsheet.WorkbookPart.Workbook.Save();




                spreadsheet.Close();


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }




}
