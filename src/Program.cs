/*
 * Starts the message loop with the MainForm singleton as its main window.
 */
using System;
using System.Windows.Forms;

namespace SelveDor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(MainForm.GetInstance());
        }
    }
}
