/*
 * Runs figure nesting for a project on a BackgroundWorker and then turns the raw layouts into a
 * stored NestingResult. Run picks one of two library adapters from the project's calculation
 * library, keeps the project, wires the worker events and starts the worker. DoWork runs the
 * adapter once per material subgroup and collects every returned layout in _lastResult. The
 * adapter calls OnProgress back while it works; that callback reports a cycling progress value
 * and, once Stop has asked for cancellation, stops the adapter and marks the DoWork arguments
 * cancelled. RunWorkerCompleted then links layouts to project sheets and parts, moves positions to
 * sheet-relative coordinates, finds overlaps, computes utilization and rests, and notifies the
 * INotifiable.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using System.Runtime.InteropServices.ComTypes;
using SelroLia.Nesting.Core.Properties;
using System.Xml.Linq;

namespace SelroLia.Nesting.Core
{
    public class AnyShapeWorker
    {
        /// <summary>
        /// Optional listener; every notification below checks it for null first.
        /// </summary>
        private INotifiable _notifyme;

        private INestingLibAdapter _nestingLibAdapter;
        private BackgroundWorker _bgWorker;
        /// <summary>
        /// The arguments of the running DoWork call, kept so OnProgress can set Cancel from inside
        /// the adapter callback.
        /// </summary>
        private DoWorkEventArgs _eventArgs;
        /// <summary>
        /// Cycling counter behind the reported progress values; Run resets it to 0.
        /// </summary>
        int _workerProgress;

        private IEnumerable<PartDefinition> _parts;
        private IEnumerable<SheetDefinition> _sheets;
        private FigureNestingParameters _params;
        private Project _project;

        /// <summary>
        /// Layouts from all material subgroups in subgroup order, recreated empty at the start of
        /// each DoWork.
        /// </summary>
        private List<SheetLayout> _lastResult;

        /// <summary>
        /// Set just before the worker starts, so the elapsed ticks stored in the result cover the
        /// nesting and end when RunWorkerCompleted starts.
        /// </summary>
        private DateTime _beginning;

        public AnyShapeWorker(INotifiable notifyme)
        {
            _notifyme = notifyme;
        }

        public void Run(Project project)
        {
            if (project == null || !project.IsFigureType())
            {
                throw new ArgumentException("Invalid or null project.");
            }

            // A calculation library other than these two makes Run return without starting a
            // worker or notifying anyone.
            if (project.FigureParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.NestLib)
            {
                _nestingLibAdapter = new NestLib.NestLibAdapter(OnProgress, OnFinish);
            }
            else if (project.FigureParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.AnyShape)
            {

                _nestingLibAdapter = new SelroLia.Nesting.AnyShape.AnyShapeExchange(OnProgress, OnFinish);
            } else
            {
                return;
            }

            _parts = project.ActiveParts;
            _sheets = project.ActiveSheets;

            _params = project.FigureParams;
            _project = project;

            // A new worker is built on each Run, so event handlers are attached to this instance
            // only.
            _bgWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _bgWorker.DoWork += DoWork;
            _bgWorker.ProgressChanged += ProgressChanged;
            _bgWorker.RunWorkerCompleted += RunWorkerCompleted;
            _workerProgress = 0;

            if (!_bgWorker.IsBusy)
            {
                _beginning = DateTime.Now;
                _bgWorker.RunWorkerAsync();
            }
        }

        public void Stop()
        {
            // Only requests cancellation; the adapter is actually stopped at its next OnProgress
            // callback.
            if (_bgWorker.IsBusy)
            {
                _bgWorker.CancelAsync();
            }
        }



        /// <summary>
        /// Runs on a worker thread; an exception thrown by an adapter ends the work and arrives as
        /// e.Error in RunWorkerCompleted.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            _eventArgs = e;

            _lastResult = new List<SheetLayout>();

                // Nesting runs per material subgroup on that subgroup's active parts and sheets,
                // so each adapter call sees only one subgroup.
                foreach (MaterialSubgroup subgroup in _project.MaterialSubgroups)
            {
                List<SheetLayout> p_s = _nestingLibAdapter.Run(subgroup.ActiveParts, subgroup.ActiveSheets, _params);
                // A null result from the adapter adds no layouts to the total.
                if (p_s != null)
                    _lastResult.AddRange(p_s);
            }
        }

        private static readonly object _logLocker = new object();

        /// <summary>
        /// Appends the time and the full exception text to a per-day file in the temp folder whose
        /// name contains the date as MM-dd-yyyy. Any failure while logging is swallowed, so the
        /// error message and the Error notification still follow.
        /// </summary>
        private static void LogNestingException(Exception e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(DateTime.Now.ToString()).Append(": ");
                sb.AppendLine(e.ToString());

                var fileName = "selrolia_nesting_log." + DateTime.Today.ToString("MM-dd-yyyy") + ".log";
                var logFilePath = Path.Combine(Path.GetTempPath(), fileName);

                // The lock is static, so writes from all worker instances in the process go to the
                // file one at a time.
                lock (_logLocker)
                {
                    File.AppendAllText(logFilePath, sb.ToString());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On error it logs, shows a message box, notifies Error and stores no result; on
        /// cancellation it only notifies Cancelled. Only the success path clears _project and
        /// disposes the worker.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                LogNestingException(e.Error);

                MessageBox.Show(Resources.Str_WorkerErrMsg + e.Error.Message, Resources.Str_NestingTitle);
                if (_notifyme != null)
                {
                    _notifyme.NotifyCompleted(this, new WorkerStoppedEventArg(WorkerStoppedEventArg.ResultType.Error));
                }

                return;
            }

            if (e.Cancelled)
            {
                if (_notifyme != null)
                {
                    _notifyme.NotifyCompleted(this, new WorkerStoppedEventArg(WorkerStoppedEventArg.ResultType.Cancelled));
                }
                return;
            }

            long elapsedTicks = (DateTime.Now - _beginning).Ticks;
            double used = 0.0;
            double allSheetsArea = 0.0;

            foreach (SheetLayout layout in _lastResult)
            {
                // Layouts from the adapter carry only IDs, so the sheet and part objects are
                // looked up here and attached.
                SheetDefinition sheet = _project.GetSheetByID(layout.SheetID);
                layout.Sheet = sheet;

                // Positions become relative to the sheet's lower-left corner: with a corner at
                // (100, 50), a part at (130, 70) is moved to (30, 20).
                Point offset = new Point(sheet.GetBoundingRectangle().LeftBottom);
                foreach (PartPosition posInfo in layout.PartPositions)
                {
                    PartDefinition part = _project.GetPartByID(posInfo.PartID);
                    posInfo.Part = part;
                    posInfo.Position = posInfo.Position - offset;
                }

                // Intersections are found after the shift, and the common edges are then shifted
                // by the same offset.
                CalculateIntersections(layout);
                foreach (CommonEdge commonEdge in layout.CommonEdges)
                {
                    commonEdge.Segment.Start -= offset;
                    commonEdge.Segment.End -= offset;
                }

                // Utilization is the mean KIM weighted by sheet area: areas 2 and 6 with KIM 0.5
                // and 0.9 give (1 + 5.4) / 8 = 0.8.
                used += layout.KIM * sheet.GetArea();
                allSheetsArea += sheet.GetArea();
            }

            used /= allSheetsArea;
            // With no layouts the division is 0 / 0 = NaN, which is reported as 0.
            if (double.IsNaN(used))
            {
                used = 0.0;
            }
            NestingResult result = new NestingResult(_project.GetActivePartsCount(),
                                                     _project.GetActivePartsToStockCount(),
                                                     _project.GetActiveSheetsCount(),
                                                     used,
                                                     used,
                                                     _lastResult,
                                                     elapsedTicks);

            // Rests are computed on the layout objects the result already holds, after their
            // positions are shifted.
            foreach (SheetLayout sheetLayout in result.Layouts)
            {
                CalculateFigureRest.Calc(_project, sheetLayout);
            }

            _project.SetResult(result);

            if (_notifyme != null)
            {
                _notifyme.NotifyCompleted(this, new WorkerStoppedEventArg(WorkerStoppedEventArg.ResultType.Success));
            }

            _project = null;
            _bgWorker.Dispose();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_notifyme != null)
            {
                _notifyme.NotifyProgress(this, new WorkerProgressEventArg(e.ProgressPercentage));
            }
        }

        public void OnFinish()
        {

        }

        /// <summary>
        /// Counts 1, 2, … 98 and then wraps: after 98 the value 99 is replaced by 1, so the value
        /// shows activity, not a real percentage. Cancellation is checked on every callback, so how
        /// quickly the work stops depends on how often the adapter calls back.
        /// </summary>
        public void OnProgress()
        {
            _workerProgress++;
            if (_workerProgress == 99)
            {
                _workerProgress = 1;
            }

            _bgWorker.ReportProgress(_workerProgress);

            if (_bgWorker.CancellationPending)
            {
                _nestingLibAdapter.Stop();
                _eventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Finds every pair of placed parts whose profiles overlap and stores the overlapping
        /// regions with both positions. With fewer than two positions it returns early and leaves
        /// layout.Intersections unchanged.
        /// </summary>
        private void CalculateIntersections(SheetLayout layout)
        {
            if (layout.PartPositions.Count <= 1)
            {
                return;
            }

            //создание списка пересечений
            List<PartsIntersection> intersections = new List<PartsIntersection>();
            Point origin = new Point(0, 0);
            // Profiles are built once per position at (0, 0) and reused for all pairs, so the
            // n·(n−1)/2 pair tests build no new profiles.
            List<Profile> profiles = layout.PartPositions.Select(partPosition => partPosition.ProfileAtPosition(origin, false, true)).ToList();
            var profileBoxes = profiles.ToDictionary(profile => profile, profile => profile.GetBoundingRectangle());
            
            for (int i = 0; i < layout.PartPositions.Count - 1; i++)
            {
                PartPosition first = layout.PartPositions[i];
                Profile firstProfile = profiles[i];

                for (int j = i + 1; j < layout.PartPositions.Count; j++)
                {
                    PartPosition second = layout.PartPositions[j];
                    Profile secondProfile = profiles[j];

                    // A cheap bounding-box test skips the boolean intersection for pairs that
                    // cannot overlap.
                    if (profileBoxes[firstProfile].Intersect(profileBoxes[secondProfile], false))
                    {
                        // Each pair's regions are intersected with a tolerance of 1e-05, and only
                        // pairs with a non-empty result are recorded.
                        List<Profile> i_profiles = SelroLia.Nesting.GeometricTools.BooleanOperation.Intersection(firstProfile, new Profile[] { secondProfile }, 1e-05);
                        if (i_profiles.Count > 0)
                            intersections.Add(new PartsIntersection(i_profiles, first, second));
                    }
                }
            }

            // The temporary profiles are removed from the Clipper profile cache once all pairs are
            // done.
            ClipperProfileCache.Remove(profiles);

            layout.Intersections = intersections;
        }
    }
}
