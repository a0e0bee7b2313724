/*
 * A modal dialog that edits either one sheet definition or a batch of sheets. A general tab holds
 * name, notation, material, count, size and exclusion, and a profile tab holds the linked drawing
 * file and hatch. The single-sheet constructor fills the controls through loadSheetDefinition and
 * keeps a clone in _currentSheet. The batch constructor clones each non-null sheet into
 * _multipleResult and pairs every input control with a state object. Typed values reach the sheets
 * only in okButton_Click, while the two profile buttons change sheets at once through
 * ProfileUpdating and record the IDs that changed, which the caller reads with SheetProfileUpdated
 * alongside GetResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RenvoRo
{
	/// <summary>
	/// Окно свойств листа.
	/// </summary>
	internal class SheetPropertiesForm : Form
	{
		/// <summary>
		/// Режим работы окна.
		/// </summary>
		public enum Mode
		{
			/// <summary>
			/// Режим задачи линейных листов.
			/// </summary>
			Linear,
			/// <summary>
			/// Режим задачи листов с контуром или прямоугольных листов.
			/// </summary>
			EditRectangle,
			/// <summary>
			/// Режим задачи листов с контуром или прямоугольных листов. В этом случае высота (Length)
			/// для всех листов непрямоугольного типа не доступна для работы - только доступно количество.
			/// </summary>
			EditFigure
		}

		/// <summary>
		/// Текущий режим работы окна.
		/// </summary>
		private readonly Mode _formMode;

		/// <summary>
		/// Режим редактирования листа в проекте линейной задачи раскроя.
		/// </summary>
		private readonly bool _linearMode;

		/// <summary>
		/// Редактируемый лист.
		/// </summary>
		private SelroLia.Nesting.Data.SheetDefinition _currentSheet;

		/// <summary>
		/// Результат редактирования листов.
		/// </summary>
		private readonly List<SelroLia.Nesting.Data.SheetDefinition> _multipleResult = new List<SelroLia.Nesting.Data.SheetDefinition>();

		/// <summary>
		/// Формат вывода размеров листа.
		/// </summary>
		private const string _doubleFormat = "{0:0.#####}";

		/// <summary>
		/// Лямбда-выражение для печати double в едином формате.
		/// </summary>
		private readonly Func<double, string> formString = (x => string.Format(_doubleFormat, x));

		/// <summary>
		/// Платформозависимые единицы измерения для контура листа
		/// </summary>
		private readonly SelroLia.Nesting.Data.Units _projectUnits;

		/// <summary>
		/// Окно находится в режиме пакетной записи.
		/// </summary>
		private readonly bool _multipleEdit;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetNameState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetNotationState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetMaterialState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetWidthState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetHeightState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetCountState;

		/// <summary>
		/// Состояние сохранения параметра листа в режиме пакетной записи.
		/// </summary>
		private readonly MultipleEditState _sheetExcludeState;

		/// <summary>
		/// Листы с измененными профилями при открытом окне настроек.
		/// </summary>
		private HashSet<int> _sheetIDsWithChangedProfiles = new HashSet<int>();

		/// <summary>
		/// Создаёт окно редактирования листов в пакетном режиме.
		/// </summary>
		/// <param name="sheets"></param>
		/// <param name="projectType"></param>
		/// <param name="projectUnits"></param>
		/// <param name="materials"></param>
		public SheetPropertiesForm(IEnumerable<SelroLia.Nesting.Data.SheetDefinition> sheets, SelroLia.Nesting.Data.ProjectNestingType projectType, SelroLia.Nesting.Data.Units projectUnits, AutoCompleteStringCollection materials)
		{
			// InitializeComponent has to run first because every later step reads or sets the
			// controls it creates.
			InitializeComponent();

			// With a null collection the material box gets no autocomplete and behaves as a plain
			// text box.
			if (materials != null)
			{
				sheetMaterial.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
				sheetMaterial.AutoCompleteSource = AutoCompleteSource.CustomSource;
				sheetMaterial.AutoCompleteCustomSource = materials;
			}

			// The designer caps the count at 1, so the maximum is raised here; in batch mode the
			// box is never filled from the sheets and starts at the designer value 1.
			sheetCount.Maximum = int.MaxValue;
			_multipleEdit = true;

			_projectUnits = projectUnits;
			// Null entries are skipped, so _multipleResult can hold fewer sheets than were passed;
			// all later edits go to these clones, not to the passed objects.
			foreach (var sheet in sheets)
			{
				if (sheet != null)
				{
					_multipleResult.Add(sheet.Clone());
				}
			}

			// Each state object wraps one control; the Sync methods write a field to every sheet
			// only when its state's ValueChanged returns true, so untouched fields keep their
			// per-sheet values.
			_sheetNameState = new TextboxMultipleEditState(sheetName);
			_sheetNotationState = new TextboxMultipleEditState(sheetNotation);
			_sheetMaterialState = new TextboxMultipleEditState(sheetMaterial);
			_sheetWidthState = new TextboxMultipleEditState(sheetWidth);
			_sheetHeightState = new TextboxMultipleEditState(sheetHeight);
			_sheetCountState = new UpdownMultipleEditState(sheetCount);
			_sheetExcludeState = new CheckboxMultipleEditState(sheetExclude);

			// The project type picks the mode that okButton_Click switches on; any other value
			// leaves _formMode at its default, Linear.
			switch (projectType)
			{
				case SelroLia.Nesting.Data.ProjectNestingType.FigureCutting:
					// Counts the entries that are not RectangularSheet, and null entries count too
					// because "is" is false for null. For two rectangular sheets and one contour
					// sheet the count is 1, so both size boxes are disabled. An empty sequence
					// gives 0 and leaves them enabled.
					bool rectangularsExist = sheets.Count(s => !(s is SelroLia.Nesting.Data.RectangularSheet)) == 0;
					sheetWidth.Enabled = rectangularsExist;
					sheetHeight.Enabled = rectangularsExist;
					_formMode = Mode.EditFigure;
					break;
				// Guillotine projects keep both size boxes enabled and write sizes through
				// SyncRectangleSheets.
				case SelroLia.Nesting.Data.ProjectNestingType.GuillotineCutting:
					_formMode = Mode.EditRectangle;
					break;
				// Linear sheets have a single length, which is edited in the height box, so only
				// the width box is disabled.
				case SelroLia.Nesting.Data.ProjectNestingType.LinearCutting:
					sheetWidth.Enabled = false;
					_formMode = Mode.Linear;
					break;
			}
		}

		/// <summary>
		/// Создаёт окно редактирования листа.
		/// </summary>
		/// <param name="sheetdef"></param>
		/// <param name="inLinearMode"></param>
		/// <param name="projectUnits"></param>
		/// <param name="materials"></param>
		public SheetPropertiesForm(SelroLia.Nesting.Data.SheetDefinition sheetdef, bool inLinearMode, SelroLia.Nesting.Data.Units projectUnits, AutoCompleteStringCollection materials)
		{
			InitializeComponent();

			if (materials != null)
			{
				sheetMaterial.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
				sheetMaterial.AutoCompleteSource = AutoCompleteSource.CustomSource;
				sheetMaterial.AutoCompleteCustomSource = materials;
			}

			if (sheetdef == null)
				throw new ArgumentNullException("This argument must not be null", "sheetdef");
			if (projectUnits == null)
				throw new ArgumentNullException(nameof(projectUnits));
			// A linear sheet cannot carry an updatable profile, so that combination is rejected
			// before any field of the form is set.
			if (inLinearMode && sheetdef.IsUpdatable())
				throw new ArgumentException("Wrong combination of parameters. Linear sheet cannot be updatable.");

			_multipleEdit = false;
			// The maximum must be raised before loadSheetDefinition assigns the count, because
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, and
			// the minimum stays 1.
			sheetCount.Maximum = int.MaxValue;
			_linearMode = inLinearMode;

			// Работа с копией.
			_currentSheet = sheetdef.Clone();
			_projectUnits = projectUnits;

			// The controls are filled from the passed sheet, while OK and the profile buttons work
			// on the clone in _currentSheet.
			loadSheetDefinition(sheetdef);
		}

		/// <summary>
		/// Загрузка шаблона листа.
		/// </summary>
		/// <param name="sheetdef"><see cref="SelroLia.Nesting.Data.SheetDefinition"/></param>
		private void loadSheetDefinition(SelroLia.Nesting.Data.SheetDefinition sheetdef)
		{
			// A null sheet leaves every control as it was.
			if (sheetdef == null)
				return;

			sheetName.Text = sheetdef.Name;
			sheetNotation.Text = sheetdef.Notation;
			sheetMaterial.Text = sheetdef.MaterialType;
			sheetCount.Value = Convert.ToDecimal(sheetdef.Count);

			// Updatable sheets show their file path and hatch ID as eight upper-case hex digits,
			// so 255 becomes "0x000000FF"; other sheets get both boxes cleared and the update
			// button disabled.
			if (sheetdef.IsUpdatable())
			{
				btnUpdateSheetProfile.Enabled = true;
				txtSheetFilePath.Text = sheetdef.FilePath;
				SheetHatchID.Text = String.Format("0x{0:X8}", sheetdef.HatchID);
			}
			else
			{
				btnUpdateSheetProfile.Enabled = false;
				txtSheetFilePath.Text = "";
				SheetHatchID.Text = "";
			}

			// In linear mode the length is the sheet's width but is shown in the height box, and
			// okButton_Click reads it back from there.
			if (_linearMode) // Линейный лист
			{
				sheetHeight.Text = formString(sheetdef.GetSize().Width);

				labelSheetWidth.Enabled = false;
				sheetWidth.Enabled = false;
				sheetWidth.Text = "";
			}
			else // Мерный или прямоугольный лист
			{
				// Для мерного листа вводится длина и высота, для прямоугольного берутся размеры
				// прямоугольника.
				sheetHeight.Text = formString(sheetdef.GetSize().Height);

				labelSheetWidth.Enabled = true;
				sheetWidth.Enabled = true;
				// formString keeps at most five decimals and drops trailing zeros, so 12.3456789
				// shows as "12.34568" and 1500.0 as "1500", with the current culture's separator
				// that GetDouble accepts back.
				sheetWidth.Text = formString(sheetdef.GetSize().Width);

				// Only rectangular sheets get editable sizes; other sheets show GetSize read-only,
				// and okButton_Click does not rebuild them from these boxes.
				if (sheetdef is SelroLia.Nesting.Data.RectangularSheet)
				{
					sheetHeight.ReadOnly = false;
					sheetWidth.ReadOnly = false;
				}
				else
				{
					sheetHeight.ReadOnly = true;
					sheetWidth.ReadOnly = true;
				}
			}

			sheetExclude.Checked = sheetdef.Exclude;

			// Changing the file path needs only a hatch reference, independently of IsUpdatable.
			btnChangeFilePath.Enabled = sheetdef.HasHatchRef();
		}

		/// <summary>
		/// Возвращает результат работы формы.
		/// </summary>
		/// <returns></returns>
		internal List<SelroLia.Nesting.Data.SheetDefinition> GetResult()
		{
			// Batch mode hands out the internal list itself, so changes the caller makes to it
			// change the form's result.
			if (_multipleEdit)
			{
				return _multipleResult;
			}
			else
			{
				// After OK, _currentSheet may be a newly built sheet rather than the clone made in
				// the constructor.
				return new List<SelroLia.Nesting.Data.SheetDefinition> { _currentSheet };
			}
		}

		/// <summary>
		/// Проверяет что профиль листа был успешно загружен.
		/// </summary>
		/// <returns></returns>
		internal bool SheetProfileUpdated(int sheetID)
		{
			// The set is cleared at the start of each profile update and each file path change, so
			// this reports only the last of those actions.
			return _sheetIDsWithChangedProfiles.Contains(sheetID);
		}

		/// <summary>
		/// Обновляет профиль листа
		/// </summary>
		private void UpdateSheetProfile_Click(object sender, EventArgs e)
		{
			// Clearing first keeps IDs from an earlier click out of the result of this one.
			_sheetIDsWithChangedProfiles.Clear();
			if (_multipleEdit)
			{
				// One ProfileUpdating serves the whole batch and is disposed afterwards. Sheets
				// that are not updatable are skipped, failures are silent, and no fields are
				// reloaded.
				using (var profileUpdating = new SelroLia.Nesting.CAD.ProfileUpdating(_projectUnits))
				{
					foreach (var item in _multipleResult)
					{
						if (item.IsUpdatable() && profileUpdating.UpdateSheet(item as SelroLia.Nesting.Data.ContourSheet))
						{
							_sheetIDsWithChangedProfiles.Add(item.ID);
						}
					}
				}
			}
			else
			{
				if (_currentSheet == null)
					return;
				// A non-updatable sheet gets an error message and no update attempt.
				if (_currentSheet.IsUpdatable() == false)
				{
					MessageBox.Show(Properties.Resources.Str_SheetProfileNotFoundMsg,
						Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				using (var profileUpdating = new SelroLia.Nesting.CAD.ProfileUpdating(_projectUnits))
				{
					// On success the controls are reloaded from the clone so that new sizes and
					// hatch data show. This also replaces any text typed since the form opened,
					// because typed values reach _currentSheet only in okButton_Click.
					if (profileUpdating.UpdateSheet(_currentSheet as SelroLia.Nesting.Data.ContourSheet))
					{
						// Обновление панели после изменения габаритов (в том числе контура листа и смещения)
						loadSheetDefinition(_currentSheet);
						_sheetIDsWithChangedProfiles.Add(_currentSheet.ID);
					}
					else
					{
						MessageBox.Show(Properties.Resources.Str_NotUpdateProfileMsg,
							Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Сведение свойств листов.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			// The OK button carries DialogResult.OK, so the dialog closes after this handler;
			// nothing is validated, and unparsable numbers fall back to the current sizes.
			if (_multipleEdit)
			{
				switch (_formMode)
				{
					case Mode.Linear:
						SyncLinearSheets();
						break;
					case Mode.EditRectangle:
						SyncRectangleSheets();
						break;
					case Mode.EditFigure:
						// The size fields are enabled only when every sheet is rectangular.
						if (sheetWidth.Enabled)
							SyncRectangleSheets();
						else
							SyncFigureSheets();
						break;
				}
			}
			else
			{
				// A linear sheet is rebuilt from the length in the height box, falling back to its
				// current width. Only name, notation, material, count and exclusion are copied
				// from the form onto the new object.
				if (_linearMode)
				{
					double length = GetDouble(sheetHeight.Text, _currentSheet.GetSize().Width);
					var sheet = SelroLia.Nesting.Data.RectangularSheet.CreateLinearSheet(length);
					sheet.Name = sheetName.Text;
					sheet.Notation = sheetNotation.Text;
					sheet.MaterialType = sheetMaterial.Text;
					sheet.Count = Convert.ToInt32(sheetCount.Value);
					sheet.Exclude = sheetExclude.Checked;
					_currentSheet = sheet;
				}

				// размеры обновляются только для созданного листа
				else if (_currentSheet is SelroLia.Nesting.Data.RectangularSheet)
				{
					// Each size falls back to its own current value: on a 3000×1500 sheet, width
					// "2500" with height "x" gives a 2500×1500 sheet.
					double width = GetDouble(sheetWidth.Text, _currentSheet.GetSize().Width);
					double height = GetDouble(sheetHeight.Text, _currentSheet.GetSize().Height);

					SelroLia.Nesting.Data.RectangularSheet sheet = new SelroLia.Nesting.Data.RectangularSheet(width, height);
					sheet.Name = sheetName.Text;
					sheet.Notation = sheetNotation.Text;
					sheet.MaterialType = sheetMaterial.Text;
					sheet.Count = Convert.ToInt32(sheetCount.Value);
					sheet.Exclude = sheetExclude.Checked;

					_currentSheet = sheet;
				}

				// Contour sheets keep their object and geometry; only the descriptive fields,
				// count and exclusion are set from the form.
				if (_currentSheet is SelroLia.Nesting.Data.ContourSheet)
				{
					_currentSheet.Name = sheetName.Text;
					_currentSheet.Notation = sheetNotation.Text;
					_currentSheet.MaterialType = sheetMaterial.Text;
					_currentSheet.Count = Convert.ToInt32(sheetCount.Value);
					_currentSheet.Exclude = sheetExclude.Checked;
				}
			}
		}

		/// <summary>
		/// Сведение параметров случая работы с линейными листами.
		/// </summary>
		private void SyncLinearSheets()
		{
			// Only batch mode has state objects and a batch list to write to.
			if (!_multipleEdit)
				return;

			// Fields are applied independently, so changing only the count leaves differing names,
			// materials and lengths as they were.
			if (_sheetCountState.ValueChanged())
				_multipleResult.ForEach(x => x.Count = Convert.ToInt32(sheetCount.Value));
			if (_sheetNameState.ValueChanged())
				_multipleResult.ForEach(x => x.Name = sheetName.Text);
			if (_sheetNotationState.ValueChanged())
				_multipleResult.ForEach(x => x.Notation = sheetNotation.Text);
			if (_sheetMaterialState.ValueChanged())
				_multipleResult.ForEach(x => x.MaterialType = sheetMaterial.Text);
			// Every sheet falls back to its own current length when the text is not a number.
			// Sheets with different lengths therefore stay different after invalid input. A linear
			// sheet keeps its length in Width.
			if (_sheetHeightState.ValueChanged())
				_multipleResult.ForEach(x =>
				{
					double tmp = (x as SelroLia.Nesting.Data.RectangularSheet).Width;
					(x as SelroLia.Nesting.Data.RectangularSheet).Width = SelroLia.Nesting.Core.ParseNumbers.GetDouble(sheetHeight.Text, tmp);
				});
			if (_sheetExcludeState.ValueChanged())
				_multipleResult.ForEach(x => x.Exclude = sheetExclude.Checked);
		}

		/// <summary>
		/// Сведение параметров при работе с листами прямоугольной и контурной формы при немногоуровневом раскрое.
		/// </summary>
		private void SyncRectangleSheets()
		{
			// Only batch mode has state objects and a batch list to write to.
			if (!_multipleEdit)
				return;

			if (_sheetCountState.ValueChanged())
				_multipleResult.ForEach(x => x.Count = Convert.ToInt32(sheetCount.Value));
			if (_sheetNameState.ValueChanged())
				_multipleResult.ForEach(x => x.Name = sheetName.Text);
			if (_sheetNotationState.ValueChanged())
				_multipleResult.ForEach(x => x.Notation = sheetNotation.Text);
			if (_sheetMaterialState.ValueChanged())
				_multipleResult.ForEach(x => x.MaterialType = sheetMaterial.Text);
			// The height box maps to Length and the width box to Width, each parsed separately per
			// sheet with that sheet's own value as fallback.
			if (_sheetHeightState.ValueChanged())
				_multipleResult.ForEach(x =>
				{
					double tmp = (x as SelroLia.Nesting.Data.RectangularSheet).Length;
					(x as SelroLia.Nesting.Data.RectangularSheet).Length = SelroLia.Nesting.Core.ParseNumbers.GetDouble(sheetHeight.Text, tmp);
				});
			if (_sheetWidthState.ValueChanged())
				_multipleResult.ForEach(x =>
				{
					double tmp = (x as SelroLia.Nesting.Data.RectangularSheet).Width;
					(x as SelroLia.Nesting.Data.RectangularSheet).Width = SelroLia.Nesting.Core.ParseNumbers.GetDouble(sheetWidth.Text, tmp);
				});
			if (_sheetExcludeState.ValueChanged())
				_multipleResult.ForEach(x => x.Exclude = sheetExclude.Checked);
		}

		/// <summary>
		/// Сведение параметров листов при немного- и многоуровневом раскрое.
		/// Параметр Length для всех листов непрямоугольного типа не доступен для работы - только доступно количество.
		/// </summary>
		private void SyncFigureSheets()
		{
			if (!_multipleEdit)
				return;

			// Sizes are never written here; only count, name, notation, material and exclusion can
			// change for the whole batch.
			if (_sheetCountState.ValueChanged())
				_multipleResult.ForEach(x => x.Count = Convert.ToInt32(sheetCount.Value));
			if (_sheetNameState.ValueChanged())
				_multipleResult.ForEach(x => x.Name = sheetName.Text);
			if (_sheetNotationState.ValueChanged())
				_multipleResult.ForEach(x => x.Notation = sheetNotation.Text);
			if (_sheetMaterialState.ValueChanged())
				_multipleResult.ForEach(x => x.MaterialType = sheetMaterial.Text);
			if (_sheetExcludeState.ValueChanged())
				_multipleResult.ForEach(x => x.Exclude = sheetExclude.Checked);
		}

		/// <summary>
		/// Пробует распарсить значение из строки. Работает с текущим значением системного разделителя
		/// целой и дробной частей.
		/// </summary>
		/// <param name="str">строка для разбора.</param>
		/// <param name="prevValue">значение в случае возникновения ошибки.</param>
		/// <returns></returns>
		private static double GetDouble(string str, double prevValue)
		{
			// Under a comma culture "12.5" becomes "12,5" and parses as 12.5; no replacement goes
			// the other way, and under a dot culture TryParse reads a comma as a group separator.
			double result = 0;

			// Контроль разделителя дробной части
			if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
				str = str.Replace(".", ",");

			// TryParse uses the current culture; empty, blank or non-numeric text returns
			// prevValue.
			if (double.TryParse(str, out result))
				return result;

			return prevValue;
		}

		private void btnChangeFilePath_Click(object sender, EventArgs e)
		{
			// Clearing first keeps IDs from an earlier click out of the result of this one.
			_sheetIDsWithChangedProfiles.Clear();
			if (_multipleEdit)
			{
				// With no hatch reference in the batch there is no file to replace, so no dialog
				// is shown.
				if (_multipleResult.TrueForAll(x => !x.HasHatchRef()))
					return;

				// The dialog starts in the folder of the first referenced sheet's file; the filter
				// pairs a resource description with the *.grb pattern.
				var dia = new OpenFileDialog
				{
					InitialDirectory = System.IO.Path.GetDirectoryName(_multipleResult.First(x => x.HasHatchRef()).FilePath),
					Filter = Properties.Resources.Str_CADDocumentFilter + "|*.grb",
					RestoreDirectory = true
				};

				using (OpenFileDialog dataDialog = dia)
				{
					if (dataDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						using (var profileUpdating = new SelroLia.Nesting.CAD.ProfileUpdating(_projectUnits))
						{
							// The one chosen file is assigned to every sheet with a hatch
							// reference; each sheet whose update fails gets its previous path
							// back, and batch mode shows no message.
							foreach (var item in _multipleResult)
							{
								if (item.HasHatchRef())
								{
									string prevPath = item.FilePath;
									item.FilePath = dataDialog.FileName;
									if (profileUpdating.UpdateSheet(item as SelroLia.Nesting.Data.ContourSheet))
									{
										_sheetIDsWithChangedProfiles.Add(item.ID);
									}
									else
									{
										item.FilePath = prevPath;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Without a hatch reference there is no file to replace.
				if (_currentSheet.HasHatchRef() == false)
					return;

				OpenFileDialog dia = new OpenFileDialog
				{
					InitialDirectory = System.IO.Path.GetDirectoryName(_currentSheet.FilePath),
					Filter = Properties.Resources.Str_CADDocumentFilter + "|*.grb",
					RestoreDirectory = true
				};
				if (dia.ShowDialog() == DialogResult.OK)
				{
					// The previous path is kept so that a failed update can restore it.
					string prevPath = _currentSheet.FilePath;

					_currentSheet.FilePath = dia.FileName;

					using (var profileUpdating = new SelroLia.Nesting.CAD.ProfileUpdating(_projectUnits))
					{
						if (profileUpdating.UpdateSheet(_currentSheet as SelroLia.Nesting.Data.ContourSheet))
						{
							// Обновление панели после изменения габаритов (в том числе контура листа и смещения)
							loadSheetDefinition(_currentSheet);
							_sheetIDsWithChangedProfiles.Add(_currentSheet.ID);
						}
						else
						{
							// The message is built before the path is restored, so it names the
							// newly chosen file together with the hatch ID.
							MessageBox.Show(string.Format(Properties.Resources.Str_FailToReadHatchFromFile,
								_currentSheet.HatchID, _currentSheet.FilePath),
								Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
							_currentSheet.FilePath = prevPath;
						}
					}
				}
			}
		}

		private IContainer components;
		private Button cancelButton;
		private Button okButton;
		private TextBox sheetName;
		private CheckBox sheetExclude;
		private TextBox sheetNotation;
		/// <summary>
		/// The designer sets minimum, maximum and value to 1; both constructors then raise the
		/// maximum to int.MaxValue.
		/// </summary>
		private NumericUpDown sheetCount;
		private TextBox sheetWidth;
		/// <summary>
		/// In linear mode this box holds the sheet's length rather than a height.
		/// </summary>
		private TextBox sheetHeight;
		/// <summary>
		/// Read-only; filled by loadSheetDefinition for updatable sheets only.
		/// </summary>
		private TextBox SheetHatchID;
		private Label label24;
		private Label label3;
		private TextBox txtSheetFilePath;
		private Button btnUpdateSheetProfile;
		private TabControl tabProperties;
		private TabPage tabGeneral;
		private Label labelSheetWidth;
		private Label labelSheetHeight;
		private Label labelSheetCount;
		private Label label11;
		private Label label1;
		private TabPage tabProfile;
		private TextBox sheetMaterial;
		private Label label2;
		private Button btnChangeFilePath;
		private ToolTip tipSheetProperties;

		/// <summary>
		/// Освобождает используемые ресурсы.
		/// </summary>
		/// <param name="disposing">true, если управляемые ресурсы должны быть освобождены.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here; it owns the tooltip created with it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds every control, applies localized text and layout from the form's resources, and
		/// wires the three click handlers. OK and Cancel carry a DialogResult, so a modal dialog
		/// closes with that result.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SheetPropertiesForm));
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.sheetName = new TextBox();
			this.sheetExclude = new CheckBox();
			this.sheetNotation = new TextBox();
			this.sheetCount = new NumericUpDown();
			this.sheetWidth = new TextBox();
			this.sheetHeight = new TextBox();
			this.SheetHatchID = new TextBox();
			this.label24 = new Label();
			this.label3 = new Label();
			this.txtSheetFilePath = new TextBox();
			this.btnUpdateSheetProfile = new Button();
			this.tabProperties = new TabControl();
			this.tabGeneral = new TabPage();
			this.label2 = new Label();
			this.sheetMaterial = new TextBox();
			this.labelSheetWidth = new Label();
			this.labelSheetHeight = new Label();
			this.labelSheetCount = new Label();
			this.label11 = new Label();
			this.label1 = new Label();
			this.tabProfile = new TabPage();
			this.btnChangeFilePath = new Button();
			this.tipSheetProperties = new ToolTip(this.components);
			((ISupportInitialize)(this.sheetCount)).BeginInit();
			this.tabProperties.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabProfile.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// sheetName
			// 
			resources.ApplyResources(this.sheetName, "sheetName");
			this.sheetName.Name = "sheetName";
			// 
			// sheetExclude
			// 
			resources.ApplyResources(this.sheetExclude, "sheetExclude");
			this.sheetExclude.Name = "sheetExclude";
			this.sheetExclude.UseVisualStyleBackColor = true;
			// 
			// sheetNotation
			// 
			resources.ApplyResources(this.sheetNotation, "sheetNotation");
			this.sheetNotation.Name = "sheetNotation";
			// 
			// sheetCount
			// 
			resources.ApplyResources(this.sheetCount, "sheetCount");
			this.sheetCount.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			this.sheetCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.sheetCount.Name = "sheetCount";
			this.sheetCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// sheetWidth
			// 
			resources.ApplyResources(this.sheetWidth, "sheetWidth");
			this.sheetWidth.Name = "sheetWidth";
			// 
			// sheetHeight
			// 
			resources.ApplyResources(this.sheetHeight, "sheetHeight");
			this.sheetHeight.Name = "sheetHeight";
			// 
			// SheetHatchID
			// 
			resources.ApplyResources(this.SheetHatchID, "SheetHatchID");
			this.SheetHatchID.Name = "SheetHatchID";
			this.SheetHatchID.ReadOnly = true;
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// txtSheetFilePath
			// 
			resources.ApplyResources(this.txtSheetFilePath, "txtSheetFilePath");
			this.txtSheetFilePath.Name = "txtSheetFilePath";
			this.txtSheetFilePath.ReadOnly = true;
			this.txtSheetFilePath.TabStop = false;
			// 
			// btnUpdateSheetProfile
			// 
			resources.ApplyResources(this.btnUpdateSheetProfile, "btnUpdateSheetProfile");
			this.btnUpdateSheetProfile.Name = "btnUpdateSheetProfile";
			this.btnUpdateSheetProfile.UseVisualStyleBackColor = true;
			this.btnUpdateSheetProfile.Click += new EventHandler(this.UpdateSheetProfile_Click);
			// 
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.tabGeneral);
			this.tabProperties.Controls.Add(this.tabProfile);
			resources.ApplyResources(this.tabProperties, "tabProperties");
			this.tabProperties.Name = "tabProperties";
			this.tabProperties.SelectedIndex = 0;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.label2);
			this.tabGeneral.Controls.Add(this.sheetMaterial);
			this.tabGeneral.Controls.Add(this.labelSheetWidth);
			this.tabGeneral.Controls.Add(this.labelSheetHeight);
			this.tabGeneral.Controls.Add(this.labelSheetCount);
			this.tabGeneral.Controls.Add(this.label11);
			this.tabGeneral.Controls.Add(this.label1);
			this.tabGeneral.Controls.Add(this.sheetHeight);
			this.tabGeneral.Controls.Add(this.sheetExclude);
			this.tabGeneral.Controls.Add(this.sheetName);
			this.tabGeneral.Controls.Add(this.sheetNotation);
			this.tabGeneral.Controls.Add(this.sheetCount);
			this.tabGeneral.Controls.Add(this.sheetWidth);
			resources.ApplyResources(this.tabGeneral, "tabGeneral");
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// sheetMaterial
			// 
			resources.ApplyResources(this.sheetMaterial, "sheetMaterial");
			this.sheetMaterial.Name = "sheetMaterial";
			// 
			// labelSheetWidth
			// 
			resources.ApplyResources(this.labelSheetWidth, "labelSheetWidth");
			this.labelSheetWidth.Name = "labelSheetWidth";
			// 
			// labelSheetHeight
			// 
			resources.ApplyResources(this.labelSheetHeight, "labelSheetHeight");
			this.labelSheetHeight.Name = "labelSheetHeight";
			// 
			// labelSheetCount
			// 
			resources.ApplyResources(this.labelSheetCount, "labelSheetCount");
			this.labelSheetCount.Name = "labelSheetCount";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tabProfile
			// 
			this.tabProfile.Controls.Add(this.btnChangeFilePath);
			this.tabProfile.Controls.Add(this.txtSheetFilePath);
			this.tabProfile.Controls.Add(this.SheetHatchID);
			this.tabProfile.Controls.Add(this.btnUpdateSheetProfile);
			this.tabProfile.Controls.Add(this.label24);
			this.tabProfile.Controls.Add(this.label3);
			resources.ApplyResources(this.tabProfile, "tabProfile");
			this.tabProfile.Name = "tabProfile";
			this.tabProfile.UseVisualStyleBackColor = true;
			// 
			// btnChangeFilePath
			// 
			resources.ApplyResources(this.btnChangeFilePath, "btnChangeFilePath");
			this.btnChangeFilePath.Name = "btnChangeFilePath";
			this.tipSheetProperties.SetToolTip(this.btnChangeFilePath, resources.GetString("btnChangeFilePath.ToolTip"));
			this.btnChangeFilePath.UseVisualStyleBackColor = true;
			this.btnChangeFilePath.Click += new EventHandler(this.btnChangeFilePath_Click);
			// 
			// SheetPropertiesForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ControlBox = false;
			this.Controls.Add(this.tabProperties);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "SheetPropertiesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((ISupportInitialize)(this.sheetCount)).EndInit();
			this.tabProperties.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabGeneral.PerformLayout();
			this.tabProfile.ResumeLayout(false);
			this.tabProfile.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
