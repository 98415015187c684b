/*
 * Prints the public members of a ClassA instance that carry NamedAtribute as name-value pairs, and
 * GetString finds and reads them by reflection on any object.
 */
using System;
using System.Reflection;

namespace ConsoleApplication10
{
    /// <summary>
    /// Empty marker: GetString only checks whether a public field or property carries it.
    /// </summary>
    public sealed class NamedAtribute : Attribute { }

    class Program
    {
        static void Main(string[] args)
        {
            new Program();
        }

        public class ClassA
        {
            [NamedAtribute]
            public int a;

            [NamedAtribute]
            public int b;

            public string test;

            [NamedAtribute]
            public string MyProperty
            {
                get { return _test; }
                set { _test = value; }
            }

            private string _test;
        }

        /// <summary>
        /// The output holds "a: 10", "b: 20" and "MyProperty: test", each ending in a tab; test
        /// lacks the marker, so "hidden" never appears.
        /// </summary>
        public Program()
        {
            ClassA c = new ClassA()
            {
                a = 10,
                b = 20,
                MyProperty = "test",
                test = "hidden"
            };

            Console.WriteLine(GetString(c));
            Console.ReadLine();
        }

        public static string GetString(object _Obj)
        {
            // A null argument throws here.
            var type = _Obj.GetType();
            var sMember = "";
            // Only public members come back, so private _test is read solely through MyProperty.
            var members = type.GetMembers();

            foreach (MemberInfo member in members)
            {
                // false skips attributes inherited from base members.
                Object[] attributes = member.GetCustomAttributes(false);
                foreach (Object attribute in attributes)
                {
                    if (attribute is NamedAtribute)
                    {
                        if (member is PropertyInfo)
                        {
                            var property = (PropertyInfo)member;
                            var val = property.GetValue(_Obj, null);
                            // A null value joins as empty text.
                            sMember = sMember + property.Name + ": " + val + "\t";
                        }

                        if (member is FieldInfo)
                        {
                            var field = (FieldInfo)member;
                            var val = field.GetValue(_Obj);
                            sMember = sMember + field.Name + ": " + val + "\t";
                        }
                    }
                }
            }
            // Empty when no member is marked.
            return sMember;
        }

    }
}
