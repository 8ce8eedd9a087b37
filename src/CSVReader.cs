using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
    /// <summary>
    /// Returns grid[column, row]. A quoted field may hold commas and doubled quotes. The grid has
    /// one spare empty row at the end.
    /// </summary>
    public static string[,] SplitCsvGrid(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++) {
            char c = text[i];
            if (quoted) {
                // A newline or comma inside quotes stays in the field.
                if (c != '"') {
                    field.Append(c);
                } else if (i + 1 < text.Length && text[i + 1] == '"') {
                    field.Append(c);
                    i++;
                } else {
                    quoted = false;
                }
            } else if (c == '"') {
                // A quote also switches to quoted mode mid-field, and the quote itself is dropped.
                quoted = true;
            } else if (c == ',' || c == '\n') {
                row.Add(field.ToString());
                field.Clear();
                if (c == '\n') {
                    rows.Add(row);
                    row = new List<string>();
                }
            } else if (c != '\r') {
                field.Append(c);
            }
        }
        // Keeps a last line with no newline. A trailing newline adds no empty row.
        if (row.Count > 0 || field.Length > 0) {
            row.Add(field.ToString());
            rows.Add(row);
        }

        int width = 0;
        foreach (List<string> r in rows) {
            if (r.Count > width) width = r.Count;
        }
        // Short rows leave null cells. For "a,b\nc" the grid is 2 by 3, grid[1,1] is null and row
        // 2 is the spare. Empty text gives a 0 by 1 grid.
        string[,] grid = new string[width, rows.Count + 1];
        for (int y = 0; y < rows.Count; y++) {
            for (int x = 0; x < rows[y].Count; x++) {
                grid[x, y] = rows[y][x];
            }
        }
        return grid;
    }
}
