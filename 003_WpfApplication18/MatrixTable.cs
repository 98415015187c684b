/*
 * Turns a list of text lines into a WPF Grid of read-only text boxes. Each line becomes one grid
 * row, and each piece left after splitting on the chosen separator characters becomes a column.
 * When a cell contains one of its column's ignore texts, the row's height drops to zero rather
 * than the row being removed. Text selected in any cell is recorded in public fields, so the
 * shared context menu's handlers can read which column and text were picked.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WpfApplication18
{
  public class MatrixTable
  {
    public MatrixTable(ContextMenu contextMenu)
    {
      this.contextMenu = contextMenu;
    }
    public IList datasource;
    public ContextMenu contextMenu;

    public List<char> splitParams = new List<char>();
    /// <summary>
    /// Indexed by column number. Columns past its end have no rules; adding one grows the array.
    /// </summary>
    public List<string>[] ignoreRows = new List<string>[100];
    /// <summary>
    /// Builds a new grid on every call, so rules changed since the last call apply to all rows.
    /// Each datasource item must be a string, or the cast throws.
    /// </summary>
    public Grid getTable()
    {
      if (datasource == null)
        throw new NullReferenceException();

      Grid matrix = new Grid();

      for (int r = 0;r<datasource.Count ;r++ )
      {

        RowDefinition row = new RowDefinition() ;
          row.Height = GridLength.Auto;
        if (matrix.RowDefinitions.Count < r + 1)
          matrix.RowDefinitions.Add(row);
        string[] cols;
        // With no separators the whole line is one cell; with ',' the line "a,b" gives cells "a"
        // and "b".
        if (splitParams.Count == 0)
          cols = new string[] { (string)datasource[r] }; 
        else
          cols = ((string)datasource[r]).Split(splitParams.ToArray());
        for (int c = 0; c < cols.Length; c++)
        {
          string col =cols[c];
          // Empty pieces get no text box but still use up their column index, so "a,,b" puts "b"
          // in column 2.
          if (col == "")
            continue;
          if (c < ignoreRows.Length && ignoreRows[c] != null)
          {
            foreach (string ignore in ignoreRows[c])
            {
              // A match only hides the row through its height; the row's text boxes stay in the
              // grid.
              if(col.IndexOf(ignore) != -1)
                row.Height = new GridLength(0);
            }
          }
          TextBox colTextBox = new TextBox();
          colTextBox.SelectionChanged += new RoutedEventHandler
            (textbox_SelectionChanged);
          colTextBox.IsReadOnly = true;
          colTextBox.Text = col;
          if(contextMenu != null)
            colTextBox.ContextMenu = contextMenu;
          addtogrid(matrix,r,c,colTextBox);
          if (matrix.ColumnDefinitions.Count < c + 1)
          {
              ColumnDefinition clm = new ColumnDefinition();
              clm.Width = GridLength.Auto;
              matrix.ColumnDefinitions.Add(clm);
          }

        }

      }
      // Splitters are added after the cells so they sit on top, one per column definition, each
      // spanning every row.
      for (int clmn = 0; clmn < matrix.ColumnDefinitions.Count; clmn++)
      {
          GridSplitter splitter = new GridSplitter();
          splitter.Width = 5;
          splitter.ResizeBehavior = GridResizeBehavior.CurrentAndNext ;
          matrix.Children.Add(splitter);
          Grid.SetRowSpan(splitter, matrix.RowDefinitions.Count);
          Grid.SetColumn(splitter,clmn);
      }

      return matrix;
    }
    public int selectedColumn;
    public string selectedText;
    /// <summary>
    /// Records the column and selection of whichever cell changed last; Window1's menu handlers
    /// read these fields when an item is clicked.
    /// </summary>
    void textbox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      TextBox txt = (TextBox)sender;
      selectedColumn = Grid.GetColumn(txt);
      selectedText = txt.SelectedText;      
    }
    private void addtogrid(Grid grid, int r, int c,
      System.Windows.Controls.Control textbox)
    {
      grid.Children.Add(textbox);
      Grid.SetColumn(textbox, c);
      Grid.SetRow(textbox, r);
    }

  }
}
