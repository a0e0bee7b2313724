// Host-side example on the CAD stand-in (stubs/SelroLiaAPI), not the real host: it loads the plug-in's public Factory
// by reflection, initialises the plug-in, has it create its tools, opens a document, sends commands 1..6 and a file
// import, and prints what came back. The stand-in's licence always refuses, so each command stops at its licence check.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SelroLia;
using SelroLia.Command;
using SelroLia.Nesting.Data;

static class Program
{
	[STAThread]
	static void Main()
	{
		Console.OutputEncoding = new UTF8Encoding(false);

		var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelroLia.Nesting.Plugin.dll"));
		var factoryType = assembly.GetExportedTypes().Single(t => !t.IsAbstract && typeof(PluginFactory).IsAssignableFrom(t));
		var factory = (PluginFactory)Activator.CreateInstance(factoryType);
		var plugin = factory.CreateInstance();
		Console.WriteLine($"Factory {factoryType.FullName} {factory.ID:B} -> {plugin?.GetType().FullName ?? "null"}");

		plugin.HostInitialize();
		plugin.HostCreateTools();

		foreach (var icon in plugin.RegisteredIcons)
			Console.WriteLine($"Icon {icon.Key:B}: {icon.Value?.Length ?? 0} bytes");
		foreach (var c in plugin.RegisteredCommands)
			Console.WriteLine($"Command {c.Key}: \"{c.Value.Prompt}\" icon {c.Value.IconID:B}");
		foreach (var c in plugin.RegisteredObjectCommands)
			Console.WriteLine($"Object command {c.Key}: \"{c.Value.Prompt}\" icon {c.Value.IconID:B}");
		foreach (var t in plugin.RegisteredObjectTypeIcons)
			Console.WriteLine($"Object type {t.Key}: icon {t.Value:B}");
		foreach (var m in Application.ActiveMainWindow.SubMenus)
			Console.WriteLine($"Menu \"{m.Key}\": " + string.Join(", ", m.Value.Items.Select(i => $"{i.Id} \"{i.Text}\"")));
		foreach (var g in Application.ActiveMainWindow.RibbonTabs.SelectMany(t => t.Groups))
			Console.WriteLine($"Ribbon group \"{g.Name}\": " + string.Join(", ", g.Buttons.Select(b => $"{b.Id} \"{b.Text}\"")));
		foreach (var h in plugin.RegisteredHelpItems)
			Console.WriteLine($"Help menu: {h.Id} \"{h.Text}\"");

		var doc = Application.NewDocument();
		plugin.HostDocumentCreated(new DocumentEventArgs(doc));
		Console.WriteLine($"New document, plug-in attached: {doc.AttachedPlugins.Contains(plugin)}");

		Console.WriteLine("The stand-in refuses every licence: each command stops at the plug-in's licence check.");
		for (int id = 1; id <= 6; id++)
		{
			var ui = new CommandUI(id, doc);
			plugin.HostUpdateCommand(ui);
			plugin.HostCommand(doc, id);
			Console.WriteLine($"Command {id}: enabled {ui.Enabled}; after it: open windows {System.Windows.Forms.Application.OpenForms.Count}, " +
				$"picking {(PluginCommand.Current == null ? "no" : "yes")}");
		}

		var folder = Path.Combine(Path.GetTempPath(), "HostExample");
		Directory.CreateDirectory(folder);
		var file = Path.Combine(folder, "example.renvoro");
		var project = new Project(ProjectNestingType.GuillotineCutting);
		project.AddPart(PartDefinition.CreateRectangularPart("plate", 100, 50, 2));
		project.AddSheet(RectangularSheet.CreateRectangularSheet("sheet", "", "", 1000, 500, 1));
		project.SaveToFile(file, true);
		var result = plugin.HostImportFile(file);
		Console.WriteLine($"ImportFile {file}: {(result == null ? "null (declined)" : "a document")}");

		var exiting = new CancelEventArgs();
		plugin.HostExiting(exiting);
		Console.WriteLine($"Exiting cancelled: {exiting.Cancel}");
	}
}
