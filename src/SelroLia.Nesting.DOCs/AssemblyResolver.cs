/*
 * Loads assemblies the runtime cannot find by probing a list of directories for a matching .dll
 * file. The first read of Instance hooks the handler into the AppDomain's AssemblyResolve event
 * and creates the single shared object, seeded with the executing assembly's directory. Each later
 * failed load walks those directories in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SelroLia.Nesting.DOCs {
    public class AssemblyResolver {
        private static AssemblyResolver _resolver;

        private List<string> _directories = new List<string>();

        private AssemblyResolver() {
            AddDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        }

        /// <summary>
        /// The check on _resolver means the event is subscribed once, and always before the shared
        /// object exists.
        /// </summary>
        public static AssemblyResolver Instance {
            get {
                if (_resolver == null) {
                    AppDomain.CurrentDomain.AssemblyResolve += ResolveEventHandler;
                    _resolver = new AssemblyResolver();
                }
                return _resolver;
            }
        }

        internal static Assembly ResolveEventHandler(object sender, ResolveEventArgs args) {
            Assembly assembly = null;
            try {
                AssemblyName filterAssemblyName = new AssemblyName();
                filterAssemblyName = new AssemblyName(args.Name);
                string filterAssemblyFilename = null;
                int commaPos = args.Name.IndexOf(",");
                if (commaPos >= 0) {
                    filterAssemblyFilename = args.Name.Substring(0, commaPos);
                } else {
                    filterAssemblyFilename = args.Name;
                }
                // "iv" is the two-letter name of the invariant culture, so culture-neutral
                // requests keep a plain file name.
                if (filterAssemblyName.CultureInfo != null && filterAssemblyName.CultureInfo.TwoLetterISOLanguageName != "iv") {
                    // Only vendor and UI-component satellites are looked up by language, e.g.
                    // "SelroLia.Ui.resources, Culture=de" becomes "de\SelroLia.Ui.resources".
                    if (filterAssemblyFilename.StartsWith("SelroLia.") || filterAssemblyFilename.StartsWith("DevExpress.")) {
                        filterAssemblyFilename = Path.Combine(filterAssemblyName.CultureInfo.TwoLetterISOLanguageName, filterAssemblyFilename);
                    }
                }
                // The first existing file wins, so a match in the seeded directory "c:\app"
                // shadows the same name in any directory added later.
                foreach (string directory in _resolver._directories) {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(directory);
                    sb.Append("\\");
                    sb.Append(filterAssemblyFilename);
                    sb.Append(".dll");
                    string fileName = sb.ToString();
                    if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) {
                        AssemblyName assemblyName = new AssemblyName();
                        assemblyName.CodeBase = fileName;
                        assembly = AppDomain.CurrentDomain.Load(assemblyName);
                        break;
                    }
                }
            } catch {
            }
            // Null, from a swallowed exception or from no matching file, leaves the request
            // unresolved.
            return assembly;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> Directories {
            get { return _directories.AsReadOnly(); }
        }

        /// <summary>
        /// Paths are lowercased before the duplicate check, so "C:\Bin" and "c:\bin" are stored
        /// once as "c:\bin". A null path throws.
        /// </summary>
        public void AddDirectory(string directoryPath) {
            directoryPath = directoryPath.ToLower();
            if (!_directories.Contains(directoryPath)) {
                _directories.Add(directoryPath);
            }
        }
    }
}
