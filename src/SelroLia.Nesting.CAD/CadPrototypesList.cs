using System.Collections.Generic;
using System.Linq;
using System.IO;

using SelroLia.Nesting.Data;
using SelroLia.Nesting.CAD.Properties;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// List of available CAD prototype files.
    /// </summary>
    public class CadPrototypesList
    {
        /// <summary>
        /// List with loaded prototypes, their names and paths to files.
        /// </summary>
        Dictionary<string, string> _protos = new Dictionary<string, string>();

        /// <summary>
        /// Name of folder with default <see cref="Project"/>-prototypes.
        /// </summary>
        readonly string techMapsFolderName = Resources.Str_TechCards;

        /// <summary>
        /// Extention of CAD-files.
        /// </summary>
        readonly string CADExt = ".grb";

        /// <summary>
        /// The only possible instanse of <see cref="CadPrototypesList"/>.
        /// </summary>
        /// <remarks>
        /// This singleton filled with available prototypes. 
        /// </remarks>
        static CadPrototypesList _inst;

        /// <summary>
        /// Instance of list filled with available prototypes. 
        /// </summary>
        public static CadPrototypesList List
        {
            get
            {
                // Lazy creation is not thread-safe; two first calls could build two instances.
                if (_inst == null)
                    _inst = new CadPrototypesList();

                return _inst;
            }
        }

        private CadPrototypesList()
        {
            // Configured prototype files go in first, so a template-folder file with the same name
            // overrides them.
            InsertFilename(Application.Settings.Files.PrototypeName);
            InsertFilename(Application.Settings.Files.PrototypeAssemblyName);

            string techMapsFolderPath = Path.Combine(Application.Settings.Folders.TemplateFolder, techMapsFolderName);
            if (Directory.Exists (techMapsFolderPath))
            {
                // Non-recursive scan; files with other extensions are filtered out in
                // InsertFilename.
                string[] files = Directory.GetFiles(techMapsFolderPath);

                foreach (var file in files)
                {
                    InsertFilename(file);
                }
            }
        }

        public void InsertFilename(string f)
        {
            if (string.IsNullOrWhiteSpace(f)) return;

            // Extension compared case-insensitively; missing files are silently ignored.
            if (File.Exists(f) && string.Compare(Path.GetExtension(f), CADExt, true) == 0)
            {
                string name = Path.GetFileNameWithoutExtension(f);

                _protos[name] = f;
            }
        }

        public List<string> GetPrototypesNames()
        {
            return _protos.Keys.ToList();
        }

        public string GetPrototypePath(string prototypeName)
        {
            // An unknown name yields an empty string, not null; a null name throws from
            // ContainsKey.
            if (_protos.ContainsKey(prototypeName))
                return _protos[prototypeName];

            return "";
        }
    }
}
