using System;
using System.Windows.Forms;

namespace QFAgent
{
    internal static class Program
    {
        /// <summary>
        /// RaceCon starts the agent with the path of the crash or feedback zip as its only argument.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new QfAgent(args[0], "RaceCon", "RaceCon.exe", "RaceCon"));
        }
    }
}
