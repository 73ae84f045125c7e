using System;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    static class Program
    {
        /// <summary>
        /// The start of the program: the main form asks for the password and finds the cameras.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Visual styles are set before any form exists. The message loop ends when the main
            // form closes.
            Application.Run(new ZallanexMainForm());
        }
    }
}
