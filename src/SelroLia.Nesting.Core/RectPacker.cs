/*
 * Packs rectangular parts onto rectangular sheets in strips, producing guillotine-style layouts
 * with cut lines and leftover pieces. PackAll expands part definitions into items and groups them
 * by size. It expands sheets into free rectangles trimmed by the edge offset and, unless defects
 * are ignored, cuts those rectangles around defects before Pack runs. Pack repeatedly picks, over
 * all free rectangles, the single row or column of one group that fills its strip best, places it,
 * and splits the rectangle into what lies past the strip and what remains beside the row.
 * MovePartItems runs the same Pack on one leftover piece of existing layouts and then frees the
 * moved parts' places in their source layouts. Layouts accumulate in the shared _layouts list,
 * which PackAll rebuilds and MovePartItems replaces with the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    /// <summary>Распределение контуров заготовок на планшете прямоугольного раскроя</summary>
    public class RectPacker
    {        
        /// <summary>Способ распределения контуров заготовок</summary>
        public enum AllocateMode
        {
            /// <summary>Не определён</summary>
            none,
            /// <summary>Горизонтально</summary>
            Horizontal,
            /// <summary>Поворот контура детали</summary>
            HorizontalRotatePart,
            /// <summary>Поворот контура детали</summary>
            VerticalRotatePart,
            /// <summary>Вертикально</summary>
            Vertical,
        }

        /// <summary>Направление разделения листового материала</summary>
        private enum SplitMode
        {
            /// <summary>Разделение слева направо</summary>
            Left,
            /// <summary>Разделение справа налево</summary>
            Right,
            /// <summary>Разделение сверху вниз</summary>
            Top,
            /// <summary>Разделение снизу вверх</summary>
            Bottom,
        }

        /// <summary>Непосредственный расчет распределения прямоугольников по планшетам.</summary>
        /// <param name="parts">Список прямоугольников</param>
        /// <param name="sheets">Список прямоугольных планшетов</param>
        /// <param name="defects">Список дефектов</param>
        /// <param name="nestParams">Параметры раскроя</param>
        public RectPacker(System.Collections.Generic.IEnumerable<PartDefinition> parts, System.Collections.Generic.IEnumerable<SheetDefinition> sheets, IEnumerable<Defect> defects, GuillotineNestingParameters nestParams, bool linearType)
        {
            // The inputs are copied into new lists, so later changes to the caller's sequences do
            // not affect a run; the definitions themselves are shared.
            _parts = new System.Collections.Generic.List<PartDefinition>(parts);
            _sheets = new System.Collections.Generic.List<SheetDefinition>(sheets);
            _defects = new List<Defect>(defects);
            _params = nestParams;
            // With linearType set, the offset is trimmed only from the left and right edges and
            // leftover pieces are judged by width alone; see UnpackSheetItems and IsBusinessWaste.
            this._guillotineType = !linearType;
            _layouts = new System.Collections.Generic.List<SheetLayout>();
        }

        /// <summary>Основной метод раскраивания.</summary>
        public NestingResult PackAll()
        {
            // GroupParts later sorts this same list in place, and the counts at the end are still
            // taken from it.
            System.Collections.Generic.List<PartItem> partItems = UnpackPartItems();
            System.Collections.Generic.List<PartItemGroup> partItemGroups = GroupParts(partItems);
            System.Collections.Generic.List<SheetItem> sheetItems = UnpackSheetItems();

            // Counted before AddDefects, so the free pieces created around defects do not raise
            // the number of sheets reported.
            int nToCut = sheetItems.Count;

            // Stays null when defects are ignored; every later read of it sits under the same
            // IgnoreDefects check.
            System.Collections.Generic.List<System.Tuple<SheetItem, LineCut>> ignoredCuts = null;

            if (!_params.IgnoreDefects)
            {
                // AddDefects shrinks and splits sheetItems in place and returns the cuts it made,
                // each tied to the sheet item it split; they are held back until the layouts
                // exist.
                ignoredCuts = AddDefects(sheetItems);
            }

            // Pack creates a layout only when a sheet instance first receives parts, so a sheet
            // left untouched has no layout and its defect cuts are attached nowhere.
            Pack(partItemGroups, sheetItems);

            // Убираем пустые планшеты.
            _layouts = _layouts.Where(x => x != null && !x.IsEmpty()).ToList();

            foreach (SheetLayout layout in _layouts)
            {
                // KIM is refreshed before the defect cuts are attached; the cuts are matched to a
                // layout by sheet ID and instance index and flagged as group cuts.
                layout.UpdateKIM();

                if (!_params.IgnoreDefects)
                {
                    foreach (System.Tuple<SheetItem, LineCut> it in ignoredCuts)
                    {
                        if (layout.SheetID == it.Item1.SheetID && layout.SheetIndex == it.Item1.Index)
                        {
                            it.Item2.GroupCut = true;
                            layout.AddCut(it.Item2);
                        }
                    }
                }
            }

            // Both averages are weighted by sheet area: a layout with KIM 0.8 on area 2 and one
            // with 0.5 on area 1 give (1.6 + 0.5) / 3 = 0.7.
            double avgKim = 0, area = 0, avgEffectiveKim = 0;

            foreach (SheetLayout layout in _layouts)
            {
                avgKim += layout.KIM * layout.SheetArea;
                avgEffectiveKim += layout.EffectiveKIM * layout.SheetArea;

                area += layout.SheetArea;
            }

            // With no layouts the total area is zero, so both averages are set to 0 instead of
            // dividing by it.
            if (area > 0)
            {
                avgKim /= area;
                avgEffectiveKim /= area;
            }
            else
            {
                avgKim = 0;
                avgEffectiveKim = 0;
            }

            // Items are counted from the full expanded list whether or not they were placed, split
            // into regular and stock items.
            return new NestingResult(partItems.Count(x => !x.ToStock), partItems.Count(x => x.ToStock), nToCut, avgEffectiveKim, avgKim, _layouts, 0);
        }
        /// <summary>Распределяет необходимое количество контуров заготовок по имеющимся прямоугольным планшетам.</summary>
        /// <param name="partItemGroups">Группы контуров заготовок</param>
        /// <param name="sheetItems">Список прямоугольных планшетов</param>
        private int Pack(System.Collections.Generic.List<PartItemGroup> partItemGroups, System.Collections.Generic.List<SheetItem> sheetItems)
        {
            // Returns the number of items placed. Each pass of the outer loop places one row or
            // column of the current group; the index moves on only when the group is empty or no
            // free rectangle can take even one of its parts, so a group may be spread over several
            // rectangles and sheets.
            double gap = _params.Gap;
            int packedParts = 0;
            for (int ipig = 0; ipig < partItemGroups.Count; )
            {
                PartItemGroup partItemGroup = partItemGroups[ipig];
                // Group sizes and, below, rectangle sizes are rounded to _digitsRounding decimals,
                // so values equal to that many places compare equal in the fit tests.
                double width = Math.Round(partItemGroup.GroupSize.Width, _digitsRounding);
                double height = Math.Round(partItemGroup.GroupSize.Height, _digitsRounding);
                int maxcount = -1;
                SheetItem currentSheetItem = null;
                AllocateMode currentMode = AllocateMode.none;
                bool currentRotatange = false;
                double maxarea = 0;
                foreach (SheetItem sheetItem in sheetItems)
                {
                    double rectWidth = Math.Round(sheetItem.GetSize().Width, _digitsRounding);
                    double rectHeight = Math.Round(sheetItem.GetSize().Height, _digitsRounding);

                    // Parts in one strip with gaps between need n*w + (n-1)*gap <= W, so n =
                    // floor((W + gap)/(w + gap)). For W = 1000, w = 240, gap = 10: 1010/250 =
                    // 4.04, giving 4 (4*240 + 3*10 = 990). A mode whose strip is too narrow for
                    // the part gets 0.
                    double hor = rectHeight >= height ? (rectWidth + gap) / (width + gap) : 0;
                    // The rotated modes swap the part's sides: here the part takes its height
                    // along X and needs the rectangle to be at least its width tall.
                    double horRot = rectHeight >= width ? (rectWidth + gap) / (height + gap) : 0;
                    double vertRot = rectWidth >= height ? (rectHeight + gap) / (width + gap) : 0;
                    double vert = rectWidth >= width ? (rectHeight + gap) / (height + gap) : 0;

                    int horInt = (int)hor;
                    int horRotInt = (int)horRot;
                    int vertRotInt = (int)vertRot;
                    int vertInt = (int)vert;

                    if (horInt != 0 || horRotInt != 0 || vertRotInt != 0 || vertInt != 0)
                    {
                        // Counts are capped at the group's remaining size, so a strip never takes
                        // more parts than are left.
                        int groupCount = partItemGroup.Count;
                        if (horInt > groupCount)
                            horInt = groupCount;
                        if (horRotInt > groupCount)
                            horRotInt = groupCount;
                        if (vertRotInt > groupCount)
                            vertRotInt = groupCount;
                        if (vertInt > groupCount)
                            vertInt = groupCount;

                        // The score is the fraction of the strip's length the parts cover, not an
                        // area: 4 parts of 240 on 1000 give 0.96. The best score over every
                        // rectangle and mode wins; comparisons are strict, so on a tie the earlier
                        // rectangle and the earlier mode in the order Horizontal,
                        // HorizontalRotatePart, VerticalRotatePart, Vertical are kept.
                        double areaHor = (horInt * width) / rectWidth;
                        double areaHorRot = (horRotInt * height) / rectWidth;
                        double areaVertRot = (vertRotInt * width) / rectHeight;
                        double areaVert = (vertInt * height) / rectHeight;

                        // Rotated modes are scored only when the group allows turning.
                        bool rotateAvailable = !partItemGroup.DisableTurn;

                        if (areaHor > maxarea)
                        {
                            maxarea = areaHor;
                            maxcount = horInt;
                            currentSheetItem = sheetItem;
                            currentMode = AllocateMode.Horizontal;
                            currentRotatange = false;
                        }

                        if (rotateAvailable && areaHorRot > maxarea)
                        {
                            maxarea = areaHorRot;
                            maxcount = horRotInt;
                            currentSheetItem = sheetItem;
                            currentMode = AllocateMode.HorizontalRotatePart;
                            currentRotatange = true;
                        }

                        if (rotateAvailable && areaVertRot > maxarea)
                        {
                            maxarea = areaVertRot;
                            maxcount = vertRotInt;
                            currentSheetItem = sheetItem;
                            currentMode = AllocateMode.VerticalRotatePart;
                            currentRotatange = true;
                        }

                        if (areaVert > maxarea)
                        {
                            maxarea = areaVert;
                            maxcount = vertInt;
                            currentSheetItem = sheetItem;
                            currentMode = AllocateMode.Vertical;
                            currentRotatange = false;
                        }
                    }
                }

                // No rectangle holds even one part of this group, so its items stay unplaced and
                // the next group is tried.
                if (currentSheetItem == null)
                {
                    ipig++;
                    continue;
                }

                // offsetWidth or offsetHeight is the step between part centres along the strip,
                // and offsetPartX/Y is the first centre from the rectangle's lower-left corner,
                // with width and height swapped in the rotated modes.
                double offsetWidth = 0, offsetHeight = 0, offsetPartX = width / 2, offsetPartY = height / 2;
                switch (currentMode)
                {
                    case AllocateMode.Horizontal:
                        offsetWidth = width + gap;
                        break;
                    case AllocateMode.HorizontalRotatePart:
                        offsetWidth = height + gap;
                        offsetPartX = height / 2;
                        offsetPartY = width / 2;
                        break;
                    case AllocateMode.VerticalRotatePart:
                        offsetHeight = width + gap;
                        offsetPartX = height / 2;
                        offsetPartY = width / 2;
                        break;
                    case AllocateMode.Vertical:
                        offsetHeight = height + gap;
                        break;
                }

                // One layout per sheet instance, found by sheet ID and index.
                SheetLayout currLayout = _layouts.Find(x => (x.SheetID == currentSheetItem.SheetID && x.SheetIndex == currentSheetItem.Index));
                if (currLayout == null)
                {
                    currLayout = new SheetLayout(currentSheetItem.Sheet.ID, currentSheetItem.Index, currentSheetItem.Sheet.GetBoundingRectangle(), currentSheetItem.Sheet.GetArea(), currentSheetItem.Sheet.MaterialType);
                    _layouts.Add(currLayout);
                }

                Point pos = currentSheetItem.GetRect().LeftBottom;
                pos.X = Math.Round(pos.X, _digitsRounding);
                // The strip's origin is rounded like the sizes, so positions and cuts below are
                // computed from rounded values.
                pos.Y = Math.Round(pos.Y, _digitsRounding);

                // maxcount is at least 1 here, because a positive score needs a positive count.
                for (int i = 0; i < maxcount; i++)
                {
                    PartItem pi = partItemGroup[i];
                    pi.Placed = true;

                    // Position is the part's centre: for Horizontal with width 240 and gap 10,
                    // item i sits at X = pos.X + 250*i + 120.
                    pi.Position = new Point(offsetWidth  * i + offsetPartX, offsetHeight * i + offsetPartY) + pos;

                    Size pSize = pi.Part.GetCalculationProfile().GetSize();
                    pSize.Width = Math.Round(pSize.Width, _digitsRounding);
                    pSize.Height = Math.Round(pSize.Height, _digitsRounding);

                    // The layout takes the lower-left corner, got by subtracting half the
                    // calculation profile's size, swapped when the part is rotated.
                    Point ppos = currentRotatange ? 0.5 * new Point(pSize.Height, pSize.Width) : 0.5 * new Point(pSize.Width, pSize.Height);

                    currLayout.AddGuillotinePart(pi.Part, pi.Index, pi.Position - ppos, currentRotatange, pi.ToStock);

                    // After each part a cut runs across the strip through the middle of the
                    // following gap; with pos.X = 0, width 240 and gap 10 the cut after item 0 is
                    // at X = 245. A cut is also added after the last part of the row.
                    LineCut line = null;

                    switch (currentMode)
                    {
                        case AllocateMode.Horizontal:
                            line = new LineCut( new Point(pos.X + (offsetWidth * (i + 1)) - gap / 2, pos.Y), new Point(pos.X + offsetWidth * (i + 1 ) - gap / 2, pos.Y + height));
                            break;
                        case AllocateMode.HorizontalRotatePart:
                            line = new LineCut(new Point(pos.X + (offsetWidth * (i + 1)) - gap / 2, pos.Y), new Point(pos.X + offsetWidth * (i + 1) - gap / 2, pos.Y + width));
                            break;
                        case AllocateMode.VerticalRotatePart:
                            line = new LineCut(new Point(pos.X, pos.Y + (offsetHeight * (i + 1)) - gap / 2), new Point(pos.X + height, pos.Y + offsetHeight * (i + 1) - gap / 2));
                            break;
                        case AllocateMode.Vertical:
                            line = new LineCut(new Point(pos.X, pos.Y + (offsetHeight * (i + 1)) - gap / 2), new Point(pos.X + width, pos.Y + offsetHeight * (i + 1) - gap / 2));
                            break;
                    }

                    currLayout.AddCut(line);
                    packedParts++;
                }

                // Placed items leave the group, so the next pass starts at the first unplaced one.
                partItemGroup.RemoveRange(0, maxcount);
                // The rectangle is split in two: currentSheetItem keeps everything past the strip
                // and its gap, and newItem keeps the part of the strip beyond the placed row.
                SheetItem newItem = currentSheetItem.Duplicate();

                LineCut restLine = null;

                switch (currentMode)
                {
                    // Example: rectangle 0..1000 by 0..500, three parts 240x100, gap 10: the
                    // rectangle becomes 0..1000 by 110..500 and newItem 750..1000 by 0..100; with
                    // four parts newItem would have zero width and be dropped below.
                    case AllocateMode.Horizontal:
                        currentSheetItem.Rectangle.LeftBottom.Y = currentSheetItem.Rectangle.LeftBottom.Y + height + gap;
                        newItem.Rectangle.LeftBottom.X = newItem.Rectangle.LeftBottom.X + maxcount * (width + gap);
                        newItem.Rectangle.RightTop.Y = currentSheetItem.Rectangle.Bottom - gap;

                        // The rest cut separates the strip from the remaining rectangle, halfway
                        // through the gap above the strip and across the rectangle's full width.
                        restLine = new LineCut(new Point(currentSheetItem.Rectangle.Left, currentSheetItem.Rectangle.Bottom - gap / 2), new Point(currentSheetItem.Rectangle.Right, currentSheetItem.Rectangle.Bottom - gap / 2));
                        break;
                    case AllocateMode.HorizontalRotatePart:
                        currentSheetItem.Rectangle.LeftBottom.Y = currentSheetItem.Rectangle.LeftBottom.Y + width + gap;
                        newItem.Rectangle.LeftBottom.X = newItem.Rectangle.LeftBottom.X + maxcount * (height + gap);
                        newItem.Rectangle.RightTop.Y = currentSheetItem.Rectangle.Bottom - gap;

                        restLine = new LineCut(new Point(currentSheetItem.Rectangle.Left, currentSheetItem.Rectangle.Bottom - gap / 2), new Point(currentSheetItem.Rectangle.Right, currentSheetItem.Rectangle.Bottom - gap / 2));
                        break;
                    case AllocateMode.VerticalRotatePart:
                        // In the vertical modes the strip is a column at the left edge: the
                        // rectangle's left moves past it, and newItem is the column above the
                        // placed parts.
                        currentSheetItem.Rectangle.LeftBottom.X = currentSheetItem.Rectangle.LeftBottom.X + height + gap;
                        newItem.Rectangle.LeftBottom.Y = newItem.Rectangle.LeftBottom.Y + maxcount * (width + gap);
                        newItem.Rectangle.RightTop.X = currentSheetItem.Rectangle.Left - gap;

                        restLine = new LineCut(new Point(currentSheetItem.Rectangle.LeftBottom.X - gap / 2, currentSheetItem.Rectangle.Bottom), new Point(currentSheetItem.Rectangle.LeftBottom.X - gap / 2, currentSheetItem.Rectangle.Top));
                        break;
                    case AllocateMode.Vertical:
                        currentSheetItem.Rectangle.LeftBottom.X = currentSheetItem.Rectangle.LeftBottom.X + width + gap;
                        newItem.Rectangle.LeftBottom.Y = newItem.Rectangle.LeftBottom.Y + maxcount * (height + gap);
                        newItem.Rectangle.RightTop.X = currentSheetItem.Rectangle.Left - gap;

                        restLine = new LineCut(new Point(currentSheetItem.Rectangle.Left - gap / 2, currentSheetItem.Rectangle.Bottom), new Point(currentSheetItem.Rectangle.Left - gap / 2, currentSheetItem.Rectangle.Top));
                        break;
                }

                if (restLine != null)
                {
                    restLine.GroupCut = true;
                    currLayout.AddCut(restLine);
                }

                // A piece whose area falls below 1e-6 is no longer offered to later groups;
                // newItem joins the end of the list and can be chosen in the next pass.
                if (currentSheetItem.Rectangle.Area < 0.000001)
                    sheetItems.Remove(currentSheetItem);

                if (newItem.Rectangle.Area >= 0.000001)
                    sheetItems.Add(newItem);

                // If parts remain, the same group is tried again, possibly on another rectangle or
                // sheet.
                if (partItemGroup.Count == 0)
                {
                    ipig++;
                }
            }

            // Whatever free rectangles are left become leftover pieces of their layouts.
            AddRests(sheetItems);

            return packedParts;
        }
        /// <summary>Формирует оставшиеся заготовки.</summary>
        /// <param name="sheetItems">Список прямоугольных планшетов</param>
        private void AddRests(System.Collections.Generic.List<SheetItem> sheetItems)
        {
            // Only rectangles of sheet instances that already have a layout become rests;
            // untouched sheets are skipped. Each one is matched by sheet ID and index and flagged
            // by IsBusinessWaste.
            foreach (SheetItem sheetItem in sheetItems)
            {
                SheetLayout currLayout = null;
                foreach (SheetLayout layout in _layouts)
                {
                    if (layout.SheetID == sheetItem.SheetID && layout.SheetIndex == sheetItem.Index)
                    {
                        currLayout = layout;
                        break;
                    }
                }

                if (currLayout == null)
                    continue;

                var sheetRect = sheetItem.GetRect();
                currLayout.AddGuillotineRest(new SheetRest(currLayout, sheetRect, IsBusinessWaste(sheetRect)));
            }
        }

        /// <summary>Разворачивает список групп контуров заготовок.</summary>
        // <returns>Возвращает список экземпляров заготовок</returns>
        private System.Collections.Generic.List<PartItem> UnpackPartItems()
        {
            var partItems = new System.Collections.Generic.List<PartItem>();
            foreach (PartDefinition part in _parts)
            {
                // Parts with zero width or height produce no items at all.
                if (part.GetSize().Width == 0 || part.GetSize().Height == 0)
                    continue;

                for (var i = 0; i < part.Count; i++)
                    partItems.Add(new PartItem(part, i));


                // Stock items are numbered from 0 as well, so a part's regular and stock items
                // share indices and are told apart only by ToStock, as MovePartItems does when
                // matching.
                for (var i = 0; i < part.CountToStock; i++)
                    partItems.Add(new PartItem(part, i, true));
            }
            return partItems;
        }

        /// <summary>Разворачивает список прямоугольных планшетов.</summary>
        // <returns>Возвращает список экземпляров прямоугольных планшетов</returns>
        private System.Collections.Generic.List<SheetItem> UnpackSheetItems()
        {
            var sheetItems = new System.Collections.Generic.List<SheetItem>();

            double offset = _params.Offset;

            foreach (SheetDefinition sheet in _sheets)
            {

                // Every sheet that is not excluded gives one item per unit of Count, numbered by
                // i.
                if (sheet.Exclude)
                    continue;

                for (int i = 0; i < sheet.Count; i++)
                {
                    // A zero offset uses the whole sheet; otherwise the offset is trimmed from the
                    // edges.
                    if (offset == 0)
                        sheetItems.Add(new SheetItem(sheet, i));
                    else
                    {
                        // Проверка на случай очень маленьких заготовок
                        Size size = sheet.GetSize();
                        // A sheet too small for the trimmed margins gives no items: guillotine
                        // mode needs both sides at least twice the offset, linear mode only the
                        // width.
                        if (_guillotineType)
                        {
                            if (size.Width < offset * 2 || size.Height < offset * 2)
                                continue;
                        }
                        else
                        if (size.Width < offset * 2)
                            continue;

                        Rect rect = null;

                        // Example: a 1000x500 sheet with offset 5 gives (5,5)-(995,495) in
                        // guillotine mode and (5,0)-(995,500) in linear mode.
                        if (this._guillotineType)
                            rect = new Rect(new Point(offset, offset), new Point(size.Width - offset, size.Height - offset));
                        else
                            rect = new Rect(new Point(offset, 0), new Point(size.Width - offset, size.Height));

                        sheetItems.Add(new SheetItem(sheet, i, rect));
                    }
                }
            }
            return sheetItems;
        }

        /// <summary>Разделяет прямоугольный контур планшета((часть планшета, с которой еще не убраны заготовки) в заданном направлении на дефект и свободную область и возвращает свободную область.</summary>
        /// <param name="sheet">Контур планшета</param>
        /// <param name="defect">Контур дефекта</param>
        /// <param name="mode">Направление разделения</param>
        /// <returns>Возвращает новый элемент планшета / свободную область</returns>
        private SheetItem SplitSheetItem(SheetItem sheet, Defect defect, SplitMode mode)
        {
            // GetRect returns the item's own Rect, so the changes to sheet.Rectangle below also
            // show through sheetRect.
            Rect sheetRect = sheet.GetRect();
            Rect defRect = defect.Rectangle;

            if (!sheetRect.Intersect(defRect, false))
                return null;

            // Half the gap on each side of the defect edge centres the full gap on that edge.
            double gap = _params.Gap * 0.5;

            switch (mode)
            {
                // If the defect's left edge lies within the rectangle, the area left of it becomes
                // a new item and the rectangle itself now starts just past that edge; Right,
                // Bottom and Top do the same for the other edges, the rectangle always keeping the
                // side with the defect.
                case SplitMode.Left:
                    if (sheetRect.Left <= defRect.Left && defRect.Left <= sheetRect.Right)
                    {
                        var newSheetRLB = new Rect(new Point(sheetRect.LeftBottom), new Point(defRect.Left - gap, sheetRect.Top));
                        sheet.Rectangle.LeftBottom.X = defRect.Left + gap;
                        return new SheetItem(sheet.Sheet, sheet.Index, newSheetRLB);
                    }
                    break;
                case SplitMode.Right:
                    if (sheetRect.Left <= defRect.Right && defRect.Right <= sheetRect.Right)
                    {
                        var newSheetRLB = new Rect(new Point(defRect.Right + gap, sheetRect.Bottom), new Point(sheetRect.RightTop));
                        sheet.Rectangle.RightTop.X = defRect.Right - gap;
                        return new SheetItem(sheet.Sheet, sheet.Index, newSheetRLB);
                    }
                    break;
                case SplitMode.Bottom:
                    if (sheetRect.Bottom <= defRect.Bottom && defRect.Bottom <= sheetRect.Top)
                    {
                        var newSheetRLB = new Rect(new Point(sheetRect.LeftBottom), new Point(sheetRect.Right, defRect.Bottom - gap));
                        sheet.Rectangle.LeftBottom.Y = defRect.Bottom + gap;
                        return new SheetItem(sheet.Sheet, sheet.Index, newSheetRLB);
                    }
                    break;
                case SplitMode.Top:
                    if (sheetRect.Bottom <= defRect.Top && defRect.Top <= sheetRect.Top)
                    {
                        var newSheetRLB = new Rect(new Point(sheetRect.Left, defRect.Top + gap), new Point(sheetRect.RightTop));
                        sheet.Rectangle.RightTop.Y = defRect.Top - gap;
                        return new SheetItem(sheet.Sheet, sheet.Index, newSheetRLB);
                    }
                    break;
            }

            // Null means there is no overlap or the chosen edge lies outside the rectangle.
            return null;
        }

        /// <summary>Отрезает от имеющихся прямоугольных планшетов / свободных областей дефекты и сохраняет оставшиеся свободные области.</summary>
        /// <param name="sheetItems">Список контуров/свободных областей прямоугольного планшета</param>
        private System.Collections.Generic.List<System.Tuple<SheetItem, LineCut>> AddDefects(System.Collections.Generic.List<SheetItem> sheetItems)
        {
            double gap = _params.Gap * 0.5;

            System.Collections.Generic.List<Tuple<SheetItem, LineCut>> ignoredCuts = new System.Collections.Generic.List<System.Tuple<SheetItem, LineCut>>();

            // Each defect is applied to every sheet item with the same sheet ID, whatever its
            // index, so it affects every instance of that sheet.
            foreach (var defect in _defects)
            {
                var defR = defect.Rectangle;

                for (int i = 0; i < sheetItems.Count; i++)
                {
                    var sheetItem = sheetItems[i];

                    if (defect.SheetID != sheetItem.SheetID)
                        continue;

                    Rect rect = sheetItem.Rectangle;
                    SheetItem newI = null;

                    // Wide items are cut first along X, so the side pieces take the full height
                    // and the top and bottom pieces only the column over the defect; tall items
                    // are cut the other way round. Example, Gap 10, item 0..1000 by 0..500, defect
                    // 300..400 by 200..250: pieces 0..295 by 0..500, 405..1000 by 0..500, 305..395
                    // by 255..500 and 305..395 by 0..195; the item shrinks to 305..395 by 205..245
                    // and is removed.
                    if (rect.Width > rect.Height)
                    {
                        // Анализируем необходимость разделения имеющихся свободных прямоугольников.
                        // Обязательно нужно проверять на возможность разделения в заданном направлении, иначе будут одинаковые планшеты.
                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Left);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            // The cut is tied to the shrinking item and drawn from rect, which is
                            // the item's own rectangle, so later lines span the remainder already
                            // narrowed by earlier splits; in the example the top and bottom cuts
                            // run from X 305 to 395.
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(defR.Left - gap, rect.Bottom), new Point(defR.Left - gap, rect.Top))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Right);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(defR.Right + gap, rect.Bottom), new Point(defR.Right + gap, rect.Top))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Top);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(rect.Left, defR.Top + gap), new Point(rect.Right, defR.Top + gap))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Bottom);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(rect.Left, defR.Bottom - gap), new Point(rect.Right, defR.Bottom - gap))));
                        }
                    }
                    else
                    {
                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Top);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(rect.Left, defR.Top + gap), new Point(rect.Right, defR.Top + gap))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Bottom);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(rect.Left, defR.Bottom - gap), new Point(rect.Right, defR.Bottom - gap))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Left);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(defR.Left - gap, rect.Bottom), new Point(defR.Left - gap, rect.Top))));
                        }

                        newI = SplitSheetItem(sheetItem, defect, SplitMode.Right);
                        if (newI != null)
                        {
                            sheetItems.Add(newI);
                            ignoredCuts.Add(System.Tuple.Create(sheetItem, new LineCut(new Point(defR.Right + gap, rect.Bottom), new Point(defR.Right + gap, rect.Top))));
                        }
                    }

                    // What is left of the item after the splits lies on the defect. The item is
                    // dropped if the last split succeeded, if its area became zero, or if it still
                    // overlaps the defect (a defect sticking out of the free area); new items added
                    // at the end are also checked against the same defect later in this loop.
                    if (newI != null || sheetItem.GetRect().Area == 0 || sheetItem.GetRect().Intersect(defR, false))
                    {
                        // Индекс длолжен совпадать с елементом расстановки, т.к.
                        // он ранее получен в том же цикле
                        sheetItems.RemoveAt(i);
                        // Stepping back keeps the element now shifted into slot i from being
                        // skipped.
                        i--;
                    }
                }
            }

            // Cuts are returned even for items that were removed; PackAll attaches them by sheet
            // ID and index to the layout that instance gets.
            return ignoredCuts;
        }
        /// <summary>Сравнивает 2 контура заготовки.</summary>
        /// <param name="item1">Контур объекта 1</param>
        /// <param name="item2">Контур объекта 2</param>
        private static int ComparePartItems(PartItem item1, PartItem item2)
        {
            // Sort order: higher Priority first, then regular before stock items, then turnable
            // before DisableTurn parts, then larger bounding area, then greater width; items equal
            // in all of these compare as 0.
            if (item1.Part.Priority != item2.Part.Priority)
            {
                if (item1.Part.Priority < item2.Part.Priority)
                    return 1;
                else
                    return -1;
            }

            Size size1 = item1.Part.GetSize();
            Size size2 = item2.Part.GetSize();
            double a1 = size1.Width * size1.Height;
            double a2 = size2.Width * size2.Height;

            if (item1.ToStock != item2.ToStock)
            {
                if (!item1.ToStock)
                    return -1;
                else
                    return 1;
            }

            if (item1.Part.DisableTurn != item2.Part.DisableTurn)
            {
                if (!item1.Part.DisableTurn)
                    return -1;
                else
                    return 1;

            }
            if (a1 > a2)
                return -1;
            else if (a1 < a2)
                return 1;

            if (size1.Width > size2.Width)
                return -1;
            else if (size1.Width < size2.Width)
                return 1;
            else
                return 0;
        }

        /// <summary>Перемещает детали из остатков/сделанных вырезов на один из имеющихся на листе остатков.</summary>
        /// <param name="partItems">Список экземпляров заготовок</param>
        /// <param name="rest">Остаток листа</param>
        /// <param name="layouts">Список раскладок</param>
        public bool MovePartItems(System.Collections.Generic.List<PartItem> partItems, SheetRest rest, System.Collections.Generic.List<SheetLayout> layouts)
        {
            // The caller's layout list becomes the working list, so Pack finds the rest's own
            // layout there by sheet ID and index and adds placements, cuts and new rests to it
            // directly.
            _layouts = layouts;
            // GroupParts sorts the caller's partItems list in place.
            System.Collections.Generic.List<PartItemGroup> partItemGroups = GroupParts(partItems);

            var sheetItems = new System.Collections.Generic.List<SheetItem>();

            // The rest's rectangle becomes the only free area, tied to the owner layout's sheet
            // and index.
            sheetItems.Add(new SheetItem(rest.OwnerSheetLayout.Sheet, rest.OwnerSheetLayout.SheetIndex, rest.Rectangle));
            // The rest count is noted so the pieces AddRests appends during Pack can be taken back
            // if nothing fits.
            int restCount = rest.OwnerSheetLayout.Rests.Count;
            int packedParts = Pack(partItemGroups, sheetItems);

            // With nothing placed, the leftover piece Pack added for the untouched rest is dropped
            // again, so the layout's rests stay as they were.
            if (packedParts == 0)
            {
                rest.OwnerSheetLayout.Rests.RemoveRange(restCount, rest.OwnerSheetLayout.Rests.Count - restCount);
                return false;
            }

            // At least one part moved, so the original rest gives way to the pieces Pack left
            // around the new parts.
            if (rest.OwnerSheetLayout.Rests.Contains(rest))
                rest.OwnerSheetLayout.Rests.Remove(rest);

            //Добавление свободного участока на листе
            foreach (PartItem partItem in partItems)
            {
                // Items whose Placed flag is still false are skipped, so their source placements
                // remain.
                if (!partItem.Placed)
                    continue;

                // The part is found in its source layout by part ID, index and stock flag, and only
                // the first match is removed; its bounding rectangle then becomes a leftover piece there.
                foreach (PartPosition partPos in partItem.SourceLayout.PartPositions)
                {
                    if (partPos.Part.ID == partItem.Part.ID && partPos.PartIndex == partItem.Index && partPos.PlacedInStock == partItem.ToStock)
                    {
                        partItem.SourceLayout.RemovePartPlacement(partPos);
                        Rect partRect = partPos.GetBoundingRect();
                        partItem.SourceLayout.AddGuillotineRest(new SheetRest(partItem.SourceLayout, partRect, IsBusinessWaste(partRect)));
                        break;
                    }
                }

                // A source layout left with no parts loses all rests and cuts and gets one rest
                // the size of the whole sheet.
                if (partItem.SourceLayout.IsEmpty())
                {
                    partItem.SourceLayout.Rests.Clear();
                    partItem.SourceLayout.Cuts.Clear();

                    Size sheetSize = partItem.SourceLayout.Size;
                    Rect sheetRect = new Rect(sheetSize.Width, sheetSize.Height);
                    partItem.SourceLayout.AddGuillotineRest(new SheetRest(partItem.SourceLayout, sheetRect, IsBusinessWaste(sheetRect)));
                }
            }

            // KIM is refreshed for every layout in the list, not only those touched.
            foreach (SheetLayout layout in layouts)
            {
                layout.UpdateKIM();
            }

            // True means at least one part moved, not that all did.
            return true;
        }

        /// <summary>
        /// Example with MinBusinessWasteSize 300: a 400x200 piece counts in linear mode but not in
        /// guillotine mode, where both sides must reach the minimum.
        /// </summary>
        private bool IsBusinessWaste(Rect rect)
        {
            if (this._guillotineType)
                return rect.Width >= this._params.MinBusinessWasteSize && rect.Height >= this._params.MinBusinessWasteSize;
            else
                return rect.Width >= this._params.MinBusinessWasteSize;

        }

        private System.Collections.Generic.List<PartItemGroup> GroupParts(System.Collections.Generic.List<PartItem> partItems)
        {
            var partItemGroups = new System.Collections.Generic.List<PartItemGroup>();
            // The input list is sorted in place. A new group starts when the size or the turn
            // setting changes, so equal sizes with different priorities can fall into separate
            // groups.
            partItems.Sort(ComparePartItems);
            Size lastSize = new Size(0, 0);
            PartItemGroup group = null;
            foreach (PartItem item in partItems)
            {
                if (partItemGroups.Count == 0)
                {
                    lastSize = item.Part.GetSize();
                    // The turn setting of the group is taken from its first item; every item of
                    // the group shares it.
                    group = new PartItemGroup(lastSize, item.Part.DisableTurn);
                    partItemGroups.Add(group);
                    group.Add(item);
                    continue;
                }
                var size = item.Part.GetSize();
                // Sizes are compared exactly here, without the rounding Pack uses.
                if (size.Width != lastSize.Width || size.Height != lastSize.Height || item.Part.DisableTurn != group.DisableTurn)
                {
                    lastSize = size;
                    group = new PartItemGroup(lastSize, item.Part.DisableTurn);
                    partItemGroups.Add(group);
                }
                group.Add(item);
            }
            return partItemGroups;
        }

        /// <summary>
        /// Количество разряов после запятой при округлении для сравнения
        /// </summary>
        private readonly int _digitsRounding = 5;

        /// <summary>
        /// Copies of the constructor's sequences; the shown code never changes their contents.
        /// </summary>
        private readonly System.Collections.Generic.List<PartDefinition> _parts;
        private readonly System.Collections.Generic.List<SheetDefinition> _sheets;
        private readonly System.Collections.Generic.List<SelroLia.Nesting.Data.Defect> _defects;
        private readonly GuillotineNestingParameters _params;
        /// <summary>
        /// True unless the constructor's linearType was set.
        /// </summary>
        private readonly bool _guillotineType;
        /// <summary>
        /// Filled by Pack; PackAll replaces it with the non-empty layouts, and MovePartItems
        /// replaces it with the caller's list.
        /// </summary>
        private System.Collections.Generic.List<SheetLayout> _layouts;
        
    }
}
