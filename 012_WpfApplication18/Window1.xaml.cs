/*
 * Shows a text file as a grid in which each line is a row, split into cells by separator
 * characters the user picks. Per-column rules can hide rows, show only matching rows, or color
 * cells. Rules and separators are set through a context menu shared by every cell, listed as
 * removable buttons, and saved per file with DataContractSerializer so they come back when the
 * file is opened again. A one-second timer re-reads the file when its write time changes and
 * rebuilds the grid with the same rules. MatrixTable holds the state the window shares with it:
 * the lines, the rules, the separators and the last clicked cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using ixroto;


namespace WpfApplication18
{
    /// <summary>
    /// Color channels of a mark rule, kept as plain bytes so the rule can be serialized; getColor
    /// copies each one into a WPF Color.
    /// </summary>
    [Serializable]    
    public class RBG
    {
        public byte r;
        public byte b;
        public byte g;
        public byte a;
    }

    /// <summary>
    /// One rule for a single column: its action is taken when that column's cell contains str, or
    /// equals it when wholeCell is true. An empty str is accepted only with mark, and then it
    /// colors every cell in the column.
    /// </summary>
    [Serializable]
    public class ignoreRowsItem
    {
        public IgnoreAction action;
        public string str;
        public RBG color=null;
        public bool wholeCell = false;
    
    }

    /// <summary>
    /// What getTable does with a matching row: ignoreAllButThis leaves only matching rows visible
    /// once any such rule matches, ignore collapses the row, and mark colors the cell.
    /// </summary>
    [Serializable]
    public enum IgnoreAction
    {
        ignoreAllButThis,
        ignore,
        mark,
    }

    /// <summary>
    /// Builds the grid from datasource and the current rules, and records which cell was last
    /// clicked so the window's menu handlers know the column and the selected text.
    /// </summary>
    public class MatrixTable
    {
        /// <summary>
        /// Lines of the file, each cast to string in getTable; getTable throws when this is null.
        /// </summary>
        public IList datasource = null;
        /// <summary>
        /// Set by the cell mouse handlers and read by the menu handlers; selectedText is empty when
        /// nothing is highlighted.
        /// </summary>
        public TextBox selectedTextbox;
        public int selectedColumn;
        public int selectedRow;
        public string selectedText;

        /// <summary>
        /// Separator characters. With none, each line is a single cell in column 0. Duplicates are
        /// kept.
        /// </summary>
        public List<char> splitParams = new List<char>();
        /// <summary>
        /// One rule list per column index, filled lazily. Columns past its end have no rules;
        /// adding one grows the array.
        /// </summary>
        public List<ignoreRowsItem>[] ignoreRows = new List<ignoreRowsItem>[1000];
      
        /// <summary>
        /// Shared by every cell; when null, cells get no menu.
        /// </summary>
        public ContextMenu contextMenu;
        public MatrixTable(ContextMenu contextMenu)
        {
            this.contextMenu = contextMenu;        
        }
        /// <summary>
        /// Builds a new Grid on every call. Each line is split, each non-empty part becomes a
        /// read-only TextBox, and that column's rules are applied to it. After all lines are
        /// placed, column splitters are added and the ignoreAllButThis hiding is applied.
        /// </summary>
        public Grid getTable()
        {

            if (datasource == null) throw new NullReferenceException();
            Grid root = new Grid();
            List<int> hideRows = new List<int>();

            // One row definition per line, so grid row i is line i even when the row is collapsed.
            for (int i = 0; i < datasource.Count; i++)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;

                if (root.RowDefinitions.Count < i + 1) root.RowDefinitions.Add(rd);

                string[] parts;
                // With splitParams holding ',', the line "a,,b" gives the parts a, "" and b.
                if (splitParams.Count == 0) parts = new string[] { (string)datasource[i] };
                else parts = ((string)datasource[i]).Split(splitParams.ToArray());

           
                for (int j = 0; j < parts.Length; j++)
                {
                    string currText = parts[j];
                    // Empty parts get no cell, but j still advances. So "a,,b" puts cells in
                    // columns 0 and 2, and columns stay aligned across lines.
                    if (currText == "")
                    {
                    }
                    else
                    {
                     

                        TextBox textbox = new TextBox();
                        // Both press and release update the selection record, so text highlighted
                        // by a drag is read when the button is released.
                        textbox.PreviewMouseDown += new MouseButtonEventHandler(textbox_PreviewMouseDown);
                        textbox.PreviewMouseUp += new MouseButtonEventHandler(textbox_PreviewMouseDown);
                        textbox.IsReadOnly = true;
                        
                        textbox.Text = currText;

                        // Columns past the end of the rule array, or with no list yet, have no
                        // rules.
                        if (j < ignoreRows.Length && ignoreRows[j] != null)
                        {
                            foreach (var rule in ignoreRows[j])
                            {
                                // An empty str applies to the whole column. Only mark is accepted,
                                // and its color is set on every cell whatever the cell holds; any
                                // other action with an empty str throws.
                                if (rule.str == "")
                                {
                                    if (rule.action == IgnoreAction.mark)
                                    {
                                        if (rule.color == null) throw new Exception();
                                        textbox.Background = new SolidColorBrush(getColor(rule));
                                        continue;
                                    }
                                    else throw new Exception();
                                }

                                int ind = -1;
                                
                                // wholeCell compares the full cell text; otherwise a match
                                // anywhere inside the cell counts.
                                if (rule.wholeCell)
                                {
                                    if (rule.str == currText)
                                    {
                                        ind = 0;
                                    }
                                }
                                else
                                {
                                    ind = currText.IndexOf(rule.str);
                                }
                                if (ind != -1)
                                {
                                    switch (rule.action)
                                    {
                                        case IgnoreAction.ignore:
                                            // Collapses the row to zero height; the cell itself
                                            // stays in the grid.
                                            rd.Height = new GridLength(0);
                                            break;
                                        case IgnoreAction.ignoreAllButThis:
                                            // Only recorded here; the hiding is applied after all
                                            // lines are processed. A line can be added more than
                                            // once, once per matching cell or rule.
                                            hideRows.Add(i);
                                            break;
                                        case IgnoreAction.mark:
                                            if (rule.color == null) throw new Exception();
                                            // Applies the color only while Background reads null,
                                            // so a later matching mark rule in this cell does not
                                            // override an earlier one.
                                            if (textbox.Background == null) textbox.Background =  new SolidColorBrush(getColor(rule));
                                            break;
                                    }

                                    }
                            }
                        }

                        if (contextMenu != null) textbox.ContextMenu = contextMenu;

                        // Places the cell at row i, column j; a column definition is added below
                        // the first time a line reaches column j.
                        addtogrid(root, i, j, textbox);

                        if (root.ColumnDefinitions.Count < j + 1)
                        {
                            ColumnDefinition cd = new ColumnDefinition();
                            cd.Width = GridLength.Auto;

                            root.ColumnDefinitions.Add(cd);
                        }
                    }
                }            
            }
            
            // Adds one splitter per column, spanning all rows, so the user can drag column widths;
            // CurrentAndNext resizes the splitter's own column and the next one.
            for (int i = 0; i < root.ColumnDefinitions.Count; i++)
            {
                GridSplitter splitter = new GridSplitter();
                splitter.Width = 5;
                splitter.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
                root.Children.Add(splitter);
                Grid.SetRowSpan(splitter, root.RowDefinitions.Count);
                Grid.SetColumn(splitter, i);
            }
            
            if (hideRows.Count != 0)
            {                                
                for (int i = 0; i < root.RowDefinitions.Count; i++)
                {
                    root.RowDefinitions[i].Height = new GridLength(0);
                }
                foreach(int i in hideRows)
                {
                    root.RowDefinitions[i].Height = GridLength.Auto;
                }
            }
            return root;
        }

        /// <summary>
        /// Copies the rule's channels into a WPF Color; rule.color must not be null.
        /// </summary>
        public static Color getColor(ignoreRowsItem rule)
        {
            Color color = new Color();
            color.R = rule.color.r;
            color.B = rule.color.b;
            color.G = rule.color.g;
            color.A = rule.color.a;           
            return color;
        }

        /// <summary>
        /// Handles both press and release on a cell.
        /// </summary>
        private void textbox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            textbox_SelectionChanged(sender, e);                      
        }
        /// <summary>
        /// Records the clicked cell's row and column from its attached Grid properties, along with
        /// the control and its highlighted text.
        /// </summary>
        private void textbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            selectedColumn = Grid.GetColumn(textbox);
            selectedRow = Grid.GetRow(textbox);
            selectedTextbox = textbox;
            selectedText = textbox.SelectedText;
        }

        
        private void addtogrid(Grid grid, int r, int c, Control textbox)
        {
            grid.Children.Add(textbox);            
            Grid.SetColumn(textbox, c);
            Grid.SetRow(textbox, r);

        }

    }
  
    public partial class Window1 : Window
    {

        List<string> splitParametrs = new List<string>();
        MatrixTable matrixTable;
        /// <summary>
        /// Lines read by OpenFile; the timer writes later reads straight into
        /// matrixTable.datasource.
        /// </summary>
        string[] fileContent;
        DispatcherTimer dispacherTimer;
        /// <summary>
        /// Write time seen at the previous tick; it stays the default DateTime until the first
        /// tick.
        /// </summary>
        DateTime lastWriteTime;

        public Window1()
        {
            InitializeComponent();
            // Binds the Open command, with its standard Ctrl+O gesture, to the file dialog.
            this.CommandBindings.Add(new CommandBinding(
            ApplicationCommands.Open,
                OpenFile));

            Loaded += new RoutedEventHandler(Window1_Loaded);
        }

        /// <summary>
        /// Runs once a second, using the interval set in Window1_Loaded. The first tick only
        /// records the write time, because lastWriteTime is still the default; later ticks reload
        /// the file whenever the write time differs.
        /// </summary>
        void dispacherTimer_Tick(object sender, EventArgs e)
        {            
            string path = Properties.Settings.Default.FilePath;
            DateTime currWriteTime = File.GetLastWriteTime(path);
            if ((currWriteTime != lastWriteTime)&&(lastWriteTime!=new DateTime()))
            {
                // If the view is scrolled to the bottom before the reload, it asks the
                // ScrollViewer to go to the end.
                if (scrollViewer.ContentVerticalOffset == scrollViewer.ScrollableHeight)
                    scrollViewer.ScrollToEnd();

                // A file that is missing, locked or being written is read again on a later tick.
                try
                {
                    matrixTable.datasource = File.ReadAllLines(path);
                }
                catch (System.IO.IOException)
                {
                    return;
                }
                // Rules survive the reload because matrixTable is kept; passing false means
                // nothing is written.
                scrollViewer.Content = UpdateTable(false);
            }
            // Reached only after a successful reload or when the write time has not changed.
            lastWriteTime = currWriteTime;
        }

        private void OpenFile(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog Openfile = new OpenFileDialog();


            // ShowDialog returns bool?, and only true counts as a confirmed choice.
            bool dialogOk = Openfile.ShowDialog(this) == true;
            if (dialogOk != true) return;

            OpenFile(Openfile.FileName);
        }
        /// <summary>
        /// A read failure leaves the current table untouched. Otherwise a new MatrixTable drops the
        /// old rules, and the rule buttons are cleared before the saved rules for this path are
        /// loaded.
        /// </summary>
        private void OpenFile(string path)
        {
            try
            {
                fileContent = File.ReadAllLines(path);
            }
            catch(System.IO.IOException)
            {
                return;
            }   

            ContextMenu cm = getContextMenu();
            matrixTable = new MatrixTable(cm);
            // The timer is created in Window1_Loaded, which must run before this call.
            dispacherTimer.Start();
            // The path has to be in settings before LoadFile, because getSaveFileName builds the
            // rules file name from it. Saving also lets Window1_Loaded reopen this file on the
            // next start.
            Properties.Settings.Default.FilePath = path;
            Properties.Settings.Default.Save();
            menu.Children.Clear();


            matrixTable.datasource = fileContent;

            LoadFile(matrixTable, path);
            Grid root = UpdateTable(false);
            // Starts the view at the last lines of the file.
            scrollViewer.ScrollToEnd();

            scrollViewer.Content = root;

        }

        /// <summary>
        /// Restores the separators and rules written by saveFile for this path. Each one goes
        /// through the same methods the menu uses, so each gets a removal button. A missing rules
        /// file raises FileNotFoundException, which is an IOException, and nothing is loaded; a
        /// file that fails to deserialize is skipped.
        /// </summary>
        void LoadFile(MatrixTable matrixTable, string path)
        {
            Title = path;
            string filename = getSaveFileName();            
            
            try
            {                
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                try
                {
                    DataContractSerializer formatter = new DataContractSerializer(typeof(saveLoadParams));
                    saveLoadParams param = null;
                    try
                    {
                        param = (saveLoadParams)formatter.ReadObject(fs);
                    }
                    
                    catch(Exception ) { return; }

                    // Index j in the stored array is the column the rules belong to.
                    for (int j = 0; j < param.ignoreRows.Length; j++)
                    {
                        if (param.ignoreRows[j] != null)
                        {
                            foreach (ignoreRowsItem ignoreRow in param.ignoreRows[j])
                            {
                                ignoreRowAdd(j, ignoreRow);
                            }
                        }
                    }
                    
                    foreach (char split in param.splitParams)
                    {
                        // Each stored char becomes a one-character string, which SplitAdd turns
                        // back into that char.
                        SplitAdd(split.ToString());
                    }
                    

                    scrollViewer.Content = UpdateTable(false);
                }
                finally
                {
                    if (fs != null) fs.Dispose();
                }
            }
            catch (System.IO.IOException)
            {
            }
        }
        
        /// <summary>
        /// Rebuilds the grid and, when save is true, also writes the current rules; callers assign
        /// the result to scrollViewer.Content.
        /// </summary>
        private Grid UpdateTable(bool save)
        {
            Grid g = matrixTable.getTable();

            if (save)
            {
                saveFile();
            }
            return g;
                
        }

        /// <summary>
        /// Overwrites the rules file for the current path with splitParams and the whole ignoreRows
        /// array, null entries included.
        /// </summary>
        void saveFile()
        {
            
            string filename = getSaveFileName();
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                saveLoadParams param = new saveLoadParams();
                param.ignoreRows = matrixTable.ignoreRows;
                param.splitParams = matrixTable.splitParams;

                DataContractSerializer formatter = new DataContractSerializer(typeof(saveLoadParams));
                
                formatter.WriteObject(fs, param);
                fs.Flush();
            }
        }
       
        /// <summary>
        /// DataContractSerializer writes the fields of this [Serializable] type, so the field names
        /// are part of the stored format.
        /// </summary>
        [Serializable]
        class saveLoadParams
        {
            public List<char> splitParams;
            public List<ignoreRowsItem>[] ignoreRows;
        }

        /// <summary>
        /// Joins the folder returned by DFile.GetRootFolder, the hash code of the stored path and
        /// ".lvi", so each opened path gets its own rules file. The folder string is used as
        /// returned, with no separator added.
        /// </summary>
        static string getSaveFileName()
        {

            string filename = DFile.GetRootFolder() + Properties.Settings.Default.FilePath.GetHashCode() + ".lvi";

            return filename;
        }

       
        /// <summary>
        /// Builds one menu shared by every cell; its items act on the cell recorded by the last
        /// mouse press or release.
        /// </summary>
        ContextMenu getContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            MenuItem itemSplit = new MenuItem();
            itemSplit.Header = "split";
            itemSplit.Click += new RoutedEventHandler(itemSplit_Click);

            MenuItem ignoreRowMenu = new MenuItem();
            ignoreRowMenu.Header = "ignore";
            ignoreRowMenu.Click += new RoutedEventHandler(ignoreRowMenu_Click);

            MenuItem hideAllButThisMenuItem = new MenuItem();
            hideAllButThisMenuItem.Header = "hideOthers";
            hideAllButThisMenuItem.Click += new RoutedEventHandler(hideAllButThisMenuItem_Click);

            MenuItem colorTextItem = new MenuItem();
            colorTextItem.Header = "color";
            colorTextItem.Click += new RoutedEventHandler(colorTextItem_Click);

            cm.Items.Add(colorTextItem);
            cm.Items.Add(itemSplit);
            cm.Items.Add(ignoreRowMenu);
            cm.Items.Add(hideAllButThisMenuItem);

            return cm;
        }

        /// <summary>
        /// Adds a mark rule for the selected cell's column. With nothing highlighted, str is empty
        /// and the rule colors the whole column.
        /// </summary>
        private void colorTextItem_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            System.Windows.Forms.DialogResult selectedColorResult = cd.ShowDialog();
            if (selectedColorResult == System.Windows.Forms.DialogResult.OK)
            {
                int selectedColumn = matrixTable.selectedColumn;

                ignoreRowsItem irowsItem = new ignoreRowsItem();                
                irowsItem.color = new RBG() { b = cd.Color.B, g = cd.Color.G, r = cd.Color.R,a=cd.Color.A };
                irowsItem.str = matrixTable.selectedText;
                irowsItem.action = IgnoreAction.mark;
                // For a cell reading ERROR, selecting all of it gives wholeCell true; selecting
                // only ERR gives false, which means a substring match.
                irowsItem.wholeCell = (matrixTable.selectedTextbox.Text == matrixTable.selectedText);

                ignoreRowAdd(selectedColumn, irowsItem);
                scrollViewer.Content = UpdateTable(true);
            }
        }
        

        /// <summary>
        /// Adds an ignoreAllButThis rule, after which only rows whose cell in this column matches
        /// stay visible. An empty selection is refused, since getTable throws for an empty str with
        /// this action.
        /// </summary>
        private void hideAllButThisMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (matrixTable.selectedText == "") return;
            int selectedColumn = matrixTable.selectedColumn;

            ignoreRowsItem irowsItem = new ignoreRowsItem();            
            irowsItem.str = matrixTable.selectedText;
            irowsItem.action = IgnoreAction.ignoreAllButThis;
            irowsItem.wholeCell = (matrixTable.selectedTextbox.Text == matrixTable.selectedText);

            ignoreRowAdd(selectedColumn, irowsItem);
            scrollViewer.Content = UpdateTable(true);

        }
        
        /// <summary>
        /// Adds an ignore rule that collapses matching rows; an empty selection is refused for the
        /// same reason.
        /// </summary>
        private void ignoreRowMenu_Click(object sender, RoutedEventArgs e)
        {
            if (matrixTable.selectedText=="") return;
            int selectedColumn = matrixTable.selectedColumn;

            ignoreRowsItem irowsItem = new ignoreRowsItem();
            irowsItem.str = matrixTable.selectedText;
            irowsItem.action = IgnoreAction.ignore;
            irowsItem.wholeCell = (matrixTable.selectedTextbox.Text == matrixTable.selectedText);

            ignoreRowAdd(selectedColumn, irowsItem);
            scrollViewer.Content = UpdateTable(true);
        }

        /// <summary>
        /// Every rule enters the table here. It adds a removal button labelled column:text, colored
        /// like the rule when it is a mark, then stores the rule. The array grows to fit an index
        /// past its end: column 1200 resizes it to 1201 entries.
        /// </summary>
        void ignoreRowAdd(int selectedColumn, ignoreRowsItem irowsItem)
        {
            Button removeIgnoreButton = new Button();

            if (irowsItem.color != null) removeIgnoreButton.Background = new SolidColorBrush(MatrixTable.getColor(irowsItem));

            removeIgnoreButton.Content = new ignoreButtonText() { column = selectedColumn, ignore = irowsItem };
            removeIgnoreButton.Click += new RoutedEventHandler(removeIgnore_Click);
            menu.Children.Add(removeIgnoreButton);
           
            if (selectedColumn >= matrixTable.ignoreRows.Length) Array.Resize(ref matrixTable.ignoreRows, selectedColumn + 1);
            if (matrixTable.ignoreRows[selectedColumn] == null) matrixTable.ignoreRows[selectedColumn] = new List<ignoreRowsItem>();
            matrixTable.ignoreRows[selectedColumn].Add(irowsItem);
  
        }

        /// <summary>
        /// Adds the first character of the highlighted text as a separator and saves.
        /// </summary>
        private void itemSplit_Click(object sender, RoutedEventArgs e)
        {
            if (matrixTable.selectedText == "") return;
            SplitAdd(matrixTable.selectedText);
            scrollViewer.Content = UpdateTable(true);
        }

        void SplitAdd(string selectedText)
        {            
            // Only the first character is used; selectedText must not be empty, which
            // itemSplit_Click checks.
            char selectedChar = selectedText[0];
            Button b = new Button();
            b.Click += new RoutedEventHandler(removeSplit_Click);
            menu.Children.Add(b);
            // The button's content is the char itself, which removeSplit_Click casts back.
            b.Content = selectedChar;
            matrixTable.splitParams.Add(selectedChar);
        }
             
        /// <summary>
        /// Removes one occurrence of the char, so a separator added twice needs both of its buttons
        /// clicked.
        /// </summary>
        private void removeSplit_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            matrixTable.splitParams.Remove((char)b.Content);            
            scrollViewer.Content = UpdateTable(true);
            menu.Children.Remove(b);                        
        }

        /// <summary>
        /// The button content carries the column and the rule object itself, so Remove drops that
        /// exact instance.
        /// </summary>
        void removeIgnore_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            ignoreButtonText ibt = b.Content as ignoreButtonText;

            matrixTable.ignoreRows[ibt.column].Remove(ibt.ignore);
            scrollViewer.Content = UpdateTable(true);
            menu.Children.Remove(b);
        }
       
        /// <summary>
        /// Button content for a rule; the button shows its ToString, giving labels such as 2:ERROR.
        /// </summary>
        class ignoreButtonText
        {
            public int column;
            public ignoreRowsItem ignore;
            public override string ToString()
            {
                return column + ":" + ignore.str;
            }
        }

        /// <summary>
        /// Splits each line on commas, giving one array of fields per line.
        /// </summary>
        static List<string[]> splitContent(string[] fileContent)
        {            
            List<string[]> strings = new List<string[]>();
            foreach (string str in fileContent)
            {
                strings.Add(str.Split(new char[] { ',' }));
            }
            return strings;
        }

        /// <summary>
        /// Creates the table and the timer before reopening the last file, since OpenFile starts
        /// the timer. The saved path is tried only when it is not empty.
        /// </summary>
        void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = getContextMenu();
            matrixTable = new MatrixTable(cm);

            dispacherTimer = new DispatcherTimer();
            dispacherTimer.Interval = TimeSpan.FromSeconds(1);
            dispacherTimer.Tick += new EventHandler(dispacherTimer_Tick);

            if (Properties.Settings.Default.FilePath!= "")
            {
                try
                {
                    OpenFile(Properties.Settings.Default.FilePath);
                }
                catch (System.IO.IOException) { }
            }
        }


    }
    
}
