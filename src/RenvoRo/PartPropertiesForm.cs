/*
 * Edits one part definition, or several at once, and hands back modified clones without touching
 * the objects passed in. The single-part constructor stores its flags, fills the controls through
 * loadPartDefinition and only then keeps a clone in _currentPart. On OK, btnOK_Click writes the
 * controls into that clone. The list constructor clones every part and picks a Mode; a switchTo
 * method then enables controls and creates MultipleEditState trackers. On OK, a Sync method copies
 * each changed field into every clone. The profile buttons reload profiles from files and record
 * successful IDs, which the caller reads through GetResult and IsPartProfileUpdated after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using Profile = SelroLia.Nesting.Data.Profile;

namespace RenvoRo
{
    public partial class PartPropertiesForm : Form
    {
        #region Enums

        /// <summary>
        /// Kind of parts in a multi-part edit, chosen in the list constructor; btnOK_Click uses it
        /// to pick the Sync method.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Chosen when at least one part in the list is linear, even if the others are not.
            /// </summary>
            Linear,
            /// <summary>
            /// Chosen when no part is linear and every part is a rectangle.
            /// </summary>
            EditRectangle,
            /// <summary>
            /// Used for any other mix; width and height are locked and no profile or size is
            /// synced.
            /// </summary>
            EditFigure
        }

        #endregion

        #region Readonly & Static Fields

        /// <summary>
        /// Assigned only by the list constructor; the single-part constructor leaves it at its
        /// default, Linear, which is harmless because it is read only when _multipleEdit is true.
        /// </summary>
        readonly Mode _formMode;

        /// <summary>
        /// The flags from here through _overturnAvailable are assigned only by the single-part
        /// constructor; in a multi-part edit they keep their default false or 0.
        /// </summary>
        readonly bool _linearMode;
        readonly bool _enableAngleRotation;
        readonly bool _countToStockEnabled;
        readonly bool _priorityRowVisible;

        /// <summary>
        /// When rotation is available but this is true, loadPartDefinition forces turning off and
        /// sets the step angle to zero.
        /// </summary>
        readonly bool _rotationOff;
        readonly bool _rotationAvailable;

        readonly bool _simplificationAvailable;
        /// <summary>
        /// Tolerance passed to ProfileSimplifier by the segments and arcs options; the rect option
        /// passes 0.0 instead.
        /// </summary>
        readonly double _simplificationFlexure;

        readonly bool _overturnAvailable;

        /// <summary>
        /// Chooses between the two paths in btnOK_Click, UpdatePartProfile_Click,
        /// btnChangeFilePath_Click and GetResult.
        /// </summary>
        readonly bool _multipleEdit;
        /// <summary>
        /// Handed to every ProfileUpdating instance that the profile buttons create.
        /// </summary>
        readonly Units _projectUnits;

        #endregion

        #region Instance Fields and Properties

        /// <summary>
        /// Working clone in single-part mode, and the object GetResult returns. It is null for a
        /// whole multi-part edit and during the constructor's loadPartDefinition call, which makes
        /// the simplification radio handlers return early. A simplification radio can replace it
        /// with a new object.
        /// </summary>
        PartDefinition _currentPart;
        /// <summary>
        /// Clones of the parts edited together; GetResult returns this very list, so the caller's
        /// originals change only if it adopts these objects.
        /// </summary>
        List<PartDefinition> _multipleResult = new List<PartDefinition>();

        /// <summary>
        /// Disabled control whose tooltip tabGeneral_MouseMove is showing. It lets the tip be shown
        /// once instead of on every mouse move, and hidden later.
        /// </summary>
        Control _currentToolTipControl = null;

        /// <summary>
        /// Change trackers for multi-part editing, created per mode by switchToLinear,
        /// switchToEditRectangle or switchToEditFigure. A tracker that the mode does not create
        /// stays null, which is why most Sync checks test for null before calling ValueChanged().
        /// </summary>
        MultipleEditState _partNameState = null;
        MultipleEditState _partNotationState = null;
        MultipleEditState _partMaterialState = null;
        MultipleEditState _partWidthState = null;
        MultipleEditState _partHeightState = null;
        MultipleEditState _partCountState = null;
        MultipleEditState _partCountToStockState = null;
        MultipleEditState _partDisableTurnState = null;
        MultipleEditState _partRotationStepState = null;
        MultipleEditState _partExcludeState = null;
        MultipleEditState _partAllowOverturnState = null;
        MultipleEditState _partColorPickerState = null;
        MultipleEditState _partPriorityState = null;

        /// <summary>
        /// IDs of parts whose profile was reloaded successfully by the latest press of either
        /// profile button; each press replaces the set, so earlier successes are forgotten.
        /// </summary>
        HashSet<int> _partIDsWithChangedProfiles = new HashSet<int>();

        /// <summary>
        /// Formats sizes with four decimals and the current culture's separators; for example,
        /// 1234.5 becomes "1,234.5000" under an English culture.
        /// </summary>
        Func<double, string> formString = (double x) => string.Format(CultureInfo.CurrentCulture, "{0:N4}", x);

        /// <summary>
        /// Tooltip texts for locked or unsupported controls, read once from the resources.
        /// </summary>
        private static readonly string ttsRotationUnavailable = Properties.Resources.Str_RotationUnavailable;
        private static readonly string ttsRotationDisabled = Properties.Resources.Str_RotationDisabled;
        private static readonly string ttsDimsEditDisabled = Properties.Resources.Str_DimsEditDisabled;
        private static readonly string ttsUnsupportedByFigure = Properties.Resources.Str_UnsupportedByFigure;
        private static readonly string ttsClickToShowColorDialog = Properties.Resources.Str_ClickToShowColorDialog;

        #endregion

        /// <summary>
        /// Multi-part constructor: clones every part, enables controls for the chosen mode and
        /// creates trackers; no values from the parts are loaded into the controls.
        /// </summary>
        public PartPropertiesForm(List<PartDefinition> parts, bool isGuillotine, Units projectUnits, AutoCompleteStringCollection materials)
        {
            InitializeComponent();

            // With a material list the box suggests and appends its entries; with null it has no
            // completion.
            if (materials != null)
            {
                partMaterial.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                partMaterial.AutoCompleteSource = AutoCompleteSource.CustomSource;
                partMaterial.AutoCompleteCustomSource = materials;
            }

            _projectUnits = projectUnits;

            // Element count, hatch ID and simplification describe one profile, so they stay
            // disabled for a group.
            lblPartElementsCount.Enabled = false;
            txtPartElementsCount.Enabled = false;
            grpSimplification.Enabled = false;

            txtPartHatchID.Enabled = false;
            lblPartHatchID.Enabled = false;

            grpSimplification.Enabled = false;

            // The designer caps the count at 1; raising both maxima to int.MaxValue allows any
            // count while keeping Convert.ToInt32 in the Sync methods in range.
            partCount.Maximum = int.MaxValue;
            partCountToStock.Maximum = int.MaxValue;

            _multipleEdit = true;
            parts.ForEach(x => _multipleResult.Add(x.Clone()));

            // Precedence example: two rectangles plus one linear part give Linear; two rectangles
            // plus one figure give EditFigure.
            if (parts.Exists(x => x.IsLinearPart))
            {
                _formMode = Mode.Linear;
                switchToLinear();
            }
            else if (parts.TrueForAll(x => x.IsRectangle()))
            {
                _formMode = Mode.EditRectangle;
                switchToEditRectangle(isGuillotine);
            }
            else
            {
                _formMode = Mode.EditFigure;
                switchToEditFigure(isGuillotine);
            }
        }

        /// <summary>
        /// Single-part constructor: checks arguments, stores the capability flags, fills the
        /// controls from partdef and then keeps a clone, so partdef itself is not written to by
        /// this form.
        /// </summary>
        public PartPropertiesForm(PartDefinition partdef,
                                  Units projectUnits,
                                  bool inLinearMode,
                                  bool rotationAvailable,
                                  bool rotationOff,
                                  bool overturnAvailable,
                                  bool angleRotationAvailable,
                                  bool countToStockEnabled,
                                  bool priorityRowVisible,
                                  bool simplificationAvailable,
                                  double simplificationFlexure,
                                  AutoCompleteStringCollection materials)
        {
            if (partdef == null)
            {
                throw new ArgumentNullException(nameof(partdef));
            }

            if (_linearMode && _enableAngleRotation)
            {
                throw new ArgumentException("Incompatible combination of parameters. LinearMode and RotationAngle.");
            }

            if (projectUnits == null)
            {
                throw new ArgumentNullException(nameof(projectUnits));
            }

            InitializeComponent();

            // Changing the file path requires a hatch reference to re-read, so the button is
            // enabled only when the part has one.
            btnChangeFilePath.Enabled = partdef.HasHatchRef();

            if (materials != null)
            {
                partMaterial.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                partMaterial.AutoCompleteSource = AutoCompleteSource.CustomSource;
                partMaterial.AutoCompleteCustomSource = materials;
            }

            // Raised before loadPartDefinition because assigning a NumericUpDown Value above its
            // Maximum throws; a count of 5 would fail against the designer's limit of 1.
            partCount.Maximum = int.MaxValue;
            partCountToStock.Maximum = int.MaxValue;

            // These flags must be stored before loadPartDefinition, which reads them to decide
            // what to enable, lock and load.
            _linearMode = inLinearMode;

            _enableAngleRotation = angleRotationAvailable;
            _rotationAvailable = rotationAvailable;
            _rotationOff = rotationOff;

            _countToStockEnabled = countToStockEnabled;
            _priorityRowVisible = priorityRowVisible;

            _simplificationAvailable = simplificationAvailable;
            _simplificationFlexure = simplificationFlexure;

            _overturnAvailable = overturnAvailable;

            _projectUnits = projectUnits;

            partPropertiesInfoToolTip.SetToolTip(partColor, ttsClickToShowColorDialog);

            // _currentPart is still null here, so checking a simplification radio during loading
            // does not run a simplification.
            loadPartDefinition(partdef);

            _currentPart = partdef.Clone();
            _multipleEdit = false;
        }

        /// <summary>
        /// Fills every control from partdef and enables or locks each one according to the stored
        /// flags; called by the constructor and again after a profile reload. A null part returns
        /// without changing anything.
        /// </summary>
        private void loadPartDefinition(PartDefinition partdef)
        {
            if (partdef == null) { return; }

            partName.Text = partdef.Name;
            partNotation.Text = partdef.Notation;
            partMaterial.Text = partdef.MaterialType;

            partCount.Value = Convert.ToDecimal(partdef.Count);
            // When count-to-stock is unsupported the box is forced to 0, and btnOK_Click still
            // writes that 0 into CountToStock.
            if (_countToStockEnabled)
            {
                partCountToStockLabel.Enabled = true;
                partCountToStock.Enabled = true;
                partCountToStock.Value = Convert.ToDecimal(partdef.CountToStock);
            }
            else
            {
                partCountToStockLabel.Enabled = false;
                partCountToStock.Enabled = false;
                partCountToStock.Value = 0M;
                partPropertiesInfoToolTip.SetToolTip(partCountToStock, ttsUnsupportedByFigure);
                partPropertiesInfoToolTip.SetToolTip(partCountToStockLabel, ttsUnsupportedByFigure);
            }

            // The row is hidden by collapsing its row style height to zero; the control stays in
            // the table.
            if (!_priorityRowVisible)
            {
                int row = partPropsTable.GetRow(partPriority);
                partPropsTable.RowStyles[row].Height = 0;
            }

            // OK writes the priority back, so it is loaded even while its row is hidden.
            partPriority.Value = partdef.Priority;

            // A linear part has a single length, taken from GetSize().Width and shown in the
            // height box; btnOK_Click reads it back from there into a linear profile.
            if (_linearMode)
            {
                partHeight.Text = formString.Invoke(partdef.GetSize().Width);
                partWidthLabel.Enabled = false;
                partWidth.Enabled = false;
                partWidth.Text = "";
            }
            else
            {
                partHeight.Text = formString.Invoke(partdef.GetSize().Height);
                partWidthLabel.Enabled = true;
                partWidth.Enabled = true;
                partWidth.Text = formString.Invoke(partdef.GetSize().Width);
                // Only rectangles can be resized here. Other shapes show their size read-only with
                // a tooltip, and btnOK_Click leaves their profile alone.
                if (partdef.IsRectangle())
                {
                    partHeight.ReadOnly = false;
                    partWidth.ReadOnly = false;
                }
                else
                {
                    partHeight.ReadOnly = true;
                    partWidth.ReadOnly = true;
                    partPropertiesInfoToolTip.SetToolTip(partHeight, ttsDimsEditDisabled);
                    partPropertiesInfoToolTip.SetToolTip(partWidth, ttsDimsEditDisabled);
                }
            }

            if (_rotationAvailable)
            {
                // Rotation switched off: turning is unchecked, the step angle is set to zero and
                // all rotation controls are locked with the disabled tooltip.
                if (_rotationOff)
                {
                    partStepAngleLabel.Enabled = false;
                    // new decimal(0, 0, 0, false, 1) is zero with one decimal place.
                    partStepAngle.Value = new decimal(0, 0, 0, false, 1);
                    partStepAngle.Enabled = false;
                    partAllowTurn.Checked = false;
                    partAllowTurn.Enabled = false;
                    partInheritAngle.Checked = false;
                    partInheritAngle.Enabled = false;

                    partPropertiesInfoToolTip.SetToolTip(partStepAngleLabel, ttsRotationDisabled);
                    partPropertiesInfoToolTip.SetToolTip(partStepAngle, ttsRotationDisabled);
                    partPropertiesInfoToolTip.SetToolTip(partAllowTurn, ttsRotationDisabled);
                    partPropertiesInfoToolTip.SetToolTip(partInheritAngle, ttsRotationDisabled);
                }
                else if (_enableAngleRotation)
                {
                    // Free-angle rotation: the controls reflect the part. Assigning Checked can
                    // fire the CheckedChanged handlers, but the Enabled assignments in this branch
                    // set the final state.
                    partInheritAngle.Enabled = true;
                    partInheritAngle.Checked = partdef.InheritAngle;
                    partAllowTurn.Enabled = true;
                    partAllowTurn.Checked = !partdef.DisableTurn;
                    partStepAngle.Enabled = true;
                    partStepAngle.Value = Convert.ToDecimal(partdef.AngleStep);
                    partStepAngleLabel.Enabled = true;
                }
                else
                {
                    // Turning without a free angle: the turn box follows the part and the angle
                    // controls are locked. These Enabled assignments come after the Checked
                    // assignment, so they override whatever partDisableTurn_CheckedChanged did if
                    // the value changed.
                    partAllowTurn.Checked = !partdef.DisableTurn;
                    partInheritAngle.Checked = false;
                    partInheritAngle.Enabled = false;
                    partStepAngle.Enabled = false;
                    partStepAngle.Value = new decimal(0, 0, 0, false, 1);
                    partStepAngleLabel.Enabled = false;

                    partPropertiesInfoToolTip.SetToolTip(partStepAngle, ttsRotationUnavailable);
                    partPropertiesInfoToolTip.SetToolTip(partStepAngleLabel, ttsRotationUnavailable);
                    partPropertiesInfoToolTip.SetToolTip(partInheritAngle, ttsRotationUnavailable);
                }
            }
            else
            {
                // No rotation: the controls are locked without being reset; btnOK_Click skips
                // disabled controls, so the part keeps its own rotation values.
                partStepAngle.Enabled = false;
                partAllowTurn.Enabled = false;
                partStepAngleLabel.Enabled = false;
                partInheritAngle.Enabled = false;

                partPropertiesInfoToolTip.SetToolTip(partStepAngle, ttsRotationUnavailable);
                partPropertiesInfoToolTip.SetToolTip(partStepAngleLabel, ttsRotationUnavailable);
                partPropertiesInfoToolTip.SetToolTip(partInheritAngle, ttsRotationUnavailable);
                partPropertiesInfoToolTip.SetToolTip(partAllowTurn, ttsRotationUnavailable);
            }

            // When overturn is unavailable the part's value is not loaded; btnOK_Click writes the
            // box back only when _overturnAvailable is true.
            if (_overturnAvailable)
            {
                partAllowOverturn.Enabled = true;
                partAllowOverturn.Checked = partdef.OverturnAllowed;
            }
            else
            {
                partAllowOverturn.Enabled = false;
            }

            partColor.BackColor = partdef.Color.GetSystemColor();
            partExclude.Checked = partdef.Exclude;

            // Hatch ID and path are shown only for updatable parts, the ID as eight hex digits;
            // for example, 255 shows as "0x000000FF".
            if (partdef.IsUpdatable())
            {
                txtPartHatchID.Text = string.Format(CultureInfo.CurrentCulture, "0x{0:X8}", partdef.HatchID);
                partFilePath.Text = partdef.FilePath;
            }
            else
            {
                txtPartHatchID.Text = "";
                partFilePath.Text = "";
            }

            // Element count of the calculation profile; the radio handlers refresh it after each
            // simplification.
            txtPartElementsCount.Text = partdef.GetCalculationProfile().GetElementsCount().ToString(CultureInfo.CurrentCulture);

            // The group is enabled only when simplification is allowed and the part is
            // simplifiable. The radio matching the part's current mode is checked; a mode outside
            // these four cases leaves the radios as they were.
            grpSimplification.Enabled = false;
            if (_simplificationAvailable && partdef.IsSimplifiable())
            {
                grpSimplification.Enabled = true;
                switch (partdef.GetSimplificationMode())
                {
                    case PartDefinition.Simplification.Arcs:
                        arcsRadio.Checked = true;
                        break;
                    case PartDefinition.Simplification.Segments:
                        segmentsRadio.Checked = true;
                        break;
                    case PartDefinition.Simplification.None:
                        notRadio.Checked = true;
                        break;
                    case PartDefinition.Simplification.Rect:
                        rectRadio.Checked = true;
                        break;
                }
            }

            btnUpdatePartProfile.Enabled = partdef.IsUpdatable();
        }

        /// <summary>
        /// Multi-part OK path for linear parts. Each field whose tracker reports ValueChanged() is
        /// copied into every clone, and untouched fields keep each part's own value. switchToLinear
        /// creates every tracker used here, so there are no null checks, and rotation and overturn
        /// are never synced.
        /// </summary>
        private void SyncLinearParts()
        {
            if (!_multipleEdit) { return; }

            if (_partCountState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Count = Convert.ToInt32(partCount.Value));
            }

            if (_partCountToStockState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.CountToStock = Convert.ToInt32(partCountToStock.Value));
            }

            if (_partNameState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Name = partName.Text);
            }

            if (_partNotationState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Notation = partNotation.Text);
            }

            if (_partMaterialState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.MaterialType = partMaterial.Text);
            }

            if (_partColorPickerState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Color = new PartColor(partColor.BackColor));
            }

            if (_partExcludeState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Exclude = partExclude.Checked);
            }

            if (_partHeightState.ValueChanged())
            {
                // Each part's new length is parsed from the height box, with that part's current
                // length passed as the second argument to ParseNumbers.GetDouble.
                _multipleResult.ForEach(x => x.SetProfile(Profile.CreateLinearProfile(ParseNumbers.GetDouble(partHeight.Text, x.GetSize().Width))));
            }

            if (_partPriorityState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Priority = (uint)partPriority.Value);
            }
        }

        /// <summary>
        /// Multi-part OK path for rectangles, following the same pattern. The count-to-stock
        /// tracker is null when isGuillotine was false; the step-angle and overturn trackers are
        /// null when it was true.
        /// </summary>
        private void SyncRectangles()
        {
            if (!_multipleEdit) { return; }

            if (_partNameState != null && _partNameState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Name = partName.Text);
            }

            if (_partNotationState != null && _partNotationState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Notation = partNotation.Text);
            }

            if (_partMaterialState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.MaterialType = partMaterial.Text);
            }

            if (_partCountState != null && _partCountState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Count = Convert.ToInt32(partCount.Value));
            }

            if (_partCountToStockState != null && _partCountToStockState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.CountToStock = Convert.ToInt32(partCountToStock.Value));
            }

            if (_partDisableTurnState != null && _partDisableTurnState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.DisableTurn = !partAllowTurn.Checked);
            }

            if (_partAllowOverturnState != null && _partAllowOverturnState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.OverturnAllowed = partAllowOverturn.Checked);
            }

            if (_partColorPickerState != null && _partColorPickerState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Color = new PartColor(partColor.BackColor));
            }

            if (_partExcludeState != null && _partExcludeState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Exclude = partExclude.Checked);
            }

            // Width and height are applied to each part one after the other, each step using the
            // size left by the previous one. A 100 x 50 part with width changed to 200 and height
            // to 80 becomes 200 x 50, then 200 x 80; an untouched side keeps that part's own
            // value.
            foreach (var result in _multipleResult)
            {
                if (_partWidthState != null && _partWidthState.ValueChanged())
                {
                    result.SetProfile(Profile.CreateRectProfile(ParseNumbers.GetDouble(partWidth.Text, result.GetSize().Width), result.GetSize().Height));
                }

                if (_partHeightState != null && _partHeightState.ValueChanged())
                {
                    result.SetProfile(Profile.CreateRectProfile(result.GetSize().Width, ParseNumbers.GetDouble(partHeight.Text, result.GetSize().Height)));
                }
            }

            if (_partRotationStepState != null && _partRotationStepState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.AngleStep = Convert.ToDouble(partStepAngle.Value));
            }

            if (_partPriorityState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Priority = (uint)partPriority.Value);
            }
        }

        /// <summary>
        /// Multi-part OK path for figures: the same as rectangles without any size or profile
        /// change, since switchToEditFigure creates no width or height tracker.
        /// </summary>
        private void SyncFigures()
        {
            if (!_multipleEdit) { return; }

            if (_partNameState != null && _partNameState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Name = partName.Text);
            }
            if (_partNotationState != null && _partNotationState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Notation = partNotation.Text);
            }

            if (_partMaterialState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.MaterialType = partMaterial.Text);
            }

            if (_partCountState != null && _partCountState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Count = Convert.ToInt32(partCount.Value));
            }

            if (_partCountToStockState != null && _partCountToStockState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.CountToStock = Convert.ToInt32(partCountToStock.Value));
            }

            if (_partDisableTurnState != null && _partDisableTurnState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.DisableTurn = !partAllowTurn.Checked);
            }

            if (_partAllowOverturnState != null && _partAllowOverturnState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.OverturnAllowed = partAllowOverturn.Checked);
            }

            if (_partColorPickerState != null && _partColorPickerState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Color = new PartColor(partColor.BackColor));
            }

            if (_partExcludeState != null && _partExcludeState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Exclude = partExclude.Checked);
            }

            if (_partRotationStepState != null && _partRotationStepState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.AngleStep = Convert.ToDouble(partStepAngle.Value));
            }

            if (_partPriorityState.ValueChanged())
            {
                _multipleResult.ForEach(x => x.Priority = (uint)partPriority.Value);
            }
        }

        /// <summary>
        /// The OK button carries DialogResult.OK, so the dialog closes after this runs. A
        /// multi-part edit only syncs the clones; a single-part edit writes the controls into
        /// _currentPart.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_multipleEdit)
            {
                switch (_formMode)
                {
                    case Mode.Linear:
                        SyncLinearParts();
                        break;
                    case Mode.EditRectangle:
                        SyncRectangles();
                        break;
                    case Mode.EditFigure:
                        SyncFigures();
                        break;
                }

                return;
            }

            _currentPart.Name = partName.Text;
            _currentPart.Notation = partNotation.Text;
            _currentPart.MaterialType = partMaterial.Text;
            _currentPart.Count = Convert.ToInt32(partCount.Value);
            _currentPart.CountToStock = Convert.ToInt32(partCountToStock.Value);

            // Linear parts get a new linear profile from the height box and rectangles a new rect
            // profile from both boxes. Other shapes keep their profile, including any
            // simplification the radios applied.
            if (_linearMode)
            {
                _currentPart.SetProfile(Profile.CreateLinearProfile(ParseNumbers.GetDouble(partHeight.Text, _currentPart.GetSize().Width)));
            }
            else if (_currentPart.IsRectangle())
            {
                _currentPart.SetProfile(Profile.CreateRectProfile(ParseNumbers.GetDouble(partWidth.Text, _currentPart.GetSize().Width), ParseNumbers.GetDouble(partHeight.Text, _currentPart.GetSize().Height)));
            }

            // Disabled rotation controls are skipped, so the part keeps the values it came with.
            if (partStepAngle.Enabled)
            {
                _currentPart.AngleStep = Convert.ToDouble(partStepAngle.Value);
            }

            if (partAllowTurn.Enabled)
            {
                _currentPart.DisableTurn = !partAllowTurn.Checked;
            }

            if (partInheritAngle.Enabled)
            {
                _currentPart.InheritAngle = partInheritAngle.Checked;
            }

            _currentPart.Color = new PartColor(partColor.BackColor);
            _currentPart.Exclude = partExclude.Checked;
            if (_overturnAvailable)
            {
                _currentPart.OverturnAllowed = partAllowOverturn.Checked;
            }

            // The cast to uint truncates the decimal value toward zero.
            _currentPart.Priority = (uint)partPriority.Value;
        }

        #region UI methods

        /// <summary>
        /// Opens a color dialog preset to the button's color. The choice is kept only as the
        /// button's BackColor, which btnOK_Click and the color tracker read; Cancel leaves the
        /// color unchanged.
        /// </summary>
        private void partColor_Click(object sender, EventArgs e)
        {
            var cd = new ColorDialog
            {
                AllowFullOpen = true,
                Color = partColor.BackColor
            };

            if (cd.ShowDialog() == DialogResult.OK)
            {
                partColor.BackColor = cd.Color;
            }
        }

        /// <summary>
        /// Unchecking allow-turn locks the step angle and inherit boxes. Checking it again unlocks
        /// them only when free-angle rotation was enabled, a flag the list constructor never sets.
        /// </summary>
        private void partDisableTurn_CheckedChanged(object sender, EventArgs e)
        {
            if (!partAllowTurn.Checked)
            {
                partStepAngle.Enabled = false;
                partStepAngleLabel.Enabled = false;
                partInheritAngle.Enabled = false;
            }
            else
            {
                if (_enableAngleRotation)
                {
                    partStepAngle.Enabled = true;
                    partStepAngleLabel.Enabled = true;
                    partInheritAngle.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Inheriting the angle locks the step angle box; unchecking it unlocks the box.
        /// </summary>
        private void partInheritAngle_CheckedChanged(object sender, EventArgs e)
        {
            if (partInheritAngle.Checked)
            {
                partStepAngle.Enabled = false;
                partStepAngleLabel.Enabled = false;
            }
            else
            {
                partStepAngle.Enabled = true;
                partStepAngleLabel.Enabled = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disabled controls receive no mouse events, so tooltips for them are driven from the
        /// tab's MouseMove. When the direct child of tabGeneral under the cursor is disabled and no
        /// tip is up, its tooltip text is shown at the cursor. Moving onto an empty spot of the tab
        /// hides the tip.
        /// </summary>
        private void tabGeneral_MouseMove(object sender, MouseEventArgs e)
        {
            var ctl = tabGeneral.GetChildAtPoint(e.Location);

            if (ctl != null)
            {
                if (!ctl.Enabled && _currentToolTipControl == null)
                {
                    System.Drawing.Point pt = ctl.PointToClient(Cursor.Position);
                    string tip = partPropertiesInfoToolTip.GetToolTip(ctl);
                    partPropertiesInfoToolTip.Show(tip,
                                                   ctl,
                                                   pt.X,
                                                   pt.Y);
                    _currentToolTipControl = ctl;
                }
            }
            else if (_currentToolTipControl != null)
            {
                partPropertiesInfoToolTip.Hide(_currentToolTipControl);
                _currentToolTipControl = null;
            }
        }

        /// <summary>
        /// Resets the simplification in place and refreshes the count. All four radio handlers
        /// ignore events while _currentPart is null, and act only for the radio becoming checked
        /// because the radio being unchecked fires too.
        /// </summary>
        private void notRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentPart == null)
            {
                return;
            }

            if (notRadio.Checked)
            {
                _currentPart.ResetSimplification();
                txtPartElementsCount.Text = _currentPart.GetCalculationProfile().GetElementsCount().ToString();
            }
        }

        /// <summary>
        /// Replaces _currentPart with a line-segment simplification using _simplificationFlexure;
        /// it is applied to whatever _currentPart holds at that moment.
        /// </summary>
        private void segmentsRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentPart == null)
            {
                return;
            }

            if (segmentsRadio.Checked)
            {
                _currentPart = ProfileSimplifier.Simplify(_currentPart, ProfileSimplifier.Method.ByLines, _simplificationFlexure);
                txtPartElementsCount.Text = _currentPart.GetCalculationProfile().GetElementsCount().ToString();
            }
        }

        private void arcsRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentPart == null)
            {
                return;
            }

            if (arcsRadio.Checked)
            {
                _currentPart = ProfileSimplifier.Simplify(_currentPart, ProfileSimplifier.Method.ByArcs, _simplificationFlexure);
                txtPartElementsCount.Text = _currentPart.GetCalculationProfile().GetElementsCount().ToString();
            }
        }

        private void rectRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentPart == null)
            {
                return;
            }

            // The rect option passes a tolerance of 0.0 instead of the flexure.
            if (rectRadio.Checked)
            {
                _currentPart = ProfileSimplifier.Simplify(_currentPart, ProfileSimplifier.Method.ByRect, 0.0);
                txtPartElementsCount.Text = _currentPart.GetCalculationProfile().GetElementsCount().ToString();
            }
        }

        /// <summary>
        /// Meant to be read after the dialog closes: a multi-part edit returns the internal list of
        /// clones itself, a single-part edit a one-element list holding the working clone.
        /// </summary>
        internal List<PartDefinition> GetResult()
        {
            if (_multipleEdit)
            {
                return _multipleResult;
            }

            return new List<PartDefinition> { _currentPart };
        }

        /// <summary>
        /// True only if the latest press of either profile button reloaded that ID successfully.
        /// </summary>
        internal bool IsPartProfileUpdated(int partID)
        {
            return _partIDsWithChangedProfiles.Contains(partID);
        }

        #endregion

        /// <summary>
        /// Re-reads profiles from their files. In a multi-part edit, parts that are not updatable
        /// or fail to update are skipped without a message; in a single-part edit, errors are shown
        /// and a success reloads the controls.
        /// </summary>
        private void UpdatePartProfile_Click(object sender, EventArgs e)
        {
            _partIDsWithChangedProfiles = new HashSet<int>();

            if (_multipleEdit)
            {
                // One ProfileUpdating serves the whole batch and is disposed afterwards.
                using (var pu = new ProfileUpdating(_projectUnits))
                {
                    foreach (var part in _multipleResult)
                    {
                        if (part.IsUpdatable())
                        {
                            if (pu.UpdatePart(part))
                            {
                                _partIDsWithChangedProfiles.Add(part.ID);
                            }
                        }
                    }
                }
                return;
            }

            if (_currentPart == null) { return; }

            if (!_currentPart.IsUpdatable())
            {
                MessageBox.Show(Properties.Resources.Str_PartProfileNotFoundMsg, Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (var pu = new ProfileUpdating(_projectUnits))
            {
                if (pu.UpdatePart(_currentPart))
                {
                    // Reloading refreshes the sizes, hatch info, element count and simplification
                    // radios from the new profile.
                    loadPartDefinition(_currentPart);
                    _partIDsWithChangedProfiles.Add(_currentPart.ID);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.Str_ProfileUpdatingErrorMsg, Properties.Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Linear multi-part setup: only the length, in the height box, and the shared fields are
        /// editable; no rotation, overturn or width trackers are created.
        /// </summary>
        private void switchToLinear()
        {
            partCountToStock.Enabled = true;
            partWidth.Enabled = false;
            partHeight.Enabled = true;
            partStepAngle.Enabled = false;
            partAllowTurn.Enabled = false;
            partAllowOverturn.Enabled = false;
            partInheritAngle.Enabled = false;
            partColor.Enabled = true;
            partExclude.Enabled = true;

            _partNameState = new TextboxMultipleEditState(partName);
            _partNotationState = new TextboxMultipleEditState(partNotation);
            _partMaterialState = new TextboxMultipleEditState(partMaterial);
            _partHeightState = new TextboxMultipleEditState(partHeight);
            _partCountState = new UpdownMultipleEditState(partCount);
            _partCountToStockState = new UpdownMultipleEditState(partCountToStock);
            _partPriorityState = new UpdownMultipleEditState(partPriority);
            _partExcludeState = new CheckboxMultipleEditState(partExclude);
            _partColorPickerState = new ColorPickMultipleEditState(partColor);
        }

        /// <summary>
        /// Rectangle multi-part setup. Guillotine enables count-to-stock but locks the step angle
        /// and overturn, and the non-guillotine case is the reverse. Trackers are made only for the
        /// enabled controls, plus turn, exclude, color and priority, which are always tracked.
        /// </summary>
        private void switchToEditRectangle(bool isGuillotine)
        {
            partCountToStock.Enabled = isGuillotine;
            partWidth.Enabled = true;
            partHeight.Enabled = true;
            partStepAngle.Enabled = !isGuillotine;
            partAllowTurn.Enabled = true;
            partAllowOverturn.Enabled = !isGuillotine;
            partInheritAngle.Enabled = false;
            partColor.Enabled = true;
            partExclude.Enabled = true;

            _partNameState = new TextboxMultipleEditState(partName);
            _partNotationState = new TextboxMultipleEditState(partNotation);
            _partMaterialState = new TextboxMultipleEditState(partMaterial);
            _partHeightState = new TextboxMultipleEditState(partHeight);
            _partWidthState = new TextboxMultipleEditState(partWidth);
            _partCountState = new UpdownMultipleEditState(partCount);

            if (partCountToStock.Enabled)
            {
                _partCountToStockState = new UpdownMultipleEditState(partCountToStock);
            }

            if (partStepAngle.Enabled)
            {
                _partRotationStepState = new UpdownMultipleEditState(partStepAngle);
            }

            _partPriorityState = new UpdownMultipleEditState(partPriority);

            if (partAllowOverturn.Enabled)
            {
                _partAllowOverturnState = new CheckboxMultipleEditState(partAllowOverturn);
            }

            _partDisableTurnState = new CheckboxMultipleEditState(partAllowTurn);
            _partExcludeState = new CheckboxMultipleEditState(partExclude);
            _partColorPickerState = new ColorPickMultipleEditState(partColor);
        }

        /// <summary>
        /// Figure multi-part setup: the same as rectangles, but width and height are locked and get
        /// no trackers.
        /// </summary>
        private void switchToEditFigure(bool isGuillotine)
        {
            partCountToStock.Enabled = isGuillotine;
            partWidth.Enabled = false;
            partHeight.Enabled = false;
            partStepAngle.Enabled = !isGuillotine;
            partAllowTurn.Enabled = true;
            partAllowOverturn.Enabled = !isGuillotine;
            partInheritAngle.Enabled = false;
            partColor.Enabled = true;
            partExclude.Enabled = true;

            _partNameState = new TextboxMultipleEditState(partName);
            _partNotationState = new TextboxMultipleEditState(partNotation);
            _partMaterialState = new TextboxMultipleEditState(partMaterial);
            _partCountState = new UpdownMultipleEditState(partCount);

            if (partCountToStock.Enabled)
            {
                _partCountToStockState = new UpdownMultipleEditState(partCountToStock);
            }

            if (partStepAngle.Enabled)
            {
                _partRotationStepState = new UpdownMultipleEditState(partStepAngle);
            }

            _partPriorityState = new UpdownMultipleEditState(partPriority);

            if (partAllowOverturn.Enabled)
            {
                _partAllowOverturnState = new CheckboxMultipleEditState(partAllowOverturn);
            }

            _partDisableTurnState = new CheckboxMultipleEditState(partAllowTurn);
            _partExcludeState = new CheckboxMultipleEditState(partExclude);
            _partColorPickerState = new ColorPickMultipleEditState(partColor);
        }

        /// <summary>
        /// Points parts at another CAD file and reloads their profiles, starting a new set of
        /// changed IDs.
        /// </summary>
        private void btnChangeFilePath_Click(object sender, EventArgs e)
        {
            _partIDsWithChangedProfiles = new HashSet<int>();

            if (_multipleEdit)
            {
                // Nothing to do when no part refers to a hatch.
                if (_multipleResult.TrueForAll(x => !x.HasHatchRef()))
                {
                    return;
                }

                // The dialog opens in the folder of the first part with a hatch reference; the
                // filter joins the resource description and the *.grb pattern.
                var ofd = new OpenFileDialog
                {
                    InitialDirectory = Path.GetDirectoryName(_multipleResult.First(x => x.HasHatchRef()).FilePath),
                    Filter = Properties.Resources.Str_CADDocumentFilter + "|*.grb",
                    RestoreDirectory = true
                };

                using (var ofdesc = ofd)
                {
                    if (ofdesc.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    using (var pu = new ProfileUpdating(_projectUnits))
                    {
                        // The one chosen file is applied to every part with a hatch reference. A
                        // part whose reload fails gets its old path back, with no message in this
                        // mode.
                        foreach (var part in _multipleResult)
                        {
                            if (part.HasHatchRef())
                            {
                                var origFilePath = part.FilePath;
                                part.FilePath = ofdesc.FileName;
                                if (pu.UpdatePart(part))
                                {
                                    _partIDsWithChangedProfiles.Add(part.ID);
                                }
                                else
                                {
                                    part.FilePath = origFilePath;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (!_currentPart.HasHatchRef())
                {
                    return;
                }

                var ofd = new OpenFileDialog
                {
                    InitialDirectory = Path.GetDirectoryName(_currentPart.FilePath),
                    Filter = Properties.Resources.Str_CADDocumentFilter + "|*.grb",
                    RestoreDirectory = true
                };

                using (var ofdesc = ofd)
                {
                    if (ofdesc.ShowDialog() == DialogResult.OK)
                    {
                        // The new path is assigned before UpdatePart is called. On failure the
                        // message is built first, so it names the hatch ID and the rejected path,
                        // and then the original path is restored.
                        var origFilePath = _currentPart.FilePath;
                        _currentPart.FilePath = ofdesc.FileName;
                        using (var pu = new ProfileUpdating(_projectUnits))
                        {
                            if (pu.UpdatePart(_currentPart))
                            {
                                loadPartDefinition(_currentPart);
                                _partIDsWithChangedProfiles.Add(_currentPart.ID);
                            }
                            else
                            {
                                MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.Str_FailToReadHatchFromFile,
                                                              _currentPart.HatchID,
                                                              _currentPart.FilePath),
                                                              Properties.Resources.Str_SelroLiaNesting,
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Error);
                                _currentPart.FilePath = origFilePath;
                            }
                        }
                    }
                }
            }
        }
    }
}
