/*
 * Converts between comma-separated text files and DataTable objects. GetDatatableFromCSV reads a
 * whole file, takes its first line as column names and adds one row per non-blank line. Lines
 * without quotes are split directly, while lines with quotes go through a character scanner that
 * handles quoted fields and doubled-quote escapes. CreateCsvFile does the reverse, writing a
 * header line and one line per row, and quotes values that contain commas or quotes. The two
 * methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Data.OleDb;

namespace GeneralLib.Export
{
    public class CSVUtil
    {
        #region Get CSV to datatable
        public static DataTable GetDatatableFromCSV(string FileName)
        {
            DataTable dt = new DataTable("Data");
            try
            {
                string[] fileLines = File.ReadAllLines(FileName);

                // An empty file yields an empty table named "Data" with no columns.
                if (fileLines.Length == 0)
                    return dt;

                // The header is split on every comma with no quote handling, and the names are
                // trimmed; the column count set here limits how many values later rows can hold.
                string[] header = fileLines[0].Split(',');

                for (int i = 0; i < header.Length; i++)
                {
                    dt.Columns.Add(header[i].Trim());
                }

                for (int i = 1; i < fileLines.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(fileLines[i]))
                        continue;

                    DataRow dr = dt.NewRow();

                    // Lines without a quote are split directly, and their values are not trimmed;
                    // ItemArray fills the columns from left to right.
                    if (!fileLines[i].Contains('"'))
                    {
                        dr.ItemArray = fileLines[i].Split(',');
                        dt.Rows.Add(dr);
                        continue;
                    }

                    // inQuotes marks an open quoted field, and quoteClosed marks a field already
                    // stored at its closing quote, so the comma after it does not store a second,
                    // empty value.
                    bool inQuotes = false;
                    bool quoteClosed = false;
                    List<string> colList = new List<string>();
                    string colValue = string.Empty;

                    char[] allChar = fileLines[i].ToCharArray();
                    for (int y = 0; y < allChar.Length; y++)
                    {
                        if (allChar[y] == '"')
                        {
                            // A doubled quote inside a quoted field adds one quote, and y++ skips
                            // the second quote.
                            if (inQuotes && y + 1 < allChar.Length && allChar[y + 1] == '"')
                            {
                                colValue += allChar[y++];
                            }
                            else if (inQuotes)
                            {
                                inQuotes = false;
                                colList.Add(colValue.Trim());
                                colValue = string.Empty;
                                quoteClosed = true;
                            }
                            else
                            {
                                inQuotes = true;
                                quoteClosed = false;
                            }
                            continue;
                        }

                        // Commas inside quotes fall through and become part of the value.
                        if (allChar[y] == ',')
                        {
                            if (!inQuotes)
                            {
                                if (quoteClosed)
                                {
                                    quoteClosed = false;
                                }
                                else
                                {
                                    colList.Add(colValue.Trim());
                                    colValue = string.Empty;
                                }
                                continue;
                            }
                        }
                        colValue += allChar[y];
                    }

                    // The last field has no trailing comma, so it is still pending here, and it is
                    // added only when exactly one column is still unfilled. Trace: a,"x,""y""",b
                    // with three columns gives a, x,"y" and b.
                    if (colList.Count == dt.Columns.Count - 1)
                        colList.Add(colValue.Trim());
                    dr.ItemArray = colList.ToArray();
                    dt.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                // The bare throw keeps the original stack trace after the message is logged.
                throw;
            }

            return dt;
        }
        #endregion
        #region Create CSV file
        public static void CreateCsvFile(string filePath, DataTable dataTable)
        {
            // The false argument means an existing file is overwritten rather than appended to.
            using (StreamWriter sw = new StreamWriter(filePath, false))
            {
                StringBuilder sb = new StringBuilder();
                foreach (DataColumn dc in dataTable.Columns)
                {
                    if (sb.Length > 0)
                        sb.Append(",");

                    // Column names lose any quotes and are written without quoting.
                    sb.Append(dc.ColumnName.Replace("\"", ""));
                }
                sb.AppendLine();

                foreach (DataRow dr in dataTable.Rows)
                {
                    List<string> stringList = new List<string>();
                    object[] obj = dr.ItemArray;
                    for (int i = 0; i < obj.Length; i++)
                    {
                        // A DBNull value becomes an empty string here.
                        var stringValue = obj[i].ToString();
                        if (stringValue.Contains(",") || stringValue.Contains("\""))
                        {
                            // A value such as say "hi" is written as "say ""hi""".
                            stringValue = "\"" + stringValue.Replace("\"", "\"\"") + "\"";
                        }
                        // Only Environment.NewLine sequences are replaced, after quoting, so that
                        // each row stays on one line.
                        if (stringValue.Contains(Environment.NewLine))
                        {
                            stringValue = stringValue.Replace(Environment.NewLine, " ");
                        }
                        stringList.Add(stringValue);
                    }
                    sb.Append(string.Join(",", stringList.ToArray()));
                    sb.Append(Environment.NewLine);
                }

                // WriteLine adds a terminator after the last row's own newline, leaving an empty
                // final line that the reader skips.
                sw.WriteLine(sb.ToString());
                sw.Close();
            }
        }
        #endregion
    }
}
