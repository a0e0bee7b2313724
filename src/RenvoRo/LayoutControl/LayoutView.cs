/*
 * Shows nesting sheet layouts through a ModelView and passes mouse, wheel and key input to a set
 * of interaction tools: zoom, guillotine part moving, figure part moving, hover info, rest
 * selection and rest cutting. SetSheetLayouts supplies the project, and OnPaint and most input
 * handlers do nothing until a project is set. When a tool finishes, its event handler edits the
 * project's first result, notifies subscribers or raises OnPartMovedEvent, and asks the model view
 * to rebuild its visible objects. Toolbar check boxes create and drop the rest selector and rest
 * cutter tools, and the project type decides which tools get input and are drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;

namespace RenvoRo.LayoutControl
{
    public class LayoutView : UserControl
    {
        public delegate void OnGuillotinePartMoved(object sender, EventArgs e);

        public event OnGuillotinePartMoved OnPartMovedEvent;

        private static Color _defectsColor = Color.Gray;
        private static Color _sheetBorderColour = Color.Blue;
        private static Color _sheetFillColour = Color.MintCream;
        private static Color _businessRestColour = Color.Green;
        private static Color _nonBusinessRestColour = Color.Red;
        /// <summary>
        /// These brushes are static, so every LayoutView instance shares them; the constructor
        /// hands them to the model view.
        /// </summary>
        private static SolidBrush _sheetBrush = new SolidBrush(_sheetFillColour);
        private static HatchBrush _defectsBrush = new HatchBrush(HatchStyle.DiagonalCross, Color.DarkGray, Color.Transparent);
        private static HatchBrush _businessRestsBrush = new HatchBrush(HatchStyle.DottedDiamond, _businessRestColour, Color.Transparent);
        private static HatchBrush _nonBusinessRestsBrush = new HatchBrush(HatchStyle.DottedDiamond, _nonBusinessRestColour, Color.Transparent);
        /// <summary>
        /// Alpha 200 of 255 keeps the selection fill partly see-through, so the parts under it stay
        /// visible.
        /// </summary>
        private static Brush _guilMoveToolSelectionBrush = new SolidBrush(Color.FromArgb(200, Color.LightBlue));

        /// <summary>
        /// Subscribers are notified only after a figure part move is applied.
        /// </summary>
        private List<INotifiable> _subscribers = new List<INotifiable>();

        private Project _currentProject;
        private LayoutToolStrip _myStrip;
        private ModelView _modelView;
        /// <summary>
        /// Passed to the ModelView constructor and not used anywhere else in this class.
        /// </summary>
        private readonly double _relativeMargin = 0.09;
        /// <summary>
        /// The rest cutter and rest selector stay null until their toolbar toggles are checked. The
        /// zoom, move and hover tools are built once in the constructor and kept for the life of
        /// the control.
        /// </summary>
        private RestCutterTool _restCutterTool;
        private ZoomTool _zoomTool;
        private GuillotinePartsMoveTool _guillotinePartMoveTool;
        private FigurePartsMoveTool _figurePartMoveTool;
        private WhatIsItTool _whatIsItTool;
        private SheetFigureRestSelectorTool _sheetFigureRestSelectorTool;
        /// <summary>
        /// Its text is replaced with the info that WhatIsItTool reports.
        /// </summary>
        private ToolTip _toolTip = new ToolTip();
        private IContainer components;

        public LayoutView()
        {
            InitializeComponent();
            ContextMenuStrip = new PartPositionContextMenuStrip(this);

            _toolTip.SetToolTip(this, "");
            // The delay is in milliseconds, so hover info shows up after a tenth of a second.
            _toolTip.InitialDelay = 100;

            // The toolbar is built before the model view because DrawCuts and DrawRests take the
            // toolbar's initial check states.
            _myStrip = new LayoutToolStrip(this);
            _myStrip.OnCutRestsCheckedEvent += OnCutRestsCheckedChanged;
            _myStrip.OnShowCutsCheckedEvent += OnShowCutsCheckedChanged;
            _myStrip.OnShowRestsCheckedEvent += OnShowRestsCheckedChanged;

            _modelView = new ModelView(_relativeMargin)
            {
                SheetFillColor = _sheetFillColour,
                SheetBorderColor = _sheetBorderColour,
                SheetBrush = _sheetBrush,
                DrawCuts = _myStrip.IsShowCutsChecked(),
                DrawRests = _myStrip.IsShowRestsChecked(),
                HighlightedColor = Color.Blue,
                HighlightedBorderWidth = 2.5f,
                CutColor = Color.LightBlue,
                DefectsBrush = _defectsBrush,
                DefectsBorderColor = _defectsColor,
                BusinessRestsBrush = _businessRestsBrush,
                NonBusinessRestsBrush = _nonBusinessRestsBrush,
                BusinessRestsColor = _businessRestColour,
                NonBusinessRestsColor = _nonBusinessRestColour,
                PartsSelectionBrush = _guilMoveToolSelectionBrush
            };

            _zoomTool = new ZoomTool(_modelView, 0.999);

            _guillotinePartMoveTool = new GuillotinePartsMoveTool(_modelView);
            // A finished guillotine move is re-packed by RectPacker. A finished figure move
            // replaces the part position directly.
            _guillotinePartMoveTool.OnFinishedEvent += OnGuillotinePartsMoveToolFinishedEvent;

            _figurePartMoveTool = new FigurePartsMoveTool(_modelView);
            _figurePartMoveTool.OnStartedEvent += OnFigurePartsMoveToolStartedEvent;
            _figurePartMoveTool.OnFinishedEvent += OnFigurePartsMoveToolFinishedEvent;

            _whatIsItTool = new WhatIsItTool(_modelView);
            _whatIsItTool.OnFinishedEvent += OnWhatIsItToolFinishedFinishedEvent;
        }

        /// <summary>
        /// Duplicates are not checked, so a subscriber added twice is notified twice.
        /// </summary>
        public void AddSubscriber(INotifiable subscriber)
        {
            _subscribers.Add(subscriber);
        }

        private void OnFigurePartsMoveToolStartedEvent(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void OnFigurePartsMoveToolFinishedEvent(object sender, FigurePartsMoveTool.MoveToolFinishedEventArgs e)
        {
            // The arrow cursor is restored before the null check, so an aborted move also ends the
            // hand cursor.
            Cursor = Cursors.Arrow;
            // A missing old or new position means no placement happened, and the layout is left
            // unchanged.
            if (e.Old == null || e.New == null)
            {
                return;
            }

            // The sheet is looked up from the new position's sheet ID and index, and only in the
            // project's first result.
            SheetLayout sheetLayout = _currentProject.Results[0].GetSheetLayout(e.New.SheetID, e.New.SheetIndex);
            sheetLayout.ReplacePartPosition(e.Old, e.New);
            // Every intersection that involves the moved part, on either side and matched by part
            // ID and index, is dropped. CheckForWarnings then runs on the updated layout.
            sheetLayout.Intersections.RemoveAll
                (intersection => (intersection.FirstPart.PartID == e.New.PartID && intersection.FirstPart.PartIndex == e.New.PartIndex)
                                 || (intersection.SecondPart.PartID == e.New.PartID && intersection.SecondPart.PartIndex == e.New.PartIndex));
            _currentProject.CheckForWarnings();
            _subscribers.ForEach(sub => sub.NotifyLayoutChanged(this, new LayoutChangedEventArg(new[] { LayoutChangedEventArg.ChangeType.Parts })));
            
            // Figure rests for the changed sheet are recalculated before the view rebuilds, so the
            // rebuilt objects include the new rests.
            CalculateFigureRest.Calc(_currentProject, sheetLayout);
            _modelView.UpdateVisibleObjects();
        }


        public void SetSheetLayouts(Project project, List<SheetLayout> sheetLayouts)
        {
            // The project is stored even when it is null, and a null project turns off painting
            // and most input handling.
            _currentProject = project;
            if (project == null || sheetLayouts == null || sheetLayouts.Count == 0)
            {
                _modelView.ResetModel();
                DestroyRestCutterTool();
            }
            else
            {
                _myStrip.UpdateButtonsStatus(project);
                // The model gets the control's current size, and later size changes go through
                // OnResize.
                _modelView.SetModel(sheetLayouts, Size, project.ProjectType);
            }

            Invalidate();
        }

        /// <summary>
        /// ResetHighlightedPart passes -1 to clear the highlight.
        /// </summary>
        public void SetHighlightedPartById(int partID)
        {
            if (_modelView != null)
            {
                _modelView.HighlightedPartID = partID;
                Invalidate();
            }
        }

        public void ResetHighlightedPart()
        {
            SetHighlightedPartById(-1);
        }

        internal void UpdatePartColor(PartDefinition part, Color color)
        {
            if (part == null)
            {
                return;
            }

            // There is no guard on the project here, so a project must already be set.
            _currentProject.UpdatePartColor(this, part.ID, color);
            Invalidate();
        }

        internal PartPosition GetPartPositionUnderCursor(System.Drawing.Point cursor)
        {
            // The cursor arrives in screen coordinates and is converted to client coordinates
            // before the hit test.
            return _modelView.FindNestedPart(PointToClient(cursor));
        }

        private void OnSheetFigureRestSelectorToolFinished(object sender, SheetFigureRestSelectorTool.FinishedEventArgs e)
        {
            _modelView.SelectedSheetFigureRest = e.SelectedRest;
        }

        private void OnWhatIsItToolFinishedFinishedEvent(object sender, WhatIsItTool.WhatIsItToolFinishedArgs e)
        {
            _toolTip.SetToolTip(this, e.Info);
        }

        private void OnGuillotinePartsMoveToolFinishedEvent(object sender, GuillotinePartsMoveTool.MoveToolFinishedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            List<PartItem> partItemList = new List<PartItem>();
            foreach (PartPosition partPos in e.PartsToMove)
            {
                // Each moved part becomes a PartItem that records its source layout, taken from
                // the first result by sheet ID and index.
                PartItem partItem = new PartItem(partPos.Part, partPos.PartIndex, partPos.PlacedInStock) {SourceLayout = _currentProject.Results[0].GetSheetLayout(partPos.SheetID, partPos.SheetIndex)};
                partItemList.Add(partItem);
            }

            // A fresh packer is built from the project's active parts, sheets, defects and
            // guillotine settings for each move.
            RectPacker packer = new RectPacker(_currentProject.ActiveParts, _currentProject.ActiveSheets, _currentProject.Defects, _currentProject.GuillotineParams, _currentProject.IsLinearType());
            // The view is refreshed only when the packer reports a successful move and a handler
            // is attached to OnPartMovedEvent.
            if (packer.MovePartItems(partItemList, e.DestinationRest, _currentProject.Results[0].Layouts) && OnPartMovedEvent != null)
            {
                OnPartMovedEvent?.Invoke(this, new EventArgs());
                _modelView.UpdateVisibleObjects();
            }
        }

        private void OnRestCutterToolFinished(object sender, RestCutterTool.FinishedEventArgs e)
        {
            // An empty point selection ends cutting: the tool is dropped, the toolbar toggle is
            // unchecked and the view repaints.
            if (e.SelectedPoints.Count() == 0)
            {
                DestroyRestCutterTool();
                _myStrip.UncheckCutRests();
                Invalidate();
                return;
            }

            // Each visible profile touched by the cut is replaced separately in the project's
            // first result.
            foreach (Profile visibleProfile in e.AffectedVisibleProfiles)
            {
                // Item1 is the rest as stored in the project, and Item2 is the transformation used
                // to show it. The inverse of Item2 maps the cut pieces back to stored coordinates.
                Tuple<SheetFigureRest, Transformation> selectedFigureRest = _modelView.GetOriginalVisibleFigureRests(visibleProfile);
                // The selection is cleared when the rest being replaced is the selected one,
                // because that rest leaves the result.
                if (selectedFigureRest.Item1 == _modelView.SelectedSheetFigureRest)
                {
                    _modelView.SelectedSheetFigureRest = null;
                }
                // Subtracting the tool profile can leave several pieces. For example, a cut
                // straight across one rest gives two profiles, and so two new rests replace the
                // one. Each new rest keeps the old material type and gets its own area and the
                // project's minimum rest area.
                IEnumerable<SheetFigureRest> newSheetFigureRests 
                    = BooleanOperation.Difference(visibleProfile, e.ToolProfile)
                        .Select(x => x.CopyAt(Transformation.Inverse(selectedFigureRest.Item2), false))
                        .Select(p => new SheetFigureRest(p, Area.Calculate(p), selectedFigureRest.Item1.MaterialType, _currentProject.FigureParams.RestMinimalArea));
                _currentProject.Results[0].ReplaceFigureRest(selectedFigureRest.Item1, newSheetFigureRests);
            }
            _modelView.UpdateVisibleObjects();
        }

        private SheetFigureRestSelectorTool MakeSheetFigureRestSelectorTool()
        {
            SheetFigureRestSelectorTool restSelector = new SheetFigureRestSelectorTool(_modelView);
            restSelector.OnFinishedEvent += OnSheetFigureRestSelectorToolFinished;
            return restSelector;
        }

        private RestCutterTool MakeRestCutterTool()
        {
            // Without a project no cutter is made, so checking Cut Rests leaves _restCutterTool
            // null.
            if (_currentProject == null)
            {
                return null;
            }

            RestCutterTool restCutter = new RestCutterTool(_modelView, _currentProject.FigureParams.GetCutterDiameter())
            {
                AttachmentTolerance = 10
            };
            // The eight directions are 45 degrees apart and cover the full circle.
            restCutter.AttachmentDirectionsDeg = new List<int> {0, 45, 90, 135, 180, 225, 270, 315};
            restCutter.OnFinishedEvent += OnRestCutterToolFinished;

            return restCutter;
        }

        private void DestroyRestCutterTool()
        {
            if (_restCutterTool != null)
            {
                // Unhooking the handler before dropping the reference stops that tool's finish
                // event from reaching this view.
                _restCutterTool.OnFinishedEvent -= OnRestCutterToolFinished;
                _restCutterTool = null;
            }
        }

        private void OnShowCutsCheckedChanged(object sender, EventArgs e)
        {
            if (_modelView != null)
            {
                _modelView.DrawCuts = _myStrip.IsShowCutsChecked();
            }

            Invalidate();
        }

        private void OnShowRestsCheckedChanged(object sender, EventArgs e)
        {
            if (_modelView != null)
            {
                _modelView.DrawRests = _myStrip.IsShowRestsChecked();
            }

            // The selector exists only while rests are shown, and hiding rests unhooks it and
            // drops it.
            if (_myStrip.IsShowRestsChecked())
            {
                _sheetFigureRestSelectorTool = MakeSheetFigureRestSelectorTool();
            }
            else if (_sheetFigureRestSelectorTool != null)
            {
                _sheetFigureRestSelectorTool.OnFinishedEvent -= OnSheetFigureRestSelectorToolFinished;
                _sheetFigureRestSelectorTool = null;
            }

            Invalidate();
        }

        private void OnCutRestsCheckedChanged(object sender, EventArgs e)
        {
            if (_myStrip.IsCutRestsChecked())
            {
                // Cutting also checks Show Rests, so rests are visible while they are being cut.
                _restCutterTool = MakeRestCutterTool();
                _myStrip.ShowRestsCheck();
            }
            else
            {
                DestroyRestCutterTool();
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_modelView == null || _currentProject == null)
            {
                return;
            }

            // The model is drawn first and the tool overlays go on top of it. Guillotine projects
            // draw only the guillotine move tool, and figure projects draw the figure move tool
            // and the rest cutter.
            _modelView.Draw(e.Graphics);
            if (_currentProject.IsGuillotineType())
            {
                _guillotinePartMoveTool?.Draw(e.Graphics);
            }
            else if (_currentProject.IsFigureType())
            {
                _figurePartMoveTool?.Draw(e.Graphics);
                _restCutterTool?.Draw(e.Graphics);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (_modelView != null)
            {
                // Passes the new size to the model view, which received the initial size in
                // SetSheetLayouts.
                _modelView.OnResize(Size);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (_currentProject == null)
            {
                return;
            }

            if (_zoomTool.OnMouseWheel(e))
            {
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            if (_currentProject == null)
            {
                return;
            }

            // Order sets priority: zoom comes first, then the figure move tool, the rest cutter
            // and the guillotine move tool. The first tool that reports the move as handled stops
            // the chain. Hover info is updated only when no tool used the move.
            if (_zoomTool.HandleMouseMove(e))
            {
                Invalidate();
            }
            else if (_currentProject.IsFigureType() && _figurePartMoveTool != null && _figurePartMoveTool.HandleMouseMove(e))
            {
                Invalidate();
            }
            else if (_currentProject.IsFigureType() && _restCutterTool != null && _restCutterTool.HandleMouseMove(e))
            {
                Invalidate();
            }
            else if (_currentProject.IsGuillotineType() && _guillotinePartMoveTool != null && _guillotinePartMoveTool.HandleMouseMove(e))
            {
                Invalidate();
            }
            else
            {
                _whatIsItTool?.HandleMouseMove(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (_currentProject == null)
            {
                return;
            }

            // A press used by the zoom tool never reaches the move tools.
            if (_zoomTool.HandleMouseDown(e))
            {
                return;
            }
            if (_currentProject.IsGuillotineType() && _guillotinePartMoveTool != null && _guillotinePartMoveTool.HandleMouseDown(e))
            {
                Invalidate();
            }

            // The figure move tool gets no presses while a rest cutter exists, so presses during
            // cutting only go to the cutter's click and double-click handling.
            if (_currentProject.IsFigureType() && _restCutterTool == null)
            {
                if (_figurePartMoveTool != null && _figurePartMoveTool.HandleMouseDown(e))
                {
                    Invalidate();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // The zoom tool sees the release before the project check, so it gets the release even
            // when no project is set.
            if (_zoomTool.HandleMouseUp(e))
            {
                return;
            }
            if (_currentProject != null && _currentProject.IsGuillotineType() && _guillotinePartMoveTool != null && _guillotinePartMoveTool.HandleMouseUp(e))
            {
                Invalidate();
            }
            if (_currentProject != null && _currentProject.IsFigureType() && _figurePartMoveTool != null && _figurePartMoveTool.HandleMouseUp(e))
            {
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (_currentProject == null)
            {
                return;
            }

            if (_currentProject.IsFigureType())
            {
                // The rest cutter takes clicks first. The rest selector gets a click only when no
                // cutter exists and no figure move is in progress.
                if (_restCutterTool != null)
                {
                    if( _restCutterTool.HandleMouseClick(e))
                    {
                        Invalidate();
                    }
                }
                else if (_sheetFigureRestSelectorTool != null && !_figurePartMoveTool.IsActive() && _sheetFigureRestSelectorTool.HandleMouseClick(e))
                {
                    Invalidate();
                }
            }

            if (_currentProject.IsGuillotineType() && _guillotinePartMoveTool != null && _guillotinePartMoveTool.HandleMouseClick(e))
            {
                Invalidate();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (_currentProject == null)
            {
                return;
            }

            if (_currentProject.IsFigureType() && _restCutterTool != null && _restCutterTool.HandleMouseDoubleClick(e))
            {
                Invalidate();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Delete removes the selected figure rest from the project, clears the selection and
            // rebuilds the view. It does nothing unless the rest selector has set a selection.
            if (e.KeyCode == Keys.Delete && _modelView.SelectedSheetFigureRest != null)
            {
                _currentProject.RemoveSheetFigureRest(_modelView.SelectedSheetFigureRest);
                _modelView.SelectedSheetFigureRest = null;
                _modelView.UpdateVisibleObjects();
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is null unless InitializeComponent creates one, and this
            // InitializeComponent does not.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(255, 224, 192);
            Cursor = Cursors.Arrow;
            DoubleBuffered = true;
            Margin = new Padding(32, 15, 32, 15);
            Name = "LayoutView";
            Size = new System.Drawing.Size(1792, 901);
            ResumeLayout(false);
        }
    }
}
