/*
 * Connects the nesting project window to the host CAD application by registering a custom license,
 * icons, commands, a submenu, a ribbon group and a help item, then attaching itself to the active
 * document and to every document later opened or created. OnCommand dispatches commands and
 * creates the single static project form on demand. The area commands need that form and pass
 * picked or selected areas through Import into it as parts or sheets. OnUpdateCommand and the
 * context-menu handler read the same form's linear, guillotine and calculation modes to disable or
 * hide those commands. ImportFile loads a saved project, optionally adds data from DOCs, and
 * returns the document the modal form exports.
 */
using System;
using System.Collections.Generic;
using SelroLia.Nesting.CAD;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using SelroLia.Command;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.DOCs;
using RenvoRo;
using TFProject = SelroLia.Nesting.Data.Project;

namespace SelroLia.Nesting.Plugin
{
	/// <summary>
	/// Модуль управления T-Flex Nesting
	/// </summary>
	class RenvoRoPlugin : SelroLia.Plugin
	{
		/// <summary>
		/// Идентификатор лицензии модуля
		/// </summary>
		private const uint NestingLicense = 12;

		/// <summary>
		/// Основная форма
		/// </summary>
		static private ProjectForm _form = null;

		/// <summary>
		/// The three icon GUIDs are each registered once in OnCreateTools and then reused by the
		/// command, object command and object type icon registrations; the service GUID identifies
		/// the ribbon tab.
		/// </summary>
		static readonly Guid ribbonServiceGuid = new Guid("c5ed7f66-53e0-4847-bc6b-9d457f0014eb");
		static readonly Guid ribbonWindowIconGuid = new Guid("0343540e-9d1d-40c9-b250-0b9b29ebef1b");
		static readonly Guid ribbonPartIconGuid = new Guid("8f057a41-2b00-4818-b51d-87a90f8216b4");
		static readonly Guid ribbonSheetIconGuid = new Guid("5a6fe5c2-078f-445b-b715-d829efb88a1d");

		/// <summary>
		/// Конструктор подключаемого модуля
		/// </summary>
		public RenvoRoPlugin(Factory factory) : base(factory)
		{

		}

		/// <summary>
		/// Действия при инициализации
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			// The license registered here is the one that OnCommand, OnUpdateCommand and
			// ImportFile check before doing anything.
			SelroLia.Application.InitializeCustomLicense(NestingLicense);
		}

