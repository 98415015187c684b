/*
 * Writes console lines either in a chosen color, restoring the previous one, or alternating
 * between blue and green.
 */
using System;

namespace ixroto
{
      public class DConsole
      {
            public static void WriteLine(string _string,ConsoleColor _Color)
            {
                  ConsoleColor _c = Console.ForegroundColor;
                  Console.ForegroundColor = _Color;
                  Console.WriteLine(_string);
                  // Restores the caller's color so later output is unaffected.
                  Console.ForegroundColor = _c;
            }
            public static void WriteLine(string _string)
            {
                  // Any color but blue becomes blue, so calls alternate; this color stays set
                  // afterward.
                  Console.ForegroundColor = (Console.ForegroundColor == ConsoleColor.Blue ? ConsoleColor.Green : ConsoleColor.Blue);
                  Console.WriteLine(_string);
            }
      }
}
