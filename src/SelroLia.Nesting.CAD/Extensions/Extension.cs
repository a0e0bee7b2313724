/*
 * Runs nesting for a Project in three modes: linear, guillotine and any-shape. The linear and
 * guillotine paths pack each material subgroup in turn and merge the per-subgroup results into one
 * NestingResult. They then warn the user when no layout was produced and store the result on the
 * project. The public entry points first initialise and check a custom license and return null
 * without nesting when the check fails. The internal ...Typ methods do the work directly.
 */
using System.Linq;

using SelroLia.Model;

namespace Extensions
{
    using System.Windows.Forms;

    using SelroLia.Nesting.Core;
    using SelroLia.Nesting.Core.Properties;
    using SelroLia.Nesting.Data;

    public static class Extension
    {

        internal static NestingResult CalculateForLinearTyp(this Project project)
        {
            NestingResult results = null;
            // results starts as null and is folded through NestingResult.Merge once per subgroup,
            // in subgroup order.
            foreach (MaterialSubgroup subgroup in project.MaterialSubgroups)
            {
                results = NestingResult.Merge(
                    results,
                    LinearPacker.Pack(subgroup.ActiveParts, subgroup.ActiveSheets,project.GuillotineParams));
            }

            // The warning appears only when the message resource is non-empty; an empty message
            // suppresses it.
            if (results == null || results.Layouts.Count == 0)
            {
                if (!string.IsNullOrEmpty(Resources.Str_NoResultMessage))
                {
                    MessageBox.Show(Resources.Str_NoResultMessage, Resources.Str_NestingTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The result is stored even when null or empty, replacing whatever the project held
            // before; SetResult ignores null, so a null result drops it.
            if (results == null)
                project.DropResult();
            project.SetResult(results);
            // Called after the result is stored, passing the project's current LinearVisibleWidth.
            project.AdjustLinearNestingVisibleHeight(project.LinearVisibleWidth);
            return results;
        }


        public static NestingResult CalculateForLinearType(this Project project)
        {

            SelroLia.Application.InitializeCustomLicense(0xc);

            // A false status returns null before any packing runs or any project state changes.
            if (SelroLia.Application.GetCustomLicenseStatus(0xc)== false)
                return null;

            return CalculateForLinearTyp(project);

        }


        internal static NestingResult CalculateForGuillotineTyp(this Project project)
        {
            NestingResult results = null;
            foreach (MaterialSubgroup subgroup in project.MaterialSubgroups)
            {
                // Each subgroup gets its own RectPacker over its active parts and sheets, with the
                // project's defects and guillotine parameters.
                RectPacker rectPacker = new RectPacker(
                    subgroup.ActiveParts, subgroup.ActiveSheets,
                    project.GetDefects(), project.GuillotineParams,
                    false);

                results = NestingResult.Merge(results, rectPacker.PackAll());
            }
            // Same empty-result warning as the linear path. The nested if has no braces, so the
            // message box depends on both conditions.
            if (results == null || results.Layouts.Count == 0)
                if (!string.IsNullOrEmpty(Resources.Str_NoResultMessage))
                {
                    MessageBox.Show(Resources.Str_NoResultMessage, Resources.Str_NestingTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            if (results == null)
                project.DropResult();
            project.SetResult(results);
            return results;
        }

        public static NestingResult CalculateForGuillotineType(this Project project)
        {
            SelroLia.Application.InitializeCustomLicense(0xc);

            if (SelroLia.Application.GetCustomLicenseStatus(0xc) == false)
                return null;

            return CalculateForGuillotineTyp(project);
        }


        internal static NestingResult CalculateForFigureTyp(this Project project)
        {
            // Unlike the other modes, the packer does not return the result. After Run it is read
            // back as the last entry of project.Results, and null is returned if Results is null.
            var worker = new AnyShapeWorker(null);
            worker.Run(project);

            if (project.Results != null)
                return project.Results.Last();

            return null;
        }


        /// <summary>
        /// Same license gate as the public entry points, though this one is private.
        /// </summary>
        private static NestingResult CalculateForFigureType(this Project project)
        {
            SelroLia.Application.InitializeCustomLicense(0xc);

            if (SelroLia.Application.GetCustomLicenseStatus(0xc) == false)
                return null;

            return CalculateForFigureTyp(project);

        }



    }






}
