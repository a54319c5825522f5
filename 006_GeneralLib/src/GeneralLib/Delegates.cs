using System.Collections.Generic;
using System.Data;
using GeneralLib.DesktopControls;

namespace GeneralLib
{
    /// <summary>
    /// Reports the progress text of a long job.
    /// </summary>
    public delegate void ProgressDelegate(string progressText);

    /// <summary>
    /// Hands one found record (its column values) and the total count of the results.
    /// </summary>
    public delegate void AddRecordDelegate(List<string> values, int resultCount);

    /// <summary>
    /// Searches the objects of a type in a scope by keyword and returns them as a table.
    /// </summary>
    public delegate DataTable SearchADObjects(string scope, string keyword, ObjectType type);
}
