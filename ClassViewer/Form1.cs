/*
 * Offers a live search over the types loaded in the running process: each edit of the text box
 * rebuilds the list box with matching type names or members. The pattern is split by a regular
 * expression into class, member, parameter-type and return-type parts. Methods, properties and
 * fields are turned into MyMethodInfo records, whose ToString gives the list lines. Key presses in
 * the text box move the list selection, and Return copies the selected line back into the text
 * box, which starts a new search.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Text;

namespace ClassViewer
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // The text box handlers are attached only once the form has loaded, so edits made
            // before that trigger no search.
            this.Load += new System.EventHandler(this.Form1_Load);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this._patternTextBox.TextChanged += new System.EventHandler(this.patternTextBox_TextChanged);
            this._patternTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.patternTextBox_KeyDown);
        }

        private void patternTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (this._resultListBox.Items.Count == 0)
            {
                return;
            }
            if (e.KeyCode == Keys.PageUp)
            {
                if (!(this._resultListBox.SelectedIndex - 10 > -1))
                    this._resultListBox.SelectedIndex = 0;
                else
                    this._resultListBox.SelectedIndex -= 10;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.PageDown)
            {
                if (!(this._resultListBox.SelectedIndex + 10 < this._resultListBox.Items.Count))
                    this._resultListBox.SelectedIndex = this._resultListBox.Items.Count - 1;
                else
                    this._resultListBox.SelectedIndex += 10;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Down)
            {
                if (!(this._resultListBox.SelectedIndex + 1 < this._resultListBox.Items.Count))
                    this._resultListBox.SelectedIndex = -1;
                this._resultListBox.SelectedIndex += 1;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Up)
            {
                if (!(this._resultListBox.SelectedIndex - 1 > -1))
                    this._resultListBox.SelectedIndex = this._resultListBox.Items.Count - 1;
                else
                    this._resultListBox.SelectedIndex -= 1;
                e.Handled = true;
            }
            // Setting Text raises TextChanged when the text differs, so choosing a line re-runs
            // the search on that line. The caret is then moved to the end of the text.
            if (this._resultListBox.SelectedIndex != -1 && e.KeyCode == Keys.Return)
            {
                this._patternTextBox.Text = (string)this._resultListBox.SelectedItem;
                this._patternTextBox.SelectionStart = this._patternTextBox.Text.Length;
            }
        }

        /// <summary>
        /// The list is cleared on every edit, but a search runs only for more than three
        /// characters.
        /// </summary>
        private void patternTextBox_TextChanged(object sender, EventArgs e)
        {
            this._resultListBox.Items.Clear();
            if (this._patternTextBox.Text.Length > 3)
            {
                string text = this._patternTextBox.Text;
                // For example, "String Sub(Int:Str" yields class "String", method "Sub", parametrs
                // "Int" and returntype "Str". The closing parenthesis is optional.
                Match match = Regex.Match(text, @"^(?<class>[\w.`]+)? ?(?<method>\w+)?(?:\((?<parametrs>[\w ]+)\)?)?(?::(?<returntype>\w+))?", RegexOptions.IgnoreCase);
                string _class = match.Groups["class"].Value;
                string _methodtext = match.Groups["method"].Value;
                string _returntype = match.Groups["returntype"].Value;
                string _Parametrs = match.Groups["parametrs"].Value;
                // Only assemblies already loaded into the domain are searched, and nested types
                // are skipped.
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                var types = from _assembly in assemblies
                            from _module in _assembly.GetModules(true)
                            from _type in _module.GetTypes()
                            where !_type.IsNested
                            select _type;
                // A dotted class part must equal a type's whole FullName. Otherwise it is a
                // case-insensitive prefix of the short name, with shorter names first, so "Str"
                // lists String before StringBuilder.
                if (_class.Contains('.'))
                {
                    types = types.Where(_type => _type.FullName.CompareTo(_class) == 0);
                }
                else
                {
                    types = types.Where(_type => _type.Name.StartsWith(_class, true, CultureInfo.CurrentCulture)).OrderBy(_type => _type.Name.Length);
                }
                // Member records are built only when some member part was typed; otherwise the
                // matching type names are listed.
                if (_Parametrs.Length > 0 || _methodtext.Length > 0 || _returntype.Length > 0)
                {
                    // GetMembers filtered to MethodInfo also yields property accessors such as
                    // get_Length. Properties and fields get an empty parameter array, so any
                    // parameter filter drops them.
                    var members = (from _type in types
                                   from _methodInfo in _type.GetMembers().OfType<MethodInfo>()
                                   select
                                       new MyMethodInfo()
                                       {
                                           _name = _methodInfo.Name,
                                           _classname = _methodInfo.DeclaringType.FullName,
                                           _ReturnType = _methodInfo.ReturnType.Name,
                                           _Parametrs = _methodInfo.GetParameters()
                                       }).Concat(from _type in types
                                                 from _propertyInfo in _type.GetProperties()
                                                 select
                                                     new MyMethodInfo()
                                                     {
                                                         _name = _propertyInfo.Name,
                                                         _classname = _propertyInfo.DeclaringType.FullName,
                                                         _ReturnType = _propertyInfo.PropertyType.Name,
                                                         _Parametrs = new ParameterInfo[0]
                                                     }).Concat(from _type in types
                                                               from _fieldInfo in _type.GetFields()
                                                               select
                                                                   new MyMethodInfo()
                                                                   {
                                                                       _name = _fieldInfo.Name,
                                                                       _classname = _fieldInfo.DeclaringType.FullName,
                                                                       _ReturnType = _fieldInfo.FieldType.Name,
                                                                       _Parametrs = new ParameterInfo[0]
                                                                   });
                    if (_Parametrs.Length > 0)
                    {
                        // Each member is paired with each of its parameters, so a method appears
                        // once for every parameter whose type name starts with the text.
                        var Parametrs = from _member in members
                                        from _Parametr in _member._Parametrs
                                        select new { _member, _Parametr };
                        members = from _pair in Parametrs where _pair._Parametr.ParameterType.Name.StartsWith(_Parametrs, true, CultureInfo.CurrentCulture) select _pair._member;
                    }
                    if (_methodtext.Length > 0)
                    {
                        // This match is a case-sensitive substring test anywhere in the name,
                        // unlike the prefix tests used for types.
                        members = members.Where(_member => _member._name.Contains(_methodtext));
                    }
                    if (_returntype.Length > 0)
                    {
                        members = members.Where(_member => _member._ReturnType.StartsWith(_returntype, true, CultureInfo.CurrentCulture));
                    }
                    // The queries are lazy; reflection over all types runs here, and the types
                    // query is enumerated again for each member kind.
                    foreach (var member in members)
                    {
                        this._resultListBox.Items.Add(member.ToString());
                    }
                }
                else
                {
                    foreach (Type _type in types)
                    {
                        this._resultListBox.Items.Add(_type.FullName);
                    }
                }
            }
            // After Clear nothing is selected, so the first line is selected whenever results
            // exist.
            if (this._resultListBox.Items.Count != 0 && this._resultListBox.SelectedIndex == -1)
                this._resultListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// A flat record shared by methods, properties and fields, so that all three can be
        /// filtered and shown alike.
        /// </summary>
        public class MyMethodInfo
        {
            public string _ReturnType;
            public ParameterInfo[] _Parametrs;
            public string _name;
            public string _classname;
            /// <summary>
            /// Each parameter type is followed by a space: a method Substring(int, int) on String
            /// gives "System.String Substring(Int32 Int32 ):String".
            /// </summary>
            public override string ToString()
            {
                StringBuilder param = new StringBuilder("(");
                foreach (var p in this._Parametrs)
                {
                    param.Append(p.ParameterType.Name + " ");
                }
                param.Append(")");
                return _classname + " " + _name + param.ToString() + ":" + _ReturnType;
            }
        }
    }
}