		/// <summary>
		/// Создание инструментов
		/// </summary>
		protected override void OnCreateTools()
		{
			base.OnCreateTools();

			// Each icon is registered under its GUID so that the command registrations below can
			// refer to it by that GUID alone.
			RegisterIcon(ribbonWindowIconGuid, Nesting.Core.Properties.Resources.ResourceManager.GetStream("RibbonWindow"));
			RegisterIcon(ribbonPartIconGuid, Nesting.Core.Properties.Resources.ResourceManager.GetStream("RibbonPart"));
			RegisterIcon(ribbonSheetIconGuid, Nesting.Core.Properties.Resources.ResourceManager.GetStream("RibbonSheet"));

			RegisterCommand((int)Commands.ShowWindow, new CommandParameters { Prompt = Properties.Resources.Str_ShowWindowCmd, IconID = ribbonWindowIconGuid });
			RegisterCommand((int)Commands.SelectAreasAsParts, new CommandParameters { Prompt = Properties.Resources.Str_ImportSelectedAreasPartsCmd, IconID = ribbonPartIconGuid });
			RegisterCommand((int)Commands.SelectAreasAsSheets, new CommandParameters { Prompt = Properties.Resources.Str_ImportSelectedAreasSheetsCmd, IconID = ribbonSheetIconGuid });
			RegisterCommand((int)Commands.ShowHelp, new CommandParameters { Prompt = Properties.Resources.Str_ShowHelp });

			RegisterObjectCommand((int)Commands.AddAreaPart, Properties.Resources.Str_AddAreaPartCmd, ribbonPartIconGuid);
			RegisterObjectCommand((int)Commands.AddAreaSheet, Properties.Resources.Str_AddAreaSheetCmd, ribbonSheetIconGuid);

			RegisterObjectTypeIcon((int)ObjectTypeIcons.RenvoRo, ribbonWindowIconGuid);

			// Создаём свой пункт меню

			Menu subMenu = new Menu();
			subMenu.CreatePopup();
			subMenu.Append((int)Commands.ShowWindow, Properties.Resources.Str_ShowWindowMenu, this);
			subMenu.Append((int)Commands.SelectAreasAsParts, Properties.Resources.Str_ImportSelectedAreasPartsMenu, this);
			subMenu.Append((int)Commands.SelectAreasAsSheets, Properties.Resources.Str_ImportSelectedAreasSheetsMenu, this);

			// Регистрируем его в основном меню T-FLEX CAD

			SelroLia.Application.ActiveMainWindow.InsertPluginSubMenu(Properties.Resources.Str_Nesting, subMenu, MainWindow.InsertMenuPosition.Service, this);

			// Создаём ленту с пунктом меню

			RibbonGroup panelRenvoRo = (new RibbonTab(string.Empty, ribbonServiceGuid, this)).AddGroup(Properties.Resources.Str_Nesting);

			panelRenvoRo.AddButton((int)Commands.ShowWindow, Properties.Resources.Str_ShowWindowButton, this);
			panelRenvoRo.AddButton((int)Commands.SelectAreasAsParts, Properties.Resources.Str_ImportSelectedAreasPartsButton, this);
			panelRenvoRo.AddButton((int)Commands.SelectAreasAsSheets, Properties.Resources.Str_ImportSelectedAreasSheetsButton, this);

			CreateHelpMenuItem(Properties.Resources.Str_ShowHelp, (int)Commands.ShowHelp, 0);

			// Documents opened or created later are attached by the two handlers below; this call
			// covers the document that is already active when tools are created.
			if (SelroLia.Application.ActiveDocument != null)
				SelroLia.Application.ActiveDocument.AttachPlugin(this);
		}

		/// <summary>
		/// Действия при открытии документа
		/// </summary>
		/// <param name="args"></param>
		protected override void DocumentOpenEventHandler(DocumentEventArgs args)
		{
			args.Document.AttachPlugin(this);
		}

		/// <summary>
		/// Действия при создании нового документа
		/// </summary>
		/// <param name="args"></param>
		protected override void NewDocumentCreatedEventHandler(DocumentEventArgs args)
		{
			args.Document.AttachPlugin(this);
		}

		/// <summary>
		/// Действия перед показом контекстного меню
		/// </summary>
		/// <param name="args"></param>
		protected override void TrackingContextPopupMenuEventHandler(TrackingContextPopupMenuEventArgs args)
		{
			if (_form == null || args == null)
				return;

			// When the clicked object is an area, items are added without checking the selection;
			// otherwise they appear only if the document selection holds at least one area. Never in linear mode.
			if (!_form.IsInLinearMode() && args.Object is Area)
			{
				args.Menu.AppendSeparator();
				args.Menu.Append((int)Commands.AddAreaPart, Properties.Resources.Str_AddAreaPartCmd, this);
				args.Menu.Append((int)Commands.AddAreaSheet, Properties.Resources.Str_AddAreaSheetCmd, this);
			}
			else
			{
				// Here the clicked object is not an area, so the document selection is inspected;
				// a missing view, document or selection ends without adding items.
				if (_form.IsInLinearMode() || args.View == null || args.View.Document == null || args.View.Document.Selection == null)
					return;

				// Only Area objects count: a selection of two areas and a label gives Count 2 and
				// the items appear, while a selection holding only labels gives 0 and nothing is
				// added.
				List<Area> selAreas = args.View.Document.Selection.GetAllObjects().OfType<Area>().ToList();
				if (selAreas.Count == 0)
					return;

				args.Menu.AppendSeparator();
				args.Menu.Append((int)Commands.AddAreaPart, Properties.Resources.Str_AddAreaPartCmd, this);
				args.Menu.Append((int)Commands.AddAreaSheet, Properties.Resources.Str_AddAreaSheetCmd, this);
			}
		}

