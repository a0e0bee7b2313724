// Stand-in for the CAD host's API (not the real thing): plug-in base, menus and ribbon, which only record what is registered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using SelroLia.Model;

namespace SelroLia
{
	public abstract class PluginFactory
	{
		public abstract Plugin CreateInstance();
		public abstract Guid ID { get; }
		public abstract string Name { get; }
	}

	/// <summary>
	/// The host calls the protected handlers through the public Host* dispatchers and can read what the
	/// plug-in registered through the Registered* views.
	/// </summary>
	public abstract class Plugin
	{
		readonly PluginFactory _factory;
		readonly Dictionary<int, CommandParameters> _commands = new Dictionary<int, CommandParameters>();
		readonly Dictionary<int, CommandParameters> _objectCommands = new Dictionary<int, CommandParameters>();
		readonly Dictionary<Guid, byte[]> _icons = new Dictionary<Guid, byte[]>();
		readonly Dictionary<int, Guid> _objectTypeIcons = new Dictionary<int, Guid>();
		readonly List<Menu.Item> _helpItems = new List<Menu.Item>();

		protected Plugin(PluginFactory factory) { _factory = factory; Application.Plugins.Add(this); }

		public IReadOnlyDictionary<int, CommandParameters> RegisteredCommands => _commands;
		public IReadOnlyDictionary<int, CommandParameters> RegisteredObjectCommands => _objectCommands;
		public IReadOnlyDictionary<Guid, byte[]> RegisteredIcons => _icons;
		public IReadOnlyDictionary<int, Guid> RegisteredObjectTypeIcons => _objectTypeIcons;
		public IReadOnlyList<Menu.Item> RegisteredHelpItems => _helpItems;

		protected virtual void OnInitialize() { }
		protected virtual void OnCreateTools() { }
		protected virtual void OnCommand(Document document, int id) { }
		protected virtual void OnUpdateCommand(CommandUI cmdUI) { }
		protected virtual void OnExiting(CancelEventArgs args) { }
		protected virtual Document ImportFile(string fileName) => null;
		protected virtual void DocumentOpenEventHandler(DocumentEventArgs args) { }
		protected virtual void NewDocumentCreatedEventHandler(DocumentEventArgs args) { }
		protected virtual void TrackingContextPopupMenuEventHandler(TrackingContextPopupMenuEventArgs args) { }
		protected virtual void HelpWindowOpeningEventHandler(HelpWindowOpeningEventArgs args) { }

		public void HostInitialize() => OnInitialize();
		public void HostCreateTools() => OnCreateTools();
		public void HostCommand(Document document, int id) => OnCommand(document, id);
		public void HostUpdateCommand(CommandUI cmdUI) => OnUpdateCommand(cmdUI);
		public void HostContextMenu(TrackingContextPopupMenuEventArgs args) => TrackingContextPopupMenuEventHandler(args);
		public Document HostImportFile(string fileName) => ImportFile(fileName);
		public void HostHelpOpening(HelpWindowOpeningEventArgs args) => HelpWindowOpeningEventHandler(args);
		public void HostDocumentCreated(DocumentEventArgs args) => NewDocumentCreatedEventHandler(args);
		public void HostExiting(CancelEventArgs args) => OnExiting(args);
		/// <summary>The host unloads the plug-in: it gets no more host events such as help-window openings.</summary>
		public void HostUnload() => Application.Plugins.Remove(this);

		protected void RegisterIcon(Guid id, Stream stream)
		{
			byte[] data = null;
			if (stream != null)
				using (var ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					data = ms.ToArray();
				}
			_icons[id] = data;
		}

		protected void RegisterCommand(int id, CommandParameters parameters) => _commands[id] = parameters;

		protected void RegisterObjectCommand(int id, string prompt, Guid iconId) =>
			_objectCommands[id] = new CommandParameters { Prompt = prompt, IconID = iconId };

		protected void RegisterObjectTypeIcon(int typeId, Guid iconId) => _objectTypeIcons[typeId] = iconId;

		protected void CreateHelpMenuItem(string text, int id, int position) =>
			_helpItems.Insert(Math.Min(Math.Max(position, 0), _helpItems.Count), new Menu.Item(id, text, this));
	}

	public class CommandParameters
	{
		public string Prompt { get; set; }
		public Guid IconID { get; set; }
	}

	public class CommandUI
	{
		public CommandUI(int id, Document document) => (ID, Document) = (id, document);

		public int ID { get; }
		public Document Document { get; }
		public bool Enabled { get; private set; } = true;

		public void Enable(bool enable) => Enabled = enable;
	}

	public class Menu
	{
		readonly List<Item> _items = new List<Item>();

		public bool IsPopup { get; private set; }
		public IReadOnlyList<Item> Items => _items;

		public void CreatePopup() => IsPopup = true;
		public void Append(int id, string text, Plugin plugin) => _items.Add(new Item(id, text, plugin));
		/// <summary>A separator is an item with no text.</summary>
		public void AppendSeparator() => _items.Add(new Item(0, null, null));

		public class Item
		{
			public Item(int id, string text, Plugin plugin) => (Id, Text, Plugin) = (id, text, plugin);

			public int Id { get; }
			public string Text { get; }
			public Plugin Plugin { get; }
		}
	}

	public class MainWindow : System.Windows.Forms.IWin32Window
	{
		readonly Dictionary<string, Menu> _subMenus = new Dictionary<string, Menu>();
		readonly List<RibbonTab> _tabs = new List<RibbonTab>();

		public enum InsertMenuPosition { Service }

		public IntPtr Handle => IntPtr.Zero;
		public IReadOnlyDictionary<string, Menu> SubMenus => _subMenus;
		public IReadOnlyList<RibbonTab> RibbonTabs => _tabs;

		public void InsertPluginSubMenu(string name, Menu menu, InsertMenuPosition position, Plugin plugin) => _subMenus[name] = menu;

		internal void Add(RibbonTab tab) => _tabs.Add(tab);
	}

	public class RibbonTab
	{
		readonly List<RibbonGroup> _groups = new List<RibbonGroup>();

		public RibbonTab(string name, Guid id, Plugin plugin)
		{
			Name = name;
			ID = id;
			Application.ActiveMainWindow.Add(this);
		}

		public string Name { get; }
		public Guid ID { get; }
		public IReadOnlyList<RibbonGroup> Groups => _groups;

		public RibbonGroup AddGroup(string name)
		{
			var group = new RibbonGroup(name);
			_groups.Add(group);
			return group;
		}
	}

	public class RibbonGroup
	{
		readonly List<Menu.Item> _buttons = new List<Menu.Item>();

		internal RibbonGroup(string name) => Name = name;

		public string Name { get; }
		public IReadOnlyList<Menu.Item> Buttons => _buttons;

		public void AddButton(int id, string text, Plugin plugin) => _buttons.Add(new Menu.Item(id, text, plugin));
	}

	public class DocumentEventArgs : EventArgs
	{
		public DocumentEventArgs(Document document) => Document = document;
		public Document Document { get; }
	}

	public class TrackingContextPopupMenuEventArgs : EventArgs
	{
		public TrackingContextPopupMenuEventArgs(ModelObject obj, Menu menu, View view) => (Object, Menu, View) = (obj, menu, view);

		public ModelObject Object { get; }
		public Menu Menu { get; }
		public View View { get; }
	}

	public class HelpWindowOpeningEventArgs : EventArgs
	{
		public HelpWindowOpeningEventArgs(string helpFilePath) => HelpFilePath = helpFilePath;
		public string HelpFilePath { get; set; }
	}
}
