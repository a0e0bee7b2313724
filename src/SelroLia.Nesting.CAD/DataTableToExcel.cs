using System;
using System.Collections.Generic;
using System.Data;
using SelroLia.CAD.ExcelExportUtils;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Provides functions for transferring data from <see cref="DataTable"/> to Excel file.
    /// </summary>
    public class DataTableToExcel
    {
        /// <summary>
        /// Saves <see cref="DataTable"/>s to Excel file at specified path.
        /// </summary>
        /// <param name="tables">Data tables to be saved.</param>
        /// <param name="filepath">Specified path.</param>
        /// <returns>True if everything is ok and false otherwise.</returns>
        public static bool SaveDataTableToFile(List<DataTable> tables, string filepath)
        {
            // Null, empty list or blank path yield false without touching the file.
            if (tables == null || tables.Count == 0 || string.IsNullOrWhiteSpace(filepath))
            {
                return false;
            }

            try
            {
                // The first table creates the workbook; the rest are appended as further sheets
                // named by TableName.
                var document = new ExcelDocument( filepath, tables[0], tables[0].TableName );

                for (int i = 1; i < tables.Count; i++)
                {
                    document.WriteData( filepath, tables[i], true, tables[i].TableName );
                }
            }
            catch ( Exception )
            {
                return false;
            }
            
            return true;
        }
    }
   
}