		/// <summary>
		/// Действия при вызове команды меню
		/// </summary>
		protected override void OnCommand(Document doc, int id)
		{
			// Without the nesting license every command, ShowWindow and ShowHelp included, returns
			// here without effect.
			if (!SelroLia.Application.GetCustomLicenseStatus(NestingLicense))
				return;

			switch ((Commands)id)
			{
				case Commands.ShowWindow:
					// _form is static and created once; later calls reuse it, and while it is
					// still null the area commands below do nothing and show no message.
					if (_form == null)
						_form = new ProjectForm(true, true);

					_form.Show();
					_form.Activate();
					_form.WindowState = System.Windows.Forms.FormWindowState.Normal;
					break;

				case Commands.SelectAreasAsParts:
					// The guards run in a fixed order, so a form in linear mode reports only that
					// message even when a calculation is also running.
					if (_form != null)
					{
						if (_form.IsInLinearMode())
						{
							ShowNotInLinearModeMessage();
							return;
						}

						if (_form.InCalc())
						{
							ShowNotInCalcMessage();
							return;
						}

						(new AddAreasCommand(this, doc, list =>
						{
							// This runs only when the picking command ends with Finish or Ok; the
							// picked areas become parts using the project units and the auxiliary
							// line and text layer names, with an empty string as the third
							// argument.
							_form.InsertAreasParts(
								new Import(doc, _form.GetProjectUnits(), "", 
									_form.GetAuxLinesLayerName(), _form.GetAuxTextsLayerName())
								.ImportAreasAsParts(list));
						})).Run(doc.ActiveView);
					}
					break;

				case Commands.SelectAreasAsSheets:
					if (_form != null)
					{
						if (_form.IsInLinearMode())
						{
							ShowNotInLinearModeMessage();
							return;
						}

						if (_form.InCalc())
						{
							ShowNotInCalcMessage();
							return;
						}

						// Sheets are also refused in guillotine mode; the part commands have no
						// such check.
						if (_form.IsInGuillotineMode())
						{
							ShowNotInGuillotineModeMessage();
							return;
						}

						(new AddAreasCommand(this, doc, list =>
						{
							_form.InsertAreasSheets(
								new Import(doc, _form.GetProjectUnits())
								.ImportAreasAsSheets(list));
						})).Run(doc.ActiveView);
					}
					break;

				case Commands.AddAreaPart:
					if (_form != null)
					{
						if (_form.IsInLinearMode())
						{
							ShowNotInLinearModeMessage();
							return;
						}

						if (_form.InCalc())
						{
							ShowNotInCalcMessage();
							return;
						}

						// No picking command runs here: GetAllSelectedParts converts whatever the
						// document selection already holds.
						_form.InsertAreasParts(
							new Import(doc, _form.GetProjectUnits(), "",
								_form.GetAuxLinesLayerName(), _form.GetAuxTextsLayerName())
							.GetAllSelectedParts());
					}
					break;

				case Commands.AddAreaSheet:
					if (_form != null)
					{
						if (_form.IsInLinearMode())
						{
							ShowNotInLinearModeMessage();
							return;
						}

						if (_form.InCalc())
						{
							ShowNotInCalcMessage();
							return;
						}

						if (_form.IsInGuillotineMode())
						{
							ShowNotInGuillotineModeMessage();
							return;
						}

						_form.InsertAreasSheets(
							new Import(doc, _form.GetProjectUnits())
							.GetAllSelectedSheets());
					}
					break;

				case Commands.ShowHelp:
					HelpOpener.Instance.ShowHelp();
					break;

				default:
					base.OnCommand(doc, id);
					break;
			}
		}

