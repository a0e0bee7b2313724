using System;
using System.Windows.Forms;

namespace RenvoRo
{
    static class Program
    {
        /// <summary>
        /// Starts the program on its own. The CAD API is used only when a licensed CAD host is
        /// installed; without it the program runs with hasAPI false.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool hasAPI = false;
            try
            {
                APILoader.Initialize();
                hasAPI = true;
            }
            catch (Exception)
            {
                // No CAD host installed, or its licence refused.
                APILoader.Terminate();
            }

            Application.Run(new ProjectForm(hasAPI, false));
            APILoader.Terminate();
        }
    }
}
