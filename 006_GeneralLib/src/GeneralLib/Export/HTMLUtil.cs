/*
 * Turns a DataTable into a standalone HTML page. A shared CSS template is filled with three colors
 * per theme, and GetStyleContent picks one of the four filled styles. CreateHTMLFile then wraps
 * that style and the table markup from GetHtmlTableStrFromDataTable in a titled page and writes it
 * to disk.
 */
using System.Data;
using System.IO;
using System.Text;

namespace GeneralLib.Export
{
    public class HTMLUtil
    {
        /// <summary>
        /// Format template where {0} is the border color of every cell, {1} the header background
        /// and {2} the header text color; the doubled braces become single CSS braces after
        /// formatting. It must stay above the four theme fields, since static initializers run in
        /// textual order and formatting a still-null template throws.
        /// </summary>
        public static string UnformatterStyleString =
            @"<style type=""text/css"">
table {{
    border-collapse:collapse;
    width: 100%;
    word-break:break-all;
}}
td {{
    padding: 2px 4px;
    border: {0} 1px solid;
}}
th {{
    padding: 2px 4px;
    border: {0} 1px solid;
    background: {1};
    text-align: center;
    color: {2};
    font-weight:bold;
}}
caption 
{{
    font-size:150%;
    font-weight:bold;
}}
</style>";

        public static string TableGrayStyle =
            string.Format(UnformatterStyleString, /*{0}*/ "gray",
                          /*{1}*/ "dimgray",
                          /*{2}*/ "white");

        public static string TableBlueStyle =
            string.Format(UnformatterStyleString, /*{0}*/ "blue",
                          /*{1}*/ "darkblue",
                          /*{2}*/ "white");

        public static string TableRedStyle =
            string.Format(UnformatterStyleString, /*{0}*/ "red",
                          /*{1}*/ "darkred",
                          /*{2}*/ "white");

        public static string TableGreenStyle =
            string.Format(UnformatterStyleString, /*{0}*/ "green",
                          /*{1}*/ "darkgreen",
                          /*{2}*/ "white");

        /// <summary>
        /// 根据主题名称获取CSS
        /// </summary>
        /// <param name="theme"></param>
        /// <returns></returns>
        public static string GetStyleContent(ASNThemes theme)
        {
            // A theme outside the four cases leaves this empty, so the page gets no style block
            // and the table renders with browser defaults.
            string styleContent = string.Empty;
            switch (theme)
            {
                case ASNThemes.Gray:
                    styleContent = TableGrayStyle;
                    break;
                case ASNThemes.Blue:
                    styleContent = TableBlueStyle;
                    break;
                case ASNThemes.Red:
                    styleContent = TableRedStyle;
                    break;
                case ASNThemes.Green:
                    styleContent = TableGreenStyle;
                    break;
            }
            return styleContent;
        }

        /// <summary>
        /// 根据 数据表 创建 HTML文件
        /// </summary>
        /// <param name="filePath">准备创建的文件路径</param>
        /// <param name="title">标题</param>
        /// <param name="theme">主题</param>
        /// <param name="data">数据表</param>
        public static void CreateHTMLFile(string filePath, string title, 
            ASNThemes theme, DataTable data)
        {
            string styleContent = string.Empty;
            //根据主题名称获取CSS样式内容
            styleContent = GetStyleContent(theme);
            //在文件顶部插入样式内容
            string strHead = string.Format(
@"<html>
<head>
<title>{0}</title>
{1}
</head>
<body>
{2}
</body>
</html>", title, styleContent, HTMLUtil.GetHtmlTableStrFromDataTable(data));

            // A StreamWriter built from a path creates the file or overwrites an existing one,
            // writing UTF-8 text.
            StreamWriter sw = new StreamWriter(filePath);
            sw.WriteLine(strHead);
            sw.Close();
            sw.Dispose();
        }

        /// <summary>
        /// 根据数据表创建html表格字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetHtmlTableStrFromDataTable(DataTable data)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("<table>");
            {
                //标题栏
                strBuilder.Append("<tr>");

                // Header cells come from column names in column order, so a table with no columns
                // still yields an empty header row.
                foreach (DataColumn col in data.Columns)
                {
                    strBuilder.AppendFormat("<th>{0}</th>", col.ColumnName);
                }

                strBuilder.Append("</tr>");
            }
            {
                //表格当前的数据记录
                foreach (DataRow dr in data.Rows)
                {
                    strBuilder.Append("<tr>");
                    // ItemArray follows column order, so each cell lands under its header;
                    // AppendFormat writes a null or DBNull value as an empty cell and any other
                    // value through ToString.
                    object[] items = dr.ItemArray;
                    for (int i = 0; i < items.Length; i++)
                    {
                        object itemStr = items[i];
                        strBuilder.AppendFormat("<td>{0}</td>", itemStr);
                    }
                    strBuilder.Append("</tr>");
                }
            }
            strBuilder.Append("</table>");

            return strBuilder.ToString();
        }


    }
}
