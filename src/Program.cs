using System;
using System.Windows.Forms;

namespace Dalvetec
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the Main form on the calling thread; the application ends when that form
            // closes.
            Application.Run(new Main());
        }
    }
}
