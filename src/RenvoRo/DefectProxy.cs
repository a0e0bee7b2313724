/*
 * Wraps a nesting Defect for list editing by copying its name and rectangle into a value-type
 * snapshot. The coordinates are exposed as strings. Every real change is reported to the parent
 * DefectsListView, and the Defect itself is updated only when Synchronize is called.
 * IEditableObject cancel support works by copying the snapshot struct.
 */
using System;
using System.ComponentModel;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Core;

namespace RenvoRo {
  internal class DefectProxy : IEditableObject {
    private SelroLia.Nesting.Data.Defect _defect;
    private DefectsListView _parent;

    private DefectData _data;
    private DefectData _backupData;
    private bool _inTxn = false;
    private readonly int _sheetID;

    public DefectProxy(Defect defect) {
      _defect = defect ?? throw new ArgumentNullException(nameof(defect));
      
      _data.name = _defect.Name;
      _data.x = _defect.Rectangle.Left;
      // The bottom edge is stored as y, and Synchronize passes x and y back as the rectangle's
      // corner point.
      _data.y = _defect.Rectangle.Bottom;
      _data.width = _defect.Rectangle.Width;
      _data.height = _defect.Rectangle.Height;

      _sheetID = _defect.SheetID;
    }

    void IEditableObject.BeginEdit() {
      // Nested BeginEdit calls are ignored, so the backup keeps the state from the first call.
      if (!_inTxn) { _backupData = _data; _inTxn = true; }
    }
    void IEditableObject.CancelEdit() {
      // The parent is notified only if the restored values differ from the edited ones.
      if (_inTxn) { _inTxn = false; if (!_data.Equals(_backupData)) { _data = _backupData; OnDefectChanged(); } }
    }
    void IEditableObject.EndEdit() {
      // Ending the edit keeps the current values and drops the backup.
      if (_inTxn) { _backupData = new DefectData(); _inTxn = false; }
    }

    public string Name { 
      get { return _data.name; }
      set { if (_data.name != value) { _data.name = value; OnDefectChanged();  } }
    }
    public string X {
      get { return _data.x.ToString(); }
      // The check compares text, not numbers. With x = 5, setting "5" does nothing, while "5.0"
      // differs as text, so it is parsed and a change is still raised.
      set { if (_data.x.ToString() != value) { _data.x = ParseNumbers.GetDouble(value, 0); OnDefectChanged(); } }
    }
    public string Y {
      get { return _data.y.ToString(); }
      set { if (_data.y.ToString() != value) { _data.y = ParseNumbers.GetDouble(value, 0); OnDefectChanged(); } }
    }
    public string Width {
      get { return _data.width.ToString(); }
      set { if (_data.width.ToString() != value) { _data.width = ParseNumbers.GetDouble(value, 0); OnDefectChanged(); } }
    }
    public string Height {
      get { return _data.height.ToString(); }
      set { if (_data.height.ToString() != value) { _data.height = ParseNumbers.GetDouble(value, 0); OnDefectChanged(); } }
    }

    public DefectsListView Parent { get => _parent; set => _parent = value; }

    void OnDefectChanged() {
      if (_parent != null) Parent.DefectChanged( this);
    }
    internal int GetSheetID() {
      return _sheetID;
    }
    /// <summary>
    /// Edits live only in _data until this copies them onto the wrapped Defect.
    /// </summary>
    internal void Synchronize() {
      _defect.Name = _data.name;
      _defect.Rectangle = new Rect(new Point(_data.x, _data.y), _data.width, _data.height);
    }

    /// <summary>
    /// Because this is a struct, assigning it to _backupData copies every field.
    /// </summary>
    struct DefectData {
      internal string name;
      internal double x, y;
      internal double width, height;
    }

    public Defect GetObject() { return _defect; }
  }
}
