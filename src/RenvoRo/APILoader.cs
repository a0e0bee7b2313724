/*
 * Finds the newest suitable CAD install folder through the local-machine registry and hooks
 * assembly resolution so the CAD's managed libraries load from that folder. It then opens an API
 * session and checks a custom licence. _folder acts both as the located path and as the
 * "initialized" flag. Initialize is a no-op once it is set, and Terminate closes the session and
 * clears it.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;

namespace RenvoRo {
  public class APILoader {
    private static string _folder;
    public static void Initialize() {
      if (_folder != null) return;
      // Returns null when no install passes the checks, so _folder stays null and a later
      // Initialize call can retry.
      _folder = FindMaxVersion("Software\\Top Systems");
      if (string.IsNullOrEmpty(_folder)) throw new System.IO.FileNotFoundException("T-FLEX CAD not installed");
  
      // The handler must be attached before InitializeSelroLiaCADAPI runs, because that method's
      // SelroLia types are resolved when it is compiled on first call.
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolve);
      
      if (!InitializeSelroLiaCADAPI()) {
        // On failure, the handler and _folder are rolled back so the loader is left as it was
        // before the call.
        AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolve);
        _folder = null;
        throw new InvalidOperationException("CAD session could not be opened");
      }
    }

    /// <summary>
    /// Each subkey's "Rus" entry must name a folder holding both kernel DLLs. The file version of
    /// TFKernel.dll decides between them. For example, folders at 16.2.0 and 17.0.1 yield the
    /// 17.0.1 path.
    /// </summary>
    private static string FindMaxVersion(string keyName) {
      var top = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
      if (top == null) return null;
      Version max = null;
      string maxPath = null;
      using (top) {
        var sublist = top.GetSubKeyNames();
        foreach (var subkeyStr in sublist) {
          using (var subkey = top.OpenSubKey(subkeyStr + "\\Rus")) {
            if (subkey != null) {
              string helpPath = subkey.GetValue("SetupHelpPath", "") as string;
              if (string.IsNullOrEmpty(helpPath)) continue;
              var file = new FileInfo(Path.Combine(helpPath, "SelroLiaKernel.dll"));
              if (!file.Exists) continue;
              file = new FileInfo(Path.Combine(helpPath, "TFKernel.dll"));
              if (!file.Exists) continue;
              var info = FileVersionInfo.GetVersionInfo(file.FullName);
              if (info == null) continue;
              Version ver;
              // Version strings that Version.TryParse rejects, such as ones with text suffixes,
              // skip that install.
              if (!Version.TryParse(info.FileVersion, out ver)) continue;
              if (max == null) { max = ver; maxPath = helpPath; continue; }
              if (ver > max) { max = ver; maxPath = helpPath; }
            }
          }
        }
      }
      // The highest version found must still have a major number of at least 15; otherwise nothing
      // is returned.
      if (max != null && max.Major < 15) return null;
      return maxPath;
    }

    private static bool InitializeSelroLiaCADAPI() {
      if (_folder == null) throw new InvalidOperationException("Call Initialize() first.");

      // ReadOnly is false, so the session is opened with write access.
      var setup = new SelroLia.ApplicationSessionSetup();
      setup.ReadOnly = false;
      if (SelroLia.Application.InitSession(setup) == false) return false;

      SelroLia.Application.InitializeCustomLicense(12);
      // A missing licence throws out of Initialize instead of returning false.
      if (!SelroLia.Application.GetCustomLicenseStatus(12)) throw new InvalidOperationException("Licence not found");
      
      return true;
    }

    public static void Terminate() {
      if (_folder == null) return;
      SelroLia.Application.ExitSession();
      _folder = null;
    }

    /// <summary>
    /// Maps a requested name such as "SelroLiaAPI, Version=..." to "SelroLiaAPI.dll" inside the CAD
    /// folder; returns null on any failure so other resolvers can try.
    /// </summary>
    private static Assembly AssemblyResolve(Object sender, ResolveEventArgs args) {
      if (_folder == null) return null;
      try {
        string name = args.Name;
        int pos = name.IndexOf(",");
        // A name with no comma is used whole.
        if (pos > 0) name = name.Substring(0, pos);
        if (!name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)) name = name + ".dll";
        string fileName = Path.Combine(_folder, name);
        if (!File.Exists(fileName)) return null;
        // LoadFile loads from this exact path rather than probing.
        return Assembly.LoadFile(fileName);
      } catch (Exception) {
      }
      return null;
    }
  }
}
