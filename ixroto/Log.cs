using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Reflection;

namespace ixroto
{
    public class Log
    {
         

        private static DateTime startTime = Process.GetCurrentProcess().StartTime;
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs exc)
        {
            Exception exception = exc.ExceptionObject as Exception;
            StackTrace stackTrace = new StackTrace(exception, true);
            StackFrame frame = stackTrace.GetFrame(0);
            Write(frame, exception.Message);
        }

        public static string Join(params object[] p)
        {
            return Arrays.convertToString(p);
        }


        public static void setup(string path)
        {
            setupDebug(path);
            setupTrace(path);
        }
        public static void setup()
        {
            setup(DeskTop.GetDesktopPath() + "\\" + "log.txt");
        }
        public static void setupDebug(string path)
        {
            // Earlier listeners are removed first, so debug output goes only to this file.
            Debug.Listeners.Clear();
            Debug.Listeners.Add(new MyTraceLinstener(path));
            // AutoFlush pushes each line to the file at once, so entries written just before a
            // crash are kept.
            Debug.AutoFlush = true;
            SetupE();

        }
        private static void SetupE()
        {
            // setup runs both setupDebug and setupTrace: the handler is taken off first, so it is
            // added once.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }
        public static void setupTrace(string path)
        {
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new MyTraceLinstener(path));
            Trace.AutoFlush = true;
            SetupE();

        }

        private static void Write(params object[] p)
        {
            string message = Arrays.convertToString(p, "\t");
            // Line breaks are escaped so each entry stays on one line of the log file.
            message = message.Replace("\n", @"\n");
            message = message.Replace("\r", @"\r");
            string time = startTime.Minute + ":" + startTime.Second;
            Debug.WriteLine(time + message.TrimEnd('\t'));
        }


        public static void Write(StackFrame frame, params object[] p)
        {
            string file = frame.GetFileName();
            string method = MethodToString(frame.GetMethod()) ?? "unkown";
            int line = frame.GetFileLineNumber();
            if (file != null)
            {
                // Only the file name is kept, with its leading backslash, so C:\src\Log.cs becomes
                // \Log.cs.
                file = file.Substring(file.LastIndexOf('\\'));
            }
            else file = "unknown!";
            string time = DateTime.Now.Minute + ":" + DateTime.Now.Second;
            string mess = Arrays.convertToString(p, "\t");
            // Fields are written tab-separated: location, method, minute:second, then the message.
            Write(file + ":" + line, method, time, mess);

        }

        private static string MethodToString(MethodBase method)
        {
            if (method != null)
            {
                var app = new StringBuilder(method.Name);
                app.Append('(');
                foreach (ParameterInfo pi in method.GetParameters())
                {
                    app.Append(pi.Name);
                    app.Append(',');
                }
                // The trailing comma is trimmed, giving Foo(a,b); a method without parameters
                // gives Foo().
                return app.ToString().TrimEnd(',') + ")";
            }
            else return null;
        }

    }
}
