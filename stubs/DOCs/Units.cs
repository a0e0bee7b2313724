// Stand-in for the PLM server's client API (not the real thing): the units reference.
using System;
using SelroLia.DOCs.Model.Classes;

namespace SelroLia.DOCs.Model.References.Units
{
    public static class UnitTypes
    {
        public static class Keys
        {
            public static readonly Guid Length = new Guid("a0f8910a-2084-4596-b232-01a0f58d4617");
            public static readonly Guid Area = new Guid("650105b0-c963-4f4c-a4c4-282f8e0b3550");
        }
    }

    public class UnitReference : Reference
    {
        public UnitReference(ServerConnection connection) : base(connection, typeof(Unit), false, Unit.FieldKeys.InternationalName) { }
    }

    /// <summary>Class.Guid is one of UnitTypes.Keys.</summary>
    public class Unit : ReferenceObject
    {
        public Unit() : base(new UnitReference(null)) { }

        public static class FieldKeys
        {
            public static readonly Guid InternationalName = new Guid("c523d63c-12b4-46da-8317-ecbf5f004095");
        }

        public ClassObject Class { get; set; }
        public StringValue InternationalName { get; set; }

        internal override object GetValue(Guid field) => field == FieldKeys.InternationalName ? InternationalName?.Value : null;
    }
}
