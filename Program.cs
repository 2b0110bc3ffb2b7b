using System;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    static class Program
    {
        /// <summary>
        /// The program's start: opens the wizard's main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }
}
