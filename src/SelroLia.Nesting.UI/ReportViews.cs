/*
 * Each view turns a sequence of one kind of Report record into rows of its own Row class and
 * passes that sequence to the BindingListView base. The projection is a deferred Select, so rows
 * are built when the base enumerates it. A null input reaches the base as null through the ?.
 * operator. Rows copy the record's fields once, in their constructors or initializers.
 * RestStatisticsView has one constructor per rest kind, and all of them fill the same Row type.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.UI
{
    // Read-only grid sources of the report form. Report's records keep lower-case fields, so each
    // view wraps them in rows whose property names match the grid columns' DataPropertyName.

    internal class PartsStatisticsView : BindingListView<PartsStatisticsView.Row>
    {
        /// <summary>
        /// With a null stats sequence the base receives null, instead of Select throwing here.
        /// </summary>
        public PartsStatisticsView(IEnumerable<Report.PartStats> stats)
            : base(stats?.Select(x => new Row(x)))
        {
        }

        public class Row
        {
            /// <summary>
            /// Values are copied at construction, so a later change to the record's fields does not
            /// show in the row.
            /// </summary>
            public Row(Report.PartStats s)
            {
                Name = s.name;
                Notation = s.notation;
                TotalCount = s.totalCount;
                Material = s.material;
                PlacedCount = s.placedCount;
                PlacedCountToStock = s.placedCountToStock;
                LeftCount = s.leftCount;
            }

            public string Name { get; private set; }
            public string Notation { get; private set; }
            public int TotalCount { get; private set; }
            public string Material { get; private set; }
            public int PlacedCount { get; private set; }
            public int PlacedCountToStock { get; private set; }
            public int LeftCount { get; private set; }
        }
    }

    internal class SheetsStatisticsView : BindingListView<SheetsStatisticsView.Row>
    {
        public SheetsStatisticsView(IEnumerable<Report.SheetStats> stats)
            : base(stats?.Select(x => new Row(x)))
        {
        }

        public class Row
        {
            public Row(Report.SheetStats s)
            {
                Name = s.name;
                Notation = s.notation;
                TotalCount = s.totalCount;
                Material = s.material;
                UsedCount = s.usedCount;
                LeftCount = s.leftCount;
            }

            public string Name { get; private set; }
            public string Notation { get; private set; }
            public int TotalCount { get; private set; }
            public string Material { get; private set; }
            public int UsedCount { get; private set; }
            public int LeftCount { get; private set; }
        }
    }

    internal class NestedPartsInstancesView : BindingListView<NestedPartsInstancesView.Row>
    {
        public NestedPartsInstancesView(IEnumerable<Report.NestedPartInstance> instances)
            : base(instances?.Select(x => new Row(x)))
        {
        }

        public class Row
        {
            public Row(Report.NestedPartInstance p)
            {
                Name = p.name;
                Notation = p.notation;
                Material = p.material;
                // Dimensions and Position are taken over as the record's text, not recomputed.
                Dimensions = p.dimensions;
                Position = p.position;
            }

            public string Name { get; private set; }
            public string Notation { get; private set; }
            public string Material { get; private set; }
            public string Dimensions { get; private set; }
            public string Position { get; private set; }
        }
    }

    internal class UsedSheetsInstancesView : BindingListView<UsedSheetsInstancesView.Row>
    {
        public UsedSheetsInstancesView(IEnumerable<Report.UsedSheetInstance> instances)
            : base(instances?.Select(x => new Row(x)))
        {
        }

        public class Row
        {
            public Row(Report.UsedSheetInstance s)
            {
                Name = s.name;
                Notation = s.notation;
                Material = s.material;
                // InstanceIndex is copied as the record holds it; no numbering is done here.
                InstanceIndex = s.instanceIndex;
                Usage = s.usage;
            }

            public string Name { get; private set; }
            public string Notation { get; private set; }
            public string Material { get; private set; }
            public int InstanceIndex { get; private set; }
            public double Usage { get; private set; }
        }
    }

    /// <summary>
    /// Business rests of any nesting type; a figure rest has only an area, the others dimensions
    /// and a count.
    /// </summary>
    internal class RestStatisticsView : BindingListView<RestStatisticsView.Row>
    {
        /// <summary>
        /// A linear rest has a single dimension field, which is copied into Dimensions; Area stays
        /// null.
        /// </summary>
        public RestStatisticsView(IEnumerable<Report.LinearBusinessRest> rests)
            : base(rests?.Select(x => new Row { SheetName = x.sheetName, Dimensions = x.dimension, Count = x.count }))
        {
        }

        /// <summary>
        /// Same as the linear case, but the guillotine record's field is named dimensions.
        /// </summary>
        public RestStatisticsView(IEnumerable<Report.GuillotineBusinessRest> rests)
            : base(rests?.Select(x => new Row { SheetName = x.sheetName, Dimensions = x.dimensions, Count = x.count }))
        {
        }

        /// <summary>
        /// A figure rest fills only SheetName and Area, so Dimensions stays null and Count shows 0
        /// in a grid bound to this view.
        /// </summary>
        public RestStatisticsView(IEnumerable<Report.FigureBusinessRest> rests)
            : base(rests?.Select(x => new Row { SheetName = x.sheetName, Area = x.area }))
        {
        }

        /// <summary>
        /// One row type for all three rest kinds lets one set of grid columns serve every kind. The
        /// internal setters exist for the object initializers in the constructors above.
        /// </summary>
        public class Row
        {
            public string SheetName { get; internal set; }
            public string Dimensions { get; internal set; }
            public int Count { get; internal set; }
            public string Area { get; internal set; }
        }
    }
}
