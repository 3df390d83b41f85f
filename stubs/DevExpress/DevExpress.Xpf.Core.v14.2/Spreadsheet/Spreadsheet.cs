// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// SpreadsheetControl.LoadDocument 는 .xlsx 첫 시트의 셀을 DocumentFormat.OpenXml 로 읽어
// 열 머리 A, B, C… 의 DataGrid 로 보여 준다.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using X = DocumentFormat.OpenXml.Spreadsheet;
using XPackaging = DocumentFormat.OpenXml.Packaging;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// LoadDocument gathers each cell of the first sheet as a zero-based row, column and text. The
    /// column comes from the letters of the cell reference, so C5 gives column 2 and row 4, or is
    /// the next index when there is no reference. It then fills a DataTable as large as the highest
    /// row and column, and cells with no value stay empty.
    /// </summary>
    public enum DocumentFormat { Xlsx }
}

namespace DevExpress.Xpf.Spreadsheet
{
    public class SpreadsheetControl : Decorator
    {
        readonly DataGrid mGrid = new DataGrid { IsReadOnly = true, CanUserSortColumns = false };

        public SpreadsheetControl()
        {
            Child = mGrid;
        }

        public void LoadDocument(string fileName, DevExpress.Spreadsheet.DocumentFormat format)
        {
            var cells = new List<Tuple<int, int, string>>();
            using (XPackaging.SpreadsheetDocument xlsx = XPackaging.SpreadsheetDocument.Open(fileName, false))
            {
                XPackaging.WorkbookPart book = xlsx.WorkbookPart;
                X.Sheet sheet = book.Workbook.Sheets.Elements<X.Sheet>().First();
                XPackaging.WorksheetPart part = (XPackaging.WorksheetPart)book.GetPartById(sheet.Id);
                X.SharedStringItem[] shared = book.SharedStringTablePart?.SharedStringTable.Elements<X.SharedStringItem>().ToArray();
                int rowIndex = 0;
                foreach (X.Row row in part.Worksheet.Descendants<X.Row>())
                {
                    rowIndex = row.RowIndex != null ? (int)row.RowIndex.Value - 1 : rowIndex + 1;
                    int colIndex = -1;
                    foreach (X.Cell cell in row.Elements<X.Cell>())
                    {
                        colIndex = cell.CellReference == null ? colIndex + 1
                            : cell.CellReference.Value.TakeWhile(char.IsLetter).Aggregate(0, (n, c) => n * 26 + char.ToUpperInvariant(c) - 'A' + 1) - 1;
                        string text = cell.CellValue?.Text ?? cell.InnerText;
                        if (cell.DataType != null && cell.DataType.Value == X.CellValues.SharedString && shared != null)
                            text = shared[int.Parse(text)].InnerText;
                        cells.Add(Tuple.Create(rowIndex, colIndex, text));
                    }
                }
            }

            DataTable table = new DataTable();
            int colCount = cells.Count == 0 ? 0 : cells.Max(c => c.Item2) + 1;
            for (int c = 0; c < colCount; c++)
                table.Columns.Add(c < 26 ? ((char)('A' + c)).ToString() : ((char)('A' + c / 26 - 1)).ToString() + (char)('A' + c % 26));
            int rowCount = cells.Count == 0 ? 0 : cells.Max(c => c.Item1) + 1;
            for (int r = 0; r < rowCount; r++) table.Rows.Add(table.NewRow());
            foreach (var cell in cells) table.Rows[cell.Item1][cell.Item2] = cell.Item3;
            mGrid.ItemsSource = table.DefaultView;
        }
    }
}