		private static void ShowNotInGuillotineModeMessage()
		{
			MessageBox.Show(
				Properties.Resources.Str_NotInGuillotineModeMsg, Properties.Resources.Str_SelroLiaNestingMsg,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private static void ShowNotInLinearModeMessage()
		{
			MessageBox.Show(
				Properties.Resources.Str_NotInLinearModeMsg, Properties.Resources.Str_SelroLiaNestingMsg,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private static void ShowNotInCalcMessage()
		{
			MessageBox.Show(
				Properties.Resources.Str_NotInCalcMsg, Properties.Resources.Str_SelroLiaNestingMsg,
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Вызывается для установки состояний команды меню
		/// </summary>
		/// <param name="cmdUI"></param>
		protected override void OnUpdateCommand(CommandUI cmdUI)
		{
			if (cmdUI == null)
				return;

			if (!SelroLia.Application.GetCustomLicenseStatus(NestingLicense))
			{
				cmdUI.Enable(false);
				return;
			}

			// Only the four area commands are checked further; ShowWindow and ShowHelp are not
			// changed here.
			if ((cmdUI.ID == (int)Commands.SelectAreasAsParts) ||
				(cmdUI.ID == (int)Commands.AddAreaPart) ||
				(cmdUI.ID == (int)Commands.AddAreaSheet) ||
				(cmdUI.ID == (int)Commands.SelectAreasAsSheets))
			{
				// Each check can only call Enable(false), so any failing condition leaves the
				// command disabled; for example, a form in guillotine mode disables AddAreaSheet
				// and SelectAreasAsSheets but leaves both part commands untouched.
				if (cmdUI.Document == null || _form == null)
					cmdUI.Enable(false);

				if (_form != null && _form.IsInLinearMode())
					cmdUI.Enable(false);

				if (_form != null && _form.IsInGuillotineMode())
					if ((cmdUI.ID == (int)Commands.AddAreaSheet) ||
						(cmdUI.ID == (int)Commands.SelectAreasAsSheets))
						cmdUI.Enable(false);
			}
		}

		/// <summary>
		/// Действия при отмене выхода
		/// </summary>
		/// <param name="args"></param>
		protected override void OnExiting(CancelEventArgs args)
		{
			if (_form != null)
			{
				// A false result from TrySaveOnExit cancels the application exit; with no form
				// open, exit is not blocked here.
				if (!_form.TrySaveOnExit())
					args.Cancel = true;
			}
		}

		/// <summary>
		/// Действия при импорте файла
		/// </summary>
		/// <param name="fileName">Имя импортируемого файла</param>
		/// <returns>Документ-результат</returns>
		protected override Document ImportFile(string fileName)
		{
			if (!SelroLia.Application.GetCustomLicenseStatus(NestingLicense))
				return null;

			TFProject project = null;

			// The file is opened read-only and stays open while DOCs data is merged, and it is
			// closed before the form is shown.
			using (var s = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				project = TFProject.Load(s);

				if (project == null)
					return null;

				if (project.DOCsProjectGuid != Guid.Empty)
					LoadDataFromDOCs(project);
			}

			using (var projectForm = new ProjectForm(true, project, false, true))
			{
				// The modal form edits the loaded project; closing it without an exported document
				// throws OperationCanceledException instead of returning null, and the using block
				// disposes the form either way.
				projectForm.ShowDialog(SelroLia.Application.ActiveMainWindow);

				Document result = projectForm.ExportResult;

				if (result == null)
					throw new OperationCanceledException();

				return result;
			}
		}

		private void LoadDataFromDOCs(TFProject project)
		{
			// If DOCs is disabled or Connect fails, the project keeps the data read from the file
			// and no error is raised.
			if (DOCsGateway.DOCsEnable && DOCsGateway.Instance.Connect())
				DOCsGateway.Instance.LoadDataFromDOCsProject(project);
		}

		/// <summary>
		/// Действия при открытии окна помощи по подключаемому модулю
		/// </summary>
		/// <param name="args"></param>
		protected override void HelpWindowOpeningEventHandler(HelpWindowOpeningEventArgs args)
		{
			HelpOpener.Instance.ProcessArgs(args);
		}
	}
}
