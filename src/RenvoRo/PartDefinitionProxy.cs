/*
 * Holds one project part as a grid row in a PartData struct and writes every change straight back.
 * Each setter ignores input that is invalid or equal to the stored value. Any real change calls
 * OnPartChanged, which makes the parent PartsListView call WriteTo. BeginEdit keeps a copy of the
 * struct so CancelEdit can restore it and write it out again. WriteTo looks the part up by ID and
 * passes all row values to Project.UpdatePart, building a new colour or profile only when they
 * differ from the part's.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Row of the parts grid. Every accepted edit goes to the project at once through the owning
    /// list (PartsListView.PartChanged); CancelEdit writes the values from BeginEdit back.
    /// Sizes are text, read with ParseNumbers; only rectangular parts can be resized.
    /// </summary>
    internal class PartDefinitionProxy : IEditableObject
    {
        /// <summary>
        /// May be null; edits then stay in the row and never reach the project.
        /// </summary>
        private readonly PartsListView _parent;
        /// <summary>
        /// Only the ID is kept; WriteTo looks the part up each time and does nothing once the
        /// project no longer has it.
        /// </summary>
        private readonly int _partID;
        private readonly bool _linear;
        /// <summary>
        /// Linear and rectangular parts only; size edits of any other shape are ignored in SetSize.
        /// </summary>
        private readonly bool _resizable;
        /// <summary>
        /// PartData is a struct, so assigning it to _backupData copies every field and makes a full
        /// snapshot.
        /// </summary>
        private PartData _data;
        private PartData _backupData;
        /// <summary>
        /// True from the first BeginEdit until EndEdit or CancelEdit.
        /// </summary>
        private bool _inTxn;

        public PartDefinitionProxy(PartDefinition part, PartsListView parent)
        {
            if (part == null)
                throw new ArgumentNullException(nameof(part));

            _parent = parent;
            _partID = part.ID;
            _linear = part.IsLinearPart;
            _resizable = part.IsLinearPart || part.IsRectangle();

            Size size = part.GetSize();
            _data.name = part.Name;
            _data.notation = part.Notation;
            _data.material = part.MaterialType;
            _data.count = part.Count;
            _data.inStock = part.CountToStock;
            _data.priority = part.Priority;
            _data.exclude = part.Exclude;
            _data.disableTurn = part.DisableTurn;
            _data.overturn = part.OverturnAllowed;
            // A part without a colour is stored as 0.
            _data.rgb = part.Color == null ? 0 : part.Color.RGB;
            // For a linear part, the size's Width is its length, which the Length property shows.
            _data.width = size.Width;
            _data.height = size.Height;
        }

        void IEditableObject.BeginEdit()
        {
            // Grids can call BeginEdit more than once per row; only the first call takes the
            // snapshot, so CancelEdit restores the values from before the edit.
            if (!_inTxn) { _backupData = _data; _inTxn = true; }
        }

        void IEditableObject.CancelEdit()
        {
            if (!_inTxn)
                return;

            _inTxn = false;
            // Each setter has already written to the project, so cancelling must write the
            // restored values again; nothing is written if nothing changed.
            if (!_data.Equals(_backupData))
            {
                _data = _backupData;
                OnPartChanged();
            }
        }

        void IEditableObject.EndEdit()
        {
            // Ending an edit needs no write, as each change was written when it was made.
            _inTxn = false;
        }

        public string Name
        {
            get { return _data.name; }
            set { if (_data.name != value) { _data.name = value; OnPartChanged(); } }
        }

        public string PartNotation
        {
            get { return _data.notation; }
            set { if (_data.notation != value) { _data.notation = value; OnPartChanged(); } }
        }

        public string PartMaterial
        {
            get { return _data.material; }
            set { if (_data.material != value) { _data.material = value; OnPartChanged(); } }
        }

        /// <summary>
        /// Length of a linear part, which lies along X.
        /// </summary>
        public string Length
        {
            // Length and Width read and write the same _data.width; the grid shows whichever one
            // its project type uses.
            get { return _data.width.ToString(); }
            set { SetSize(value, ref _data.width); }
        }

        public string Height
        {
            get { return _data.height.ToString(); }
            set { SetSize(value, ref _data.height); }
        }

        public string Width
        {
            get { return _data.width.ToString(); }
            set { SetSize(value, ref _data.width); }
        }

        public int Count
        {
            get { return _data.count; }
            // Zero or negative counts are ignored, while InStock below accepts 0.
            set { if (value > 0 && _data.count != value) { _data.count = value; OnPartChanged(); } }
        }

        public int InStock
        {
            get { return _data.inStock; }
            set { if (value >= 0 && _data.inStock != value) { _data.inStock = value; OnPartChanged(); } }
        }

        public string Priority
        {
            get { return _data.priority.ToString(); }
            set
            {
                // Unreadable or negative text gives a negative value and is ignored; the check
                // also keeps the uint cast from wrapping.
                int priority = ParseNumbers.GetInt(value, -1);
                if (priority >= 0 && _data.priority != (uint)priority) { _data.priority = (uint)priority; OnPartChanged(); }
            }
        }

        /// <summary>
        /// A colour name ("Red") or the hexadecimal ARGB that Color.Name gives for other colours.
        /// </summary>
        public string Color
        {
            // The stored RGB becomes a system colour whose Name is either a known colour name or
            // the hexadecimal form.
            get { return new PartColor { RGB = _data.rgb }.GetSystemColor().Name; }
            set
            {
                int argb;
                // Text that reads as hexadecimal is tried first: "ffff0000" gives the int -65536,
                // which FromArgb turns into opaque red. Any other text is taken as a colour name.
                System.Drawing.Color color = int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb)
                    ? System.Drawing.Color.FromArgb(argb)
                    : System.Drawing.Color.FromName(value);
                int rgb = new PartColor(color).RGB;
                if (_data.rgb != rgb) { _data.rgb = rgb; OnPartChanged(); }
            }
        }

        public bool Turn
        {
            get { return !_data.disableTurn; }
            // Turn is the inverse of disableTurn, so equal values mean a change: setting Turn to
            // true while disableTurn is true clears disableTurn.
            set { if (_data.disableTurn == value) { _data.disableTurn = !value; OnPartChanged(); } }
        }

        public bool Overturn
        {
            get { return _data.overturn; }
            set { if (_data.overturn != value) { _data.overturn = value; OnPartChanged(); } }
        }

        public bool Exclude
        {
            get { return _data.exclude; }
            set { if (_data.exclude != value) { _data.exclude = value; OnPartChanged(); } }
        }

        public int GetPartID()
        {
            return _partID;
        }

        /// <summary>
        /// Sizes must be positive numbers; other text is ignored, as the grid already refuses it.
        /// </summary>
        private void SetSize(string value, ref double size)
        {
            // Unreadable text falls back to -1, which the check below rejects.
            double newSize = ParseNumbers.GetDouble(value, -1d);
            if (!_resizable || newSize <= 0 || newSize == size)
                return;

            size = newSize;
            OnPartChanged();
        }

        private void OnPartChanged()
        {
            // Write-back goes through the parent, which locks its own reload around WriteTo.
            if (_parent != null)
                _parent.PartChanged(this);
        }

        /// <summary>
        /// Writes the row into the project's part. The profile is replaced only when a size
        /// differs; a linear part keeps its drawn height.
        /// </summary>
        internal void WriteTo(Project project, object updater)
        {
            PartDefinition part = project.GetPartByID(_partID);
            if (part == null)
                return;

            Size size = part.GetSize();
            Profile profile = null;
            // A linear part keeps its drawn height, and height edits never trigger a new profile
            // for it: a 100 x 10 bar edited to length 120 gets a 120 x 10 profile.
            if (_resizable && (size.Width != _data.width || (!_linear && size.Height != _data.height)))
                profile = Profile.CreateRectProfile(_data.width, _linear ? size.Height : _data.height);

            // A new PartColor is passed only when the row's RGB differs from the part's colour;
            // otherwise null is passed.
            PartColor color = part.Color != null && part.Color.RGB == _data.rgb ? null : new PartColor { RGB = _data.rgb };

            // AngleStep is not edited in the grid, so the part's own value is passed through;
            // PartsListView passes itself as updater.
            project.UpdatePart(updater, _partID, _data.name, _data.notation, _data.material, _data.count,
                _data.inStock, _data.exclude, part.AngleStep, _data.disableTurn, _data.overturn,
                color, profile, _data.priority);
        }

        /// <summary>
        /// Keeps every editable value together so one assignment copies the row and Equals compares
        /// it field by field.
        /// </summary>
        private struct PartData
        {
            internal string name, notation, material;
            internal int count, inStock, rgb;
            internal uint priority;
            internal bool exclude, disableTurn, overturn;
            internal double width, height;
        }
    }
}
