// Stand-in for the CAD host's API (not the real thing): interactive plug-in commands, driven by the host through Current/RaiseKey/RaiseSelect.
using System;
using System.Collections.Generic;
using SelroLia.Model;

namespace SelroLia.Command
{
	public abstract class PluginCommand
	{
		readonly SelroLia.Plugin _plugin;

		protected PluginCommand(SelroLia.Plugin plugin) => _plugin = plugin;

		/// <summary>The command that is running, if any (one at a time).</summary>
		public static PluginCommand Current { get; private set; }

		public Automenu Automenu { get; set; }

		public event EventHandler<InitializeEventArgs> Initialize;
		public event EventHandler<KeyEventArgs> KeyPressed;
		public event EventHandler<SelectEventArgs> Select;

		public void Run(View view)
		{
			Current?.Terminate();
			Current = this;
			Initialize?.Invoke(this, new InitializeEventArgs());
		}

		public void Terminate()
		{
			if (Current == this)
				Current = null;
		}

		/// <summary>Sends a key (or a pick of <paramref name="selected"/>) to the running command; false when none runs.</summary>
		public static bool RaiseKey(KeyCode code, ModelObject selected)
		{
			var cmd = Current;
			if (cmd == null)
				return false;
			cmd.KeyPressed?.Invoke(cmd, new KeyEventArgs(code, selected));
			return true;
		}

		/// <summary>Asks the running command whether objects of this type may be picked.</summary>
		public static bool RaiseSelect(ObjectType type)
		{
			var cmd = Current;
			if (cmd == null)
				return false;
			var args = new SelectEventArgs(type);
			cmd.Select?.Invoke(cmd, args);
			return args.Result;
		}
	}

	public class InitializeEventArgs : EventArgs { }

	public class SelectEventArgs : EventArgs
	{
		public SelectEventArgs(ObjectType type) => GroupType = type;
		public ObjectType GroupType { get; }
		public bool Result { get; set; }
	}

	public class KeyEventArgs : EventArgs
	{
		public KeyEventArgs(KeyCode code, ModelObject selected) => (Code, SelectedObject) = (code, selected);

		public KeyCode Code { get; }
		public ModelObject SelectedObject { get; }
	}

	public enum KeyCode { PseudoMouseEvent, PseudoKeyEvent, Finish, AbortCommand, OkCommand }

	public class DefaultButton
	{
		public enum Kind { Finish, Ok, Cancel }

		public DefaultButton(Kind kind, KeyCode code) => (ButtonKind, Code) = (kind, code);

		public DefaultButton(Kind kind) : this(kind, kind == Kind.Finish ? KeyCode.Finish : kind == Kind.Ok ? KeyCode.OkCommand : KeyCode.AbortCommand) { }

		public Kind ButtonKind { get; }
		public KeyCode Code { get; }
	}

	public class Automenu
	{
		public Automenu(DefaultButton[] buttons) => Buttons = new List<DefaultButton>(buttons ?? new DefaultButton[0]);
		public IReadOnlyList<DefaultButton> Buttons { get; }
	}
}
