// Stand-in for the CAD host's API (not the real thing): spreadsheet export, written with the Open XML SDK.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SelroLia.CAD.ExcelExportUtils
{
	/// <summary>Writes DataTables as worksheets of an .xlsx file: a header row with the column names, then the rows.</summary>
	public class ExcelDocument
	{
		/// <summary>Creates (or overwrites) the workbook with one sheet.</summary>
		public ExcelDocument(string path, DataTable table, string sheetName) => WriteData(path, table, false, sheetName);

		/// <summary>With append the sheet is added to the existing workbook; otherwise the file is written anew.</summary>
		public void WriteData(string path, DataTable table, bool append, string sheetName)
		{
			if (append && File.Exists(path))
			{
				using (var doc = SpreadsheetDocument.Open(path, true))
					AddSheet(doc.WorkbookPart, table, sheetName);
				return;
			}
			using (var doc = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
			{
				var workbook = doc.AddWorkbookPart();
				workbook.Workbook = new Workbook(new Sheets());
				AddSheet(workbook, table, sheetName);
			}
		}

		static void AddSheet(WorkbookPart workbook, DataTable table, string sheetName)
		{
			var data = new SheetData();
			data.AppendChild(MakeRow(table.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName)));
			foreach (DataRow row in table.Rows)
				data.AppendChild(MakeRow(row.ItemArray));

			var sheetPart = workbook.AddNewPart<WorksheetPart>();
			sheetPart.Worksheet = new Worksheet(data);

			var sheets = workbook.Workbook.GetFirstChild<Sheets>() ?? workbook.Workbook.AppendChild(new Sheets());
			var used = sheets.Elements<Sheet>().ToList();
			sheets.AppendChild(new Sheet
			{
				Id = workbook.GetIdOfPart(sheetPart),
				SheetId = used.Select(s => s.SheetId.Value).DefaultIfEmpty(0u).Max() + 1,
				Name = UniqueName(sheetName, used.Select(s => s.Name.Value).ToList())
			});
			workbook.Workbook.Save();
		}

		/// <summary>Excel names: at most 31 characters, none of : \ / ? * [ ], different from the others.</summary>
		static string UniqueName(string name, List<string> used)
		{
			name = new string((name ?? "").Select(ch => ":\\/?*[]".IndexOf(ch) >= 0 ? '_' : ch).ToArray()).Trim();
			if (name.Length == 0)
				name = "Sheet" + (used.Count + 1);
			string result = name.Length > 31 ? name.Substring(0, 31) : name;
			for (int n = 2; used.Contains(result, StringComparer.OrdinalIgnoreCase); n++)
			{
				string suffix = " (" + n + ")";
				result = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
			}
			return result;
		}

		static Row MakeRow(IEnumerable<object> values)
		{
			var row = new Row();
			foreach (var value in values)
				row.AppendChild(MakeCell(value));
			return row;
		}

		static Cell MakeCell(object value)
		{
			switch (value)
			{
				case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
				case long _: case ulong _: case float _: case double _: case decimal _:
					return new Cell
					{
						DataType = CellValues.Number,
						CellValue = new CellValue(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture))
					};
				default:
					return new Cell
					{
						DataType = CellValues.InlineString,
						InlineString = new InlineString(new Text(Convert.ToString(value, CultureInfo.CurrentCulture)))
					};
			}
		}
	}
}
