using System;
using System.Collections.Generic;
using SelroLia.Command;
using SelroLia.Model;
using SelroLia.Model.Model2D;

namespace SelroLia.Nesting.Plugin
{
	/// <summary>
	/// Interactive picking of areas; collects picked areas and hands the whole list to the callback
	/// when the user presses Finish or Ok.
	/// </summary>
	class AddAreasCommand : PluginCommand
	{

#region Command State

		private enum CommandState
		{
			NothingSelected,
			AtLeastOneSelected
		}

#endregion

		#region Private Fields

		private readonly Document _document;

		private CommandState _state;

		private Action<List<Area>> _onInputFinish;

		private List<Area> _inputBuffer = new List<Area>();

		#endregion

		#region Constructors

		public AddAreasCommand(SelroLia.Plugin plugin, Document document, Action<List<Area>> onInputFinish) : base(plugin)
		{
			_document = document;
			_onInputFinish = onInputFinish;
			Initialize += Command_Initialize;
			KeyPressed += Command_KeyPressed;
			Select += CreateCommand_Select;
		}

		#endregion

		private void Command_Initialize(object sender, InitializeEventArgs e)
		{
			UpdateAutomenu();
		}

		/// <summary>
		/// Lets only areas and area labels be picked; other object types are left unselectable.
		/// </summary>
		private void CreateCommand_Select(object sender, SelectEventArgs e)
		{
			switch (e.GroupType)
			{
				case ObjectType.Area:
					e.Result = true;
					break;
				case ObjectType.AreaLabel:
					e.Result = true;
					break;
			}
		}

		protected void Command_KeyPressed(object sender, KeyEventArgs e)
		{
			switch (e.Code)
			{
				case KeyCode.PseudoMouseEvent:
				case KeyCode.PseudoKeyEvent:
					// A picked area label is not an Area, so the cast yields null and nothing
					// is added to the list passed to the callback.
					Area pickedArea = e.SelectedObject as Area;
					if (pickedArea != null)
					{
						_state = CommandState.AtLeastOneSelected;
						_inputBuffer.Add(pickedArea);
					}
					break;
				// Finish and Ok call the callback, even with an empty buffer; Abort ends the
				// command without importing.
				case KeyCode.Finish:
				case KeyCode.OkCommand:
					_onInputFinish.Invoke(_inputBuffer);
					Terminate();
					break;
				case KeyCode.AbortCommand:
					Terminate();
					break;
			}
			// Runs after every key so the second button switches from Cancel to Ok once something
			// has been picked.
			UpdateAutomenu();
		}

		private void UpdateAutomenu()
		{
			DefaultButton[] buttons = 
			{
				// Finish input
				new DefaultButton(DefaultButton.Kind.Finish, KeyCode.Finish),
				// Cancel or run
				new DefaultButton(
					_state == CommandState.AtLeastOneSelected ?
					DefaultButton.Kind.Ok : DefaultButton.Kind.Cancel)
			};
			Automenu = new Automenu(buttons);
		}
	}
}
