/*
 * Opens and configures the native optimizer from a single optimization level. The constructor
 * opens it, enables it, sets fixed limits and then selects base, grid and back-track trials in
 * that order. The level decides how many grid and back-track trials are chosen.
 */
using SelroLia.Nesting.Data;
using static SelroLia.Nesting.Data.Contour;

namespace SelroLia.Nesting.NestLib
{
    class Optimizer
    {
        static int ReturnCode { set => NestLibAdapter.ReturnCode = value; }

        public Optimizer(int optimizationLevel)
        {
            // NOpenOptimizer runs before every other optimizer call.
            ReturnCode = OptimizerApi.NOpenOptimizer();

            ReturnCode = OptimizerApi.NEnableOptimizer(1);
            ReturnCode = OptimizerApi.NOptHonourUserStepAngle(1);
            ReturnCode = OptimizerApi.NSetMaxTimeLimit(0);
            ReturnCode = OptimizerApi.NSetMaxTrials(0);
            ReturnCode = OptimizerApi.NSetMinImprovementUtil(10.0);

            SelectBaseTrials(optimizationLevel);
            SelectGridTrials(optimizationLevel);
            SelectBackTrackTrials(optimizationLevel);
        }

        private void SelectBaseTrials(int optimizationLevel)
        {
            // Selects trial set 16 before individual base trials are chosen.
            ReturnCode = OptimizerApi.NOptSelectTrialSet(16);

            var n1 = 0;
            int j, k;
            for (j = 0, k = 0; j < n1; j++)
            {
                if (k > 9)
                    k += 16;
                else if (k > 35)
                    k += 2;
                else if (k > 40)
                    break;

                ReturnCode = OptimizerApi.NOptSelectTrial(OptimizerType.OPT_BASE, 0, k);
                k++;
            }
        }

        private void SelectGridTrials(int optimizationLevel)
        {
            var n2 = 0.2;
            // The grid trial index is 20% of the level, truncated. For example, level 50 gives 10
            // and level 47 gives 9.
            ReturnCode = OptimizerApi.NOptSelectTrial(OptimizerType.OPT_GRID, 0, (int)(n2 * optimizationLevel));
            // Only at level 100 is grid trial 21 selected as well, after trial 20.
            if (optimizationLevel == 100)
                ReturnCode = OptimizerApi.NOptSelectTrial(OptimizerType.OPT_GRID, 0, 21);
        }

        private void SelectBackTrackTrials(int optimizationLevel)
        {
            // Back-track trials are added only above level 40. Their count is (100 - level) / 2
            // with integer division: level 60 gives trials 0 to 19, level 41 gives 29, and level
            // 100 gives none.
            if (optimizationLevel > 40)
            {
                for (var j = 0; j < (100 - optimizationLevel) / 2; j++)
                    ReturnCode = OptimizerApi.NOptSelectTrial(OptimizerType.OPT_BACK_TRACK, 0, j);
            }
        }
    }
}
