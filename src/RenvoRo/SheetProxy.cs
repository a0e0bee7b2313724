/*
 * Holds an editable copy of one sheet's fields for a grid row and writes it back to the project
 * after each change. Each setter that changes a value calls OnSheetChanged, which hands the row to
 * the parent SheetsListView. The list then calls WriteTo, which clones the sheet found by ID,
 * copies the row's values onto the clone and stores it with UpdateSheet. The IEditableObject
 * methods only keep a backup for CancelEdit, because values are already written by the time an
 * edit ends.
 */
using System;
using System.ComponentModel;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Row of the sheets grid. Every accepted edit is written at once as a changed copy of the
    /// sheet through Project.UpdateSheet, which stores a new object, so the sheet is always found
    /// again by ID. Sizes are text, read with ParseNumbers; negative sizes are ignored.
    /// </summary>
    internal abstract class SheetProxy : IEditableObject
    {
        private readonly SheetsListView _parent;
        private readonly int _sheetID;
        private readonly bool _resizable;
        /// <summary>
        /// A struct, so assigning it to _backupData copies every field, and Equals compares the
        /// fields by value.
        /// </summary>
        private SheetData _data;
        private SheetData _backupData;
        private bool _inTxn;

        protected SheetProxy(SheetDefinition sheet, SheetsListView parent)
        {
            if (sheet == null)
                throw new ArgumentNullException(nameof(sheet));

            _parent = parent;
            _sheetID = sheet.ID;
            _resizable = sheet is RectangularSheet;

            Size size = sheet.GetSize();
            _data.name = sheet.Name;
            _data.notation = sheet.Notation;
            _data.material = sheet.MaterialType;
            _data.count = sheet.Count;
            _data.exclude = sheet.Exclude;
            _data.width = size.Width;
            _data.length = size.Height;
        }

        void IEditableObject.BeginEdit()
        {
            // Only the first BeginEdit of a transaction takes the backup. Later calls leave the
            // backup from the start of the edit in place.
            if (!_inTxn) { _backupData = _data; _inTxn = true; }
        }

        void IEditableObject.CancelEdit()
        {
            if (!_inTxn)
                return;

            _inTxn = false;
            // The edits were already written to the project, so the restored values must be
            // written again through OnSheetChanged. When nothing changed, no write is made.
            if (!_data.Equals(_backupData))
            {
                _data = _backupData;
                OnSheetChanged();
            }
        }

        void IEditableObject.EndEdit()
        {
            // Nothing to commit here, because each change was written as its property was set.
            _inTxn = false;
        }

        public string Name
        {
            get { return _data.name; }
            set { if (_data.name != value) { _data.name = value; OnSheetChanged(); } }
        }

        public string Notation
        {
            get { return _data.notation; }
            set { if (_data.notation != value) { _data.notation = value; OnSheetChanged(); } }
        }

        public string Material
        {
            get { return _data.material; }
            set { if (_data.material != value) { _data.material = value; OnSheetChanged(); } }
        }

        public int Count
        {
            get { return _data.count; }
            // A count of zero or less is ignored and the old count stays.
            set { if (value > 0 && _data.count != value) { _data.count = value; OnSheetChanged(); } }
        }

        public bool Exclude
        {
            get { return _data.exclude; }
            set { if (_data.exclude != value) { _data.exclude = value; OnSheetChanged(); } }
        }

        /// <summary>
        /// Size along X; the length of a linear sheet.
        /// </summary>
        protected string SheetWidth
        {
            get { return _data.width.ToString(); }
            set { SetSize(value, ref _data.width); }
        }

        /// <summary>
        /// Size along Y.
        /// </summary>
        protected string SheetLength
        {
            get { return _data.length.ToString(); }
            set { SetSize(value, ref _data.length); }
        }

        protected int SheetID
        {
            get { return _sheetID; }
        }

        protected SheetsListView Parent
        {
            get { return _parent; }
        }

        private void SetSize(string value, ref double size)
        {
            // -1 is passed as the default, and the negative check below turns it into an ignored
            // edit. Equal sizes are ignored too, as are sheets that are not rectangular, so none
            // of these causes a write.
            double newSize = ParseNumbers.GetDouble(value, -1d);
            if (!_resizable || newSize < 0 || newSize == size)
                return;

            size = newSize;
            OnSheetChanged();
        }

        private void OnSheetChanged()
        {
            if (_parent != null)
                _parent.SheetChanged(this);
        }

        /// <summary>
        /// Sets the sizes this kind of row edits on the copy of a rectangular sheet.
        /// </summary>
        protected abstract void ApplySize(RectangularSheet sheet, double width, double length);

        internal void WriteTo(Project project, object updater)
        {
            // A sheet that is no longer in the project makes the write do nothing.
            SheetDefinition sheet = project.GetSheetByID(_sheetID);
            if (sheet == null)
                return;

            SheetDefinition copy = sheet.Clone();
            copy.Name = _data.name;
            copy.Notation = _data.notation;
            copy.MaterialType = _data.material;
            copy.Count = _data.count;
            copy.Exclude = _data.exclude;
            // Sizes reach only rectangular copies, through the subclass's ApplySize. Other shapes
            // keep their geometry.
            if (copy is RectangularSheet)
                ApplySize((RectangularSheet)copy, _data.width, _data.length);

            // updater is passed on to UpdateSheet. The list passes itself, and its change handler
            // compares that with the event's sender.
            project.UpdateSheet(updater, _sheetID, copy);
        }

        private struct SheetData
        {
            internal string name, notation, material;
            internal int count;
            internal bool exclude;
            internal double width, length;
        }
    }
}
