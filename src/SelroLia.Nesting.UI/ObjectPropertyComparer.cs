using System.Collections;
using System.ComponentModel;

namespace SelroLia.Nesting.UI
{
    /// <summary>
    /// Orders grid rows by the value of one named property. Numbers held as text (sizes typed in
    /// the grids) compare by value, so "20" comes before "100".
    /// </summary>
    public class ObjectPropertyComparer : IComparer
    {
        private readonly string _propertyName;

        public ObjectPropertyComparer(string propertyName)
        {
            _propertyName = propertyName;
        }

        public int Compare(object x, object y)
        {
            object a = GetValue(x);
            object b = GetValue(y);
            double da, db;

            if (a is string && b is string && double.TryParse((string)a, out da) && double.TryParse((string)b, out db))
                return da.CompareTo(db);

            return Comparer.Default.Compare(a, b);
        }

        private object GetValue(object obj)
        {
            if (obj == null)
                return null;

            PropertyDescriptor property = TypeDescriptor.GetProperties(obj)[_propertyName];
            return property == null ? null : property.GetValue(obj);
        }
    }
}
