// Stand-in for the CAD host's API (not the real thing): the session, documents kept in memory, settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelroLia.Model;

namespace SelroLia
{
	public static class Application
	{
		// Saved documents by full path: OpenDocument gives them back, there is no drawing format.
		static readonly Dictionary<string, Document> _saved = new Dictionary<string, Document>();
		internal static readonly List<Plugin> Plugins = new List<Plugin>();

		public static CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;
		public static Version Version { get; } = new Version(17, 0);
		public static ApplicationSettings Settings { get; } = new ApplicationSettings();
		public static MainWindow ActiveMainWindow { get; } = new MainWindow();
		public static Document ActiveDocument { get; set; }
		public static bool SessionActive { get; private set; }
		/// <summary>Help file chosen by the plug-ins at the last ShowHelp.</summary>
		public static string HelpFilePath { get; private set; }

		public static bool InitSession(ApplicationSessionSetup setup) { SessionActive = true; return true; }

		public static void ExitSession() { SessionActive = false; ActiveDocument = null; }

		public static void InitializeCustomLicense(uint id) { }

		/// <summary>The stand-in has no licences: always false.</summary>
		public static bool GetCustomLicenseStatus(uint id) => false;

		public static void ShowHelp()
		{
			var args = new HelpWindowOpeningEventArgs(null);
			foreach (var p in Plugins.ToArray())
				p.HostHelpOpening(args);
			HelpFilePath = args.HelpFilePath;
		}

		public static Document NewDocument() => ActiveDocument = new Document(null);

		/// <summary>A new document whose first page copies the prototype's first page, when the prototype is known.</summary>
		public static Document NewDocument(string prototypePath)
		{
			Document proto = Find(prototypePath);
			return ActiveDocument = new Document(proto?.ActivePage);
		}

		public static Document OpenDocument(string path)
		{
			var doc = Find(path);
			if (doc != null)
				ActiveDocument = doc;
			return doc;
		}

		/// <summary>Gives the saved document itself; closing this opening leaves the active document alone.</summary>
		public static Document OpenFragmentDocument(string path, bool visible, bool readOnly)
		{
			var doc = Find(path);
			if (doc != null)
				doc.FragmentOpenings++;
			return doc;
		}

		internal static void Register(Document doc, string fullPath) => _saved[fullPath] = doc;

		static Document Find(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return null;
			_saved.TryGetValue(Path.GetFullPath(path), out var doc);
			return doc;
		}
	}

	public class ApplicationSessionSetup
	{
		public bool ReadOnly { get; set; }
	}

	public class ApplicationSettings
	{
		public FilesSettings Files { get; } = new FilesSettings();
		public FoldersSettings Folders { get; } = new FoldersSettings();
		public UserSettings User { get; } = new UserSettings();
		public ControlSettings Control { get; } = new ControlSettings();

		public class FilesSettings
		{
			public string PrototypeName { get; set; } = "";
			public string PrototypeAssemblyName { get; set; } = "";
		}

		public class FoldersSettings
		{
			public string TemplateFolder { get; set; } = Path.Combine(Path.GetTempPath(), "Templates");
		}

		public class UserSettings
		{
			public string UserName { get; set; } = Environment.UserName;
		}

		public class ControlSettings
		{
			public bool ReverseWheel { get; set; }
		}
	}
}
