/*
 * Shows one text file as a table. Opening a file reads its lines, restores the separator and
 * ignore rules saved for that path, and puts the grid built by MatrixTable into the scroll viewer.
 * Every rule added from the context menu also gets a button in the menu panel that removes it, and
 * each change rebuilds the grid and rewrites the rule file. A one-second timer watches the file's
 * write time and reloads its lines when it changes, and the last opened path, kept in user
 * settings, is reopened when the window loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Threading;
using ixroto;

namespace WpfApplication18
{
  /// <summary>
  /// Interaction logic for Window1.xaml
  /// </summary>
  public partial class Window1 : Window
  {
    public Window1()
    {
      InitializeComponent();
      this.CommandBindings.Add(new CommandBinding(
        ApplicationCommands.Open, OpenFile));
      this.Loaded += new RoutedEventHandler(Window1_Loaded);
    }
    List<string> splitParametrs = new List<string>();
    MatrixTable matrixTable;

    private string[] fileContent;
    private DispatcherTimer dispacherTimer;
    private DateTime lastWriteTime;
    void dispacherTimer_Tick(object sender, EventArgs e)
    {
      string path = Properties.Settings.Default.FilePath;
      DateTime fileLastWriteTime = File.GetLastWriteTime(path);
          // The default DateTime check skips the first tick, which only records the time. A change
          // seen later reloads the file and rebuilds the table without saving settings.
          // A file that is missing, locked or being written is read again on a later tick.
          if (fileLastWriteTime != lastWriteTime
            && lastWriteTime != new DateTime())
          {
            try
            {
              // Only the lines are replaced; the current split and ignore rules and their buttons
              // stay as they are.
              matrixTable.datasource = File.ReadAllLines(path);
            }
            catch (IOException)
            {
              return;
            }
            scrollViewer.Content = UpdateTable(false);
          }
      lastWriteTime = fileLastWriteTime;
    }


    private void OpenFile(object sender, ExecutedRoutedEventArgs e)
    {

      OpenFileDialog fd = new OpenFileDialog();
      bool? chosen = fd.ShowDialog(this);
      if (chosen == true)
      {
        OpenFile(fd.FileName);
      }

    }
    private void OpenFile(string path)
    {
      try
      {
        // A read failure returns before the table, settings or menu change, so the previous file
        // stays shown.
        fileContent = File.ReadAllLines(path);
      }
      catch (IOException)
      {
        return;
      }
      // A new MatrixTable starts with no rules, which is why the old rule buttons are cleared
      // below.
      ContextMenu menu = getContextMenu();
      matrixTable = new MatrixTable(menu);
      dispacherTimer.Start();
      // The path must be saved before LoadFile, because getSaveFileName derives the rule file name
      // from this setting.
      Properties.Settings.Default.FilePath = path;
      Properties.Settings.Default.Save();
 
          this.menu.Children.Clear();
   
 
        // The data must be set before LoadFile, whose rebuild would otherwise throw on a null
        // datasource.
        matrixTable.datasource = fileContent;
        LoadFile(matrixTable,path);
        scrollViewer.Content = UpdateTable(false);
     
    }

    [Serializable]
    private class saveLoadParams
    {
      public List<char> splitParams;
      public List<string>[] ignoreRows;

      /// <summary>
      /// For separator ',' and a 100-slot array where only slot 2 holds "x", this writes 1, 44,
      /// 100, then -1, -1, then 1 and "x", then 97 more -1 values.
      /// </summary>
      public void Write(Stream output)
      {
        BinaryWriter writer = new BinaryWriter(output);
        writer.Write(splitParams.Count);
        foreach (char split in splitParams)
          writer.Write((ushort)split);
        writer.Write(ignoreRows.Length);
        foreach (List<string> ignores in ignoreRows)
        {
          if (ignores == null)
          {
            writer.Write(-1);
            continue;
          }
          writer.Write(ignores.Count);
          foreach (string ignore in ignores)
            writer.Write(ignore);
        }
        writer.Flush();
      }

      /// <summary>
      /// Reads the fields in the order Write produced them; a truncated file throws
      /// EndOfStreamException, an IOException, before the caller applies any rule.
      /// </summary>
      public static saveLoadParams Read(Stream input)
      {
        BinaryReader reader = new BinaryReader(input);
        saveLoadParams param = new saveLoadParams();
        param.splitParams = new List<char>();
        int splitCount = reader.ReadInt32();
        for (int i = 0; i < splitCount; i++)
          param.splitParams.Add((char)reader.ReadUInt16());
        param.ignoreRows = new List<string>[reader.ReadInt32()];
        for (int i = 0; i < param.ignoreRows.Length; i++)
        {
          int ignoreCount = reader.ReadInt32();
          if (ignoreCount < 0) continue;
          param.ignoreRows[i] = new List<string>();
          for (int j = 0; j < ignoreCount; j++)
            param.ignoreRows[i].Add(reader.ReadString());
        }
        return param;
      }
    }
    /// <summary>
    /// Replays the saved rules through the same helpers the menu uses, so each rule gets its
    /// removal button. A missing rule file raises an IOException that is caught, and the file shows
    /// with no rules.
    /// </summary>
    private void LoadFile(MatrixTable matrixTable,string path )
    {
      this.Title = path;
      string saveFile = getSaveFileName();
      try
      {
        using (FileStream input = new FileStream(saveFile, FileMode.Open, 
          FileAccess.Read))
        {
        saveLoadParams param;

          param = saveLoadParams.Read(input);
          for (int i = 0; i < param.ignoreRows.Length;i++ )
          {
            if (param.ignoreRows[i] == null) continue;
            foreach(string ignore in param.ignoreRows[i])
            {
              ignoreRowAdd(i, ignore);
            }
          }
          foreach (char split in param.splitParams)
          {
            SplitAdd(split.ToString());
          }
          // Passing false rebuilds the grid without writing back the rules just read.
          scrollViewer.Content = UpdateTable(false);

        }
      }
      catch (IOException)
      { }
    }
    /// <summary>
    /// Builds the grid from the current rules and, only when save is true, writes those rules to
    /// the rule file afterwards.
    /// </summary>
    private Grid UpdateTable(bool save)
    {
      Grid table = matrixTable.getTable();
      if (save)
      {
        saveFile();
      }
      return table;
    }

    private void saveFile()
    {
      string saveFile = getSaveFileName();
      // FileMode.Create truncates any earlier rule file, so each save replaces the whole stored
      // rule set.
      using (FileStream output = new FileStream(saveFile, FileMode.Create,
   FileAccess.Write))
      {
        saveLoadParams param = new saveLoadParams();
        param.ignoreRows = matrixTable.ignoreRows;
        param.splitParams = matrixTable.splitParams;
        param.Write(output);
        output.Flush();
      }
    }

    private static string getSaveFileName()
    {
      // The rule file is chosen by the hash code of the saved path plus ".lvi" under the root
      // folder.
      string saveFile = DFile.GetRootFolder() +
        Properties.Settings.Default.FilePath.GetHashCode() + ".lvi";
      return saveFile;
    }
    /// <summary>
    /// One menu instance is shared by every cell; its two items act on the selection MatrixTable
    /// last recorded.
    /// </summary>
    private ContextMenu getContextMenu()
    {
      ContextMenu contextMenu = new ContextMenu();
      MenuItem split = new MenuItem();
      split.Header = "split";
      split.Click += new RoutedEventHandler(itemSplit_Click);
      MenuItem ignore = new MenuItem();
      ignore.Header = "ignore";
      ignore.Click += new RoutedEventHandler(ignoreRowMenu_Click);
      contextMenu.Items.Add(split);
      contextMenu.Items.Add(ignore);
      return contextMenu;
    }


    void ignoreRowMenu_Click(object sender, RoutedEventArgs e)
    {

if (string.IsNullOrEmpty(matrixTable.selectedText)) return;
ignoreRowAdd(matrixTable.selectedColumn, matrixTable.selectedText);
scrollViewer.Content = UpdateTable(true);
    }
/// <summary>
/// Used as a removal button's content; ToString gives the label, so column 2 with text "x" shows
/// "2:x".
/// </summary>
class ignoreButtonText
{
  public int column;
  public string ignore;
  public override string ToString()
  {
    return column + ":" + ignore;
  }
}
    /// <summary>
    /// Grows the ignore array when the column lies past its end; column 120, for example, resizes
    /// it to 121 slots. Adding the same text twice gives two entries and two buttons.
    /// </summary>
    private void ignoreRowAdd(int selectedColumn, string selectedText)
    {
      Button removeIgnore = new Button();
      removeIgnore.Content = new ignoreButtonText { column = selectedColumn,
      ignore = selectedText };
      removeIgnore.Click += new RoutedEventHandler(removeIgnore_Click);
      menu.Children.Add(removeIgnore);
      if (selectedColumn >= matrixTable.ignoreRows.Length)
        Array.Resize(ref matrixTable.ignoreRows, selectedColumn + 1);
      if (matrixTable.ignoreRows[selectedColumn] == null)
        matrixTable.ignoreRows[selectedColumn] = new List<string>();
      matrixTable.ignoreRows[selectedColumn].Add(selectedText);
    }
    void itemSplit_Click(object sender, RoutedEventArgs e)
    {
      if (string.IsNullOrEmpty(matrixTable.selectedText)) return;
      SplitAdd(matrixTable.selectedText);
      scrollViewer.Content = UpdateTable(true);
    }

    private void SplitAdd(string selectedText)
    {
      // Only the first selected character becomes a separator, so selecting ", " adds ','.
      Char splitChar = selectedText[0];
      Button removeSplit = new Button();
      removeSplit.Click += new RoutedEventHandler(removeSplit_Click);
      menu.Children.Add(removeSplit);
      removeSplit.Content = splitChar;
      matrixTable.splitParams.Add(splitChar);
    }

    void removeSplit_Click(object sender, RoutedEventArgs e)
    {
      Button btn = sender as Button;
      // The content is the boxed char set by SplitAdd; Remove drops only one occurrence, matching
      // one button per added entry.
      matrixTable.splitParams.Remove((Char)btn.Content);
      scrollViewer.Content = UpdateTable(true);
      menu.Children.Remove(btn);
    }


    void removeIgnore_Click(object sender, RoutedEventArgs e)
    {
      Button btn = (Button)sender;
      ignoreButtonText val = btn.Content as ignoreButtonText;
      // Removes one occurrence of the text from the column list recorded on the button; the list
      // itself stays, possibly empty.
      matrixTable.ignoreRows[val.column].Remove(val.ignore);
      scrollViewer.Content = UpdateTable(true);
      menu.Children.Remove(btn);
    }


    /// <summary>
    /// Splits each line on commas, so "a,b" becomes the two strings "a" and "b".
    /// </summary>
    static List<string[]> splitContent(string[] fileContent)
    {
      List<string[]> result = new List<string[]>();
      foreach (string line in fileContent)
      {
        result.Add(line.Split(','));
      }
      return result;
    }

    /// <summary>
    /// The timer must exist before OpenFile runs, because OpenFile starts it. An empty saved path
    /// means no earlier file to reopen.
    /// </summary>
    void Window1_Loaded(object sender, RoutedEventArgs e)
    {
      ContextMenu menu = getContextMenu();
      matrixTable = new MatrixTable(menu);

      dispacherTimer = new DispatcherTimer();
      dispacherTimer.Interval = TimeSpan.FromSeconds(1);
      dispacherTimer.Tick += new EventHandler(dispacherTimer_Tick);

      if (Properties.Settings.Default.FilePath != "")
      {
        try
        {
          OpenFile(Properties.Settings.Default.FilePath);
        }
        catch (IOException)
        {
        }
      }
    }
  }
}
