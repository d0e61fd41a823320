/*
 * A grid of text boxes, four per row, filled from pipe-separated lines of text, with lookup of a
 * box by row and column. setRows rebuilds every row on each call, and getIBox searches the boxes
 * it made.
 */
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.UserControls
{
    /// <summary>
    /// 可填写的表格：每行若干个文本框
    /// </summary>
    public class EditorDataGrid : Grid
    {
        /// <summary>
        /// 每行的列数
        /// </summary>
        public const int ColumnCount = 4;

        public EditorDataGrid()
        {
            for (int i = 0; i < ColumnCount; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition());
            }
        }

        /// <summary>
        /// 按文本设置行：一行一条，各列以“|”分隔，“@@”之后为行的标记
        /// </summary>
        public void setRows(string text)
        {
            // Old boxes and rows are removed first, so a second call replaces the rows instead of
            // appending to them.
            Children.Clear();
            RowDefinitions.Clear();
            // Converting CRLF to LF makes Windows and Unix line endings split the same way; blank
            // lines add no row.
            foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                var marker = line.IndexOf("@@");
                // Only the text before @@ is split into cells. For example, "a|b@@x" gives cells
                // "a" and "b", and "x" becomes the Tag of each box in that row.
                var cells = (marker < 0 ? line : line.Substring(0, marker)).Split('|');
                var row = RowDefinitions.Count;
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                for (int i = 0; i < ColumnCount; i++)
                {
                    // Missing cells give empty boxes and cells past the fourth are dropped; a line
                    // without @@ gives a null Tag.
                    var box = new TextBox { Text = i < cells.Length ? cells[i] : string.Empty, Tag = marker < 0 ? null : line.Substring(marker + 2) };
                    SetRow(box, row);
                    SetColumn(box, i);
                    Children.Add(box);
                }
            }
        }

        /// <summary>
        /// 某行某列的文本框
        /// </summary>
        public TextBox getIBox(int row, int column)
        {
            foreach (UIElement item in Children)
            {
                // Returns the first box at that position, or null when the row or column is out of
                // range.
                if (GetRow(item) == row && GetColumn(item) == column)
                {
                    return (TextBox)item;
                }
            }
            return null;
        }
    }
}
