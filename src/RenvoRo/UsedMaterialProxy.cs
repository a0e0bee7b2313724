using SelroLia.Nesting.Data;

namespace RenvoRo
{
    /// <summary>
    /// Row of the used-materials grid. Values are computed from the result on each read, so a
    /// grid refresh after a part move shows the new KIM.
    /// </summary>
    internal class UsedMaterialProxy
    {
        private readonly NestingResult _result;

        public UsedMaterialProxy(NestingResult result, string materialName)
        {
            _result = result;
            Name = materialName;
        }

        public string Name { get; private set; }

        public int UsedParts { get { return Usage.UsedParts; } }

        public int UsedSheets { get { return Usage.UsedSheets; } }

        public int UsedPartsToStock { get { return Usage.UsedPartsToStock; } }

        public double KIM { get { return Usage.KIM; } }

        public double EffectiveKIM { get { return Usage.EffectiveKIM; } }

        private MaterialUsage Usage
        {
            get { return _result.MaterialsUsage().Find(x => x.MaterialName == Name) ?? new MaterialUsage(); }
        }
    }
}
