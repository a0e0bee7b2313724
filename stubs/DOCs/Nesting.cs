// Stand-in for the PLM server's client API (not the real thing): the nesting references and their objects.
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.DOCs.Model.References.Files;
using SelroLia.DOCs.Model.References.Units;

namespace SelroLia.DOCs.Model.References.Nesting
{
    public class NestingProjectsReference : Reference
    {
        public NestingProjectsReference(ServerConnection connection) : base(connection, typeof(NestingProjectObject), false) { }
    }

    public class SemiproductsReference : Reference
    {
        public SemiproductsReference(ServerConnection connection) : base(connection, typeof(SemiproductObject), false) { }
    }

    public class BlanksReference : Reference
    {
        public BlanksReference(ServerConnection connection) : base(connection, typeof(BlankObject), false, BlankObject.FieldKeys.Name) { }
    }

    public class BlanksInstancesReference : Reference
    {
        public BlanksInstancesReference(ServerConnection connection) : base(connection, typeof(BlankInstanceObject), false) { }
    }

    public class LayoutSchemesReference : Reference
    {
        public LayoutSchemesReference(ServerConnection connection) : base(connection, typeof(LayoutSchemeObject), false) { }
    }

    public class ProjectMaterialsReference : Reference
    {
        public ProjectMaterialsReference(ServerConnection connection) : base(connection, typeof(ProjectMaterialObject), false, ProjectMaterialObject.FieldKeys.Name) { }
    }

    public class ScrapsReference : Reference
    {
        public ScrapsReference(ServerConnection connection) : base(connection, typeof(ScrapObject), false) { }
    }

    /// <summary>NestingType holds the int value of the client's nesting type.</summary>
    public class NestingProjectObject : ReferenceObject
    {
        public NestingProjectObject() : base(new NestingProjectsReference(null))
        {
            Semiproducts = new ReferenceObjectCollection(new SemiproductsReference(null));
            Blanks = new ReferenceObjectCollection(new BlanksReference(null));
            Materials = new ReferenceObjectCollection(new ProjectMaterialsReference(null));
            LayoutSchemes = new ReferenceObjectCollection(new LayoutSchemesReference(null));
            Scraps = new ReferenceObjectCollection(new ScrapsReference(null));
        }

        public int NestingType { get; set; }
        public Unit ScrapSizeUnit { get; set; }
        public double MinScrapSize { get; set; }
        public ReferenceObjectCollection Semiproducts { get; }
        public ReferenceObjectCollection Blanks { get; }
        public ReferenceObjectCollection Materials { get; }
        public ReferenceObjectCollection LayoutSchemes { get; }
        public ReferenceObjectCollection Scraps { get; }
        public FileObject File { get; set; }
        public FileObject NestingChart { get; set; }
        public FileObject NestingChartTemplate { get; set; }

        public void AddLayoutScheme(LayoutSchemeObject scheme) => LayoutSchemes.Add(scheme);
        public void RemoveLayoutScheme(LayoutSchemeObject scheme) => LayoutSchemes.Remove(scheme);
        public void AddScrap(ScrapObject scrap) => Scraps.Add(scrap);
        public void RemoveScrap(ScrapObject scrap) => Scraps.Remove(scrap);
    }

    public class SemiproductObject : ReferenceObject
    {
        public SemiproductObject() : base(new SemiproductsReference(null)) { }

        public FileObject File { get; set; }
        public string Denotation { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int AmountInProject { get; set; }
        public ProjectMaterialObject Material { get; set; }
    }

    public class BlankObject : ReferenceObject
    {
        public BlankObject() : base(new BlanksReference(null)) { }

        public static class FieldKeys
        {
            public static readonly Guid Name = new Guid("d8f34615-85cd-436d-89ae-1085e0339cca");
        }

        public FileObject File { get; set; }
        public Unit SizeUnit { get; set; }
        public string Denotation { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int Amount { get; set; }
        public ProjectMaterialObject Material { get; set; }
        public string Article { get; set; }
        public string InventoryNumber { get; set; }

        internal override object GetValue(Guid field) => field == FieldKeys.Name ? Name : null;
    }

    public class BlankInstanceObject : ReferenceObject
    {
        public BlankInstanceObject() : base(new BlanksInstancesReference(null)) { }

        /// <summary>The stored scraps whose BlankInstance is this one.</summary>
        public IEnumerable<ReferenceObject> Scraps => Server.Objects.OfType<ScrapObject>().Where(s => s.BlankInstance == this).ToList();
        public ProjectMaterialObject Material { get; set; }
        public string Article { get; set; }
        public int BlankNumber { get; set; }
        public double CUM { get; set; }
        public string Denotation { get; set; }
        public string InventoryNumber { get; set; }
    }

    public class LayoutSchemeObject : ReferenceObject
    {
        public LayoutSchemeObject() : base(new LayoutSchemesReference(null)) { }

        public BlankInstanceObject BlankInstance { get; set; }
        public SemiproductObject Semiproduct { get; set; }
        public int Amount { get; set; }
    }

    public class ScrapObject : ReferenceObject
    {
        public ScrapObject() : base(new ScrapsReference(null)) { }

        public BlankInstanceObject BlankInstance { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public int Amount { get; set; }
        public double Area { get; set; }
        public Unit AreaUnit { get; set; }
        public Unit LinearSizeUnit { get; set; }
        public bool Reusable { get; set; }
        public FileObject File { get; set; }
    }

    public class ProjectMaterialObject : ReferenceObject
    {
        public ProjectMaterialObject() : base(new ProjectMaterialsReference(null)) { }

        public static class FieldKeys
        {
            public static readonly Guid Name = new Guid("8c87127b-3001-45a8-a796-977568e1672d");
        }

        internal override object GetValue(Guid field) => field == FieldKeys.Name ? Name : null;
    }
}
