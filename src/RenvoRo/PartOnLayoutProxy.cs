namespace RenvoRo
{
    /// <summary>
    /// Row of the parts-on-layouts grid: a part and how many of it the selected layouts hold.
    /// Name and notation follow later edits of the part (PartsOnLayoutView).
    /// </summary>
    internal class PartOnLayoutProxy
    {
        private readonly int _id;

        public PartOnLayoutProxy(string name, string notation, int id, int count)
        {
            Name = name;
            PartNotation = notation;
            _id = id;
            Count = count;
        }

        public string Name { get; set; }

        public string PartNotation { get; set; }

        public int Count { get; private set; }

        public int GetID()
        {
            return _id;
        }
    }
}
