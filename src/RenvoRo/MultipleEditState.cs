using System.Windows.Forms;

namespace RenvoRo
{
    /// <summary>
    /// Tells whether the user changed a control in the multi-object edit, so that only changed
    /// fields are written to every object. Once changed, it stays changed.
    /// </summary>
    abstract class MultipleEditState
    {
        protected bool _changed;

        public bool ValueChanged()
        {
            return _changed;
        }

        protected void OnChanged(object sender, System.EventArgs e)
        {
            _changed = true;
        }
    }

    class TextboxMultipleEditState : MultipleEditState
    {
        public TextboxMultipleEditState(TextBox control)
        {
            control.TextChanged += OnChanged;
        }
    }

    class UpdownMultipleEditState : MultipleEditState
    {
        public UpdownMultipleEditState(NumericUpDown control)
        {
            control.ValueChanged += OnChanged;
        }
    }

    class CheckboxMultipleEditState : MultipleEditState
    {
        public CheckboxMultipleEditState(CheckBox control)
        {
            control.CheckedChanged += OnChanged;
        }
    }

    /// <summary>
    /// The colour is picked with a button whose BackColor shows it.
    /// </summary>
    class ColorPickMultipleEditState : MultipleEditState
    {
        public ColorPickMultipleEditState(Button control)
        {
            control.BackColorChanged += OnChanged;
        }
    }
}
