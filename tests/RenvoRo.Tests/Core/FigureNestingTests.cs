/*
 * Checks figure nesting with each of the two calculation libraries. FigureProject builds a small
 * project with a figure part, a rectangular part, one rectangular sheet and a contour sheet with a
 * shifted origin. Run drives an AnyShapeWorker with the Listener attached, waits for its
 * completion notice and hands back the Listener. The tests then check the placements, a part that
 * is too large, the angle step that NestLib uses, and cancellation. When a test passes stop, Run
 * sets the Listener's progress hook to the worker's Stop, which ends the run early.
 */
using System;
using System.Linq;
using System.Threading;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using Xunit;

namespace RenvoRo.Tests.Core
{
    public class FigureNestingTests
    {
        /// <summary>
        /// Receives the worker's notices. NotifyCompleted records the reason and sets Done, and Run
        /// blocks on Done.
        /// </summary>
        class Listener : INotifiable
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public WorkerStoppedEventArg.ResultType Reason;
            /// <summary>
            /// No-op by default; Run replaces it with worker.Stop when a test asks for
            /// cancellation.
            /// </summary>
            public Action OnProgress = () => { };
            public void NotifyProgress(object sender, WorkerProgressEventArg e) { OnProgress(); }
            public void NotifyCompleted(object sender, WorkerStoppedEventArg e) { Reason = e.Reason; Done.Set(); }
            public void NotifyLayoutChanged(object sender, LayoutChangedEventArg e) { }
        }

        static Project FigureProject(FigureNestingParameters.CalculationLibrary library)
        {
            var project = new Project(ProjectNestingType.FigureCutting);
            project.FigureParams.CalcLibrary = library;
            project.FigureParams.PartDistance = 2;
            project.FigureParams.MaterialMargin = 5;
            project.FigureParams.CalculateRests = true;
            project.AddPart(new PartDefinition(Data.ProjectFileTests.FigureWithArcAndHole(), PartColor.Red()) { Name = "bracket", Count = 7 });
            project.AddPart(PartDefinition.CreateRectangularPart("strip", 120, 15, 5));
            project.AddSheet(new RectangularSheet(200, 100));
            // This sheet's profile starts at (50,50), not at the origin, so the tests have to
            // offset placements by each sheet's bounding-box corner.
            project.AddSheet(new ContourSheet(Profile.CreateRectProfile(new Rect(50, 50, 250, 150))) { Count = 2 });
            return project;
        }

