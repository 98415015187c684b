/*
 * Entry point: creates the menu and runs its blocking game loop.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text;

namespace ConsoleApplication9
{
    class Program
    {
        static void Main()
        {
            new Menu().Start();
        }
    }
}
