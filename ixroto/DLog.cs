/*
 * Debug logging helper. setup sends Debug and Trace output to a text file through a custom
 * listener and hooks the app domain's unhandled-exception event. Write then joins its arguments
 * into one tab-separated line, prefixed with the process start time and the current time. The
 * frame overload of Write, which the exception handler also uses, adds the source file, line and
 * method signature before passing to the plain Write. GetString separately builds a name/value
 * dump of an object's members marked with NamedAtribute. Write calls are left out of builds
 * without the DEBUG symbol, including the one in the exception handler.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace ixroto
{
    public class DLog
    {
        /// <summary>
        /// Takes the top frame of the exception's stack trace (where it was thrown), with file and
        /// line info, and logs the exception message through the frame overload of Write.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs exc)
        {
            var ex = exc.ExceptionObject as Exception;

            var trace = new StackTrace(ex, true);
            var frame = trace.GetFrame(0);

            Write(frame, ex.Message);
        }

        public static string Join(params object[] p)
        {
            return Arrays.convertToString(p);
        }

        public sealed class NamedAtribute : Attribute { }

        /// <summary>
        /// Captured once when the class is first used; Write prints only its minute and second as
        /// the start marker.
        /// </summary>
        private static DateTime startTime = Process.GetCurrentProcess().StartTime;

        /// <summary>
        /// 设置输出到的文本文件
        /// </summary>
        /// <param name="path"></param>
        public static void setup(string path)
        {
            setupDebug(path);
            setupTrace(path);
        }

        /// <summary>
        /// 输出到桌面的log.txt
        /// </summary>
        public static void setup()
        {
            setup(DeskTop.GetDesktopPath() + @"\log.txt");
        }

        /// <summary>
        /// 使Debug.WriteLine输出到文件
        /// </summary>
        /// <param name="path"></param>
        public static void setupDebug(string path)
        {
            // Clearing first drops any listeners already registered, so Debug output goes only to
            // the file listener.
            Debug.Listeners.Clear();
            Debug.Listeners.Add(new MyTraceLinstener(path));
            Debug.AutoFlush = true;
            SetupE();
        }

        /// <summary>
        /// Both setupDebug and setupTrace call this; the handler is taken off first, so it is added
        /// once.
        /// </summary>
        private static void SetupE()
        {
            // Removing a handler that was never added does nothing, so this step is harmless on
            // the first call.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// 使Trace.WriteLine输出到文件
        /// </summary>
        public static void setupTrace(string path)
        {
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new MyTraceLinstener(path));
            Trace.AutoFlush = true;

            SetupE();
        }

        /// <summary>
        /// 输出一行, 参数均调用Tostring转换成字符串后顺次串联在一起, 仅Debug模式
        /// </summary>
        /// <param name="p"></param>
        [Conditional("DEBUG")]
        public static void Write(params object[] p)
        {
            string result = Arrays.convertToString(p, "\t");

            // Line breaks are escaped so each call stays on a single output line, e.g. a line
            // break between a and b is written as the characters a\nb.
            result = result.Replace("\n", "\\n");
            result = result.Replace("\r", "\\r");

            // Minute and second are not zero-padded and hours are dropped, so 5 min 3 s prints as
            // 5:3.
            string start = startTime.Minute + ":" + startTime.Second;
            string now = DateTime.Now.Minute + ":" + DateTime.Now.Second;

            // Trailing tabs from the joined arguments are trimmed before the line goes to
            // Debug.WriteLine.
            Debug.WriteLine(start + "-" + now + "\t" +  result.TrimEnd(new char[] { '\t' }));
        }

        [Conditional("DEBUG")]
        public static void Write(StackFrame frame, params object[] p){
            string fileName = frame.GetFileName();
            string methodDesc = MethodToString(frame.GetMethod()) ?? "unkown";
            int lineNumber = frame.GetFileLineNumber();
            if (fileName != null)
            {
                // Keeps the last backslash and the name after it, e.g. C:\src\a.cs becomes \a.cs.
                fileName = fileName.Substring(fileName.LastIndexOf('\\'));
            }
            else
                fileName = "unknown!";

            string result = Arrays.convertToString(p, "\t");


            // Passed as three arguments so the plain Write joins location, method and message with
            // tabs.
            Write(
                fileName + ":" + lineNumber,
                methodDesc,
                result);
        }

        /// <summary>
        /// Reads the public members of _Obj, which must not be null because GetType is called on
        /// it. For each property or field carrying NamedAtribute it appends the name, a space, the
        /// value and a tab, e.g. a property Id with value 7 gives "Id 7" and a tab. An object with
        /// no marked members returns an empty string.
        /// </summary>
        public static string GetString(object _Obj)
        {
            Type type = _Obj.GetType();
            String result = "";

            foreach (MemberInfo mi in type.GetMembers())
            {
                object[] attributes = mi.GetCustomAttributes(false);
                foreach (var a in attributes)
                {
                    if (a is NamedAtribute)
                    {
                        if (mi is PropertyInfo)
                        {
                            var property = (PropertyInfo)mi;
                            var value = property.GetValue(_Obj, null);
                            result += property.Name + " " + value + "\t";
                        }

                        if (mi is FieldInfo)
                        {
                            var field = (FieldInfo)mi;
                            var value = field.GetValue(_Obj);
                            result += field.Name + " " + value + "\t";
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Formats as Name(p1,p2) from parameter names only; the trailing comma is trimmed, so a
        /// parameterless method gives Name(). Returns null for a null method so the caller can
        /// substitute its own text.
        /// </summary>
        private static string MethodToString(MethodBase method)
        {
            if (method != null)
            {
                StringBuilder builder = new StringBuilder(method.Name);
                builder.Append('(');
                foreach (ParameterInfo param in method.GetParameters())
                {
                    builder.Append(param.Name);
                    builder.Append(',');
                }
                return builder.ToString().TrimEnd(',') + ")";
            }
            return null;
        }
    }

}