        /// <summary>Hands the worker's notices on at once, so a Stop given on progress lands during the run.</summary>
        class Inline : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { d(state); }
        }

        static Listener Run(Project project, bool stop = false)
        {
            var listener = new Listener();
            var worker = new AnyShapeWorker(listener);
            // Must be set before worker.Run, because the inline context can deliver the first
            // progress notice while Run is still executing.
            if (stop)
                listener.OnProgress = worker.Stop;
            var previous = SynchronizationContext.Current;
            // Set just before worker.Run and restored in finally, so the inline context covers
            // only this run and the thread gets its earlier context back even if Run throws.
            SynchronizationContext.SetSynchronizationContext(new Inline());
            try
            {
                worker.Run(project);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            // Wait returns false after 60 s without a completion notice, and the assertion then
            // fails with this message.
            Assert.True(listener.Done.Wait(TimeSpan.FromSeconds(60)), "the worker did not finish");
            return listener;
        }

        [Theory]
        [InlineData(FigureNestingParameters.CalculationLibrary.AnyShape)]
        [InlineData(FigureNestingParameters.CalculationLibrary.NestLib)]
        public void EveryCopyIsPlacedOnceInsideItsSheetWithoutOverlap(FigureNestingParameters.CalculationLibrary library)
        {
            var project = FigureProject(library);
            var listener = Run(project);

            Assert.Equal(WorkerStoppedEventArg.ResultType.Success, listener.Reason);
            var result = project.Results.Single();
            var positions = result.Layouts.SelectMany(l => l.PartPositions).ToList();
            // Each part's placed indices, sorted, must equal 0..Count-1, so a copy that is missing
            // or placed twice breaks the sequence.
            foreach (var part in project.Parts)
                Assert.Equal(Enumerable.Range(0, part.Count), positions.Where(p => p.Part == part).Select(p => p.PartIndex).OrderBy(i => i));
            foreach (var layout in result.Layouts)
            {
                var sheetProfile = layout.Sheet.GetProfile();
                // Positions are relative to the sheet's lower-left corner. For the contour sheet
                // that corner is (50,50), so it is passed in to get absolute profiles to compare
                // with the sheet profile.
                var origin = layout.Sheet.GetBoundingRectangle().LeftBottom;
                var placed = layout.PartPositions.Select(p => p.ProfileAtPosition(origin, false, false)).ToList();
                foreach (var profile in placed)
                    Assert.Empty(BooleanOperation.Difference(profile, sheetProfile).Where(x => x.Area > 1e-6));
                for (int i = 0; i < placed.Count; i++)
                    Assert.Empty(BooleanOperation.Intersection(placed[i], placed.Skip(i + 1), 1e-6));
                Assert.Empty(layout.Intersections);
                Assert.InRange(layout.KIM, 0.01, 1);
                Assert.NotNull(layout.FigureRests);
                // The rests must fit inside the sheet area not used by parts and may not cover all
                // of it (strict less-than).
                Assert.True(layout.FigureRests.Sum(r => r.Area) < layout.Sheet.GetArea() - layout.GetTotalPartsArea());
            }
        }

        [Theory]
        [InlineData(FigureNestingParameters.CalculationLibrary.AnyShape)]
        [InlineData(FigureNestingParameters.CalculationLibrary.NestLib)]
        public void APartLargerThanEverySheetStaysUnplaced(FigureNestingParameters.CalculationLibrary library)
        {
            var project = FigureProject(library);
            // At 500 by 500 the part is larger than the 200 by 100 sheets in both directions, so
            // no rotation fits it. A result is still expected.
            project.AddPart(PartDefinition.CreateRectangularPart("giant", 500, 500, 1));
            Run(project);
            var giant = project.Parts.Single(p => p.Name == "giant");
            Assert.DoesNotContain(project.Results.Single().Layouts.SelectMany(l => l.PartPositions), p => p.PartID == giant.ID);
        }

        [Fact]
        public void NestLibTurnsAPartThatInheritsTheProjectsStepInsteadOfItsOwn()
        {
            var project = new Project(ProjectNestingType.FigureCutting);
            project.FigureParams.CalcLibrary = FigureNestingParameters.CalculationLibrary.NestLib;
            project.FigureParams.RotationStep = 90;
            // The part fits only turned; its own step of 60 would not turn it by 90°.
            project.AddPart(new PartDefinition(Profile.CreateRectProfile(new Rect(0, 0, 120, 15)), PartColor.Red()) { Name = "strip", AngleStep = 60, InheritAngle = true });
            // The strip's 120 side exceeds the sheet's 100 side, so it fits only with that side
            // along the 200 side.
            project.AddSheet(new RectangularSheet(100, 200));
            Run(project);
            // Exactly one placement is expected; if the 90° turn were never tried, nothing would
            // be placed.
            Assert.Single(project.Results.Single().Layouts.SelectMany(l => l.PartPositions));
        }

        [Theory]
        [InlineData(FigureNestingParameters.CalculationLibrary.AnyShape)]
        [InlineData(FigureNestingParameters.CalculationLibrary.NestLib)]
        public void StopEndsTheRunAsCancelled(FigureNestingParameters.CalculationLibrary library)
        {
            var project = FigureProject(library);
            // The first progress notice calls Stop during the run. The run must then end as
            // Cancelled, and the project must keep no result.
            Assert.Equal(WorkerStoppedEventArg.ResultType.Cancelled, Run(project, stop: true).Reason);
            Assert.False(project.HasResult());
        }
    }
}
