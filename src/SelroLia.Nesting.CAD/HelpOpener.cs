/*
 * A single shared instance redirects one help-window opening to a local .chm file in a
 * documentation folder beside the executing assembly. ShowHelp arms a flag, then asks the
 * application to show help. ProcessArgs receives the opening event's arguments and swaps in the
 * local path only while the flag is armed and the file exists.
 */
using System.IO;
using System.Reflection;

namespace SelroLia.Nesting.CAD
{
    public class HelpOpener
    {
        #region SingleTone

        public static HelpOpener Instance { get; } = new HelpOpener();

        #endregion
        private bool _showMainHelp;

        private string _helpFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Properties.Resources.Str_DocumentationFolderName + "\\RenvoRo.chm");

        private HelpOpener()
        {
        }

        public void ProcessArgs(HelpWindowOpeningEventArgs args)
        {
            if (File.Exists(_helpFilePath) && _showMainHelp)
            {
                args.HelpFilePath = _helpFilePath;
            }

            // Cleared on every call, so only the first opening handled after ShowHelp is
            // redirected.
            _showMainHelp = false;
        }

        public void ShowHelp()
        {
            _showMainHelp = true;
            Application.ShowHelp();
        }
    }

}
