// Stand-in for the CAD host's API (not the real thing): documents, pages, layers and model objects, all in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelroLia.Model.Model2D;

namespace SelroLia.Model
{
	public class Document : IDisposable
	{
		readonly List<ModelObject> _objects = new List<ModelObject>();
		readonly List<Layer> _layers = new List<Layer>();
		readonly List<ProductStructure> _structures = new List<ProductStructure>();
		readonly HashSet<Plugin> _plugins = new HashSet<Plugin>();
		internal int FragmentOpenings;

		internal Document(Page prototype)
		{
			DefaultLayer = new Layer(this) { Name = "0" };
			ActivePage = prototype == null ? new Page(this) : new Page(this, prototype);
			ActiveView = new View2D(this) { Page = ActivePage };
		}

		public string FileName { get; private set; } = "";
		public string FilePath => string.IsNullOrEmpty(FileName) ? "" : Path.GetDirectoryName(FileName);
		public Page ActivePage { get; set; }
		public View ActiveView { get; }
		public IEnumerable<View> Views => new[] { ActiveView };
		public Selection Selection { get; } = new Selection();
		public Layer DefaultLayer { get; }
		public IReadOnlyCollection<Plugin> AttachedPlugins => _plugins;

		public IEnumerable<Page> GetPages() => _objects.OfType<Page>().ToList();
		public IEnumerable<Layer> GetLayers() => _layers.ToList();
		public List<Area> GetAreas() => _objects.OfType<Area>().ToList();
		public IEnumerable<Outline> GetOutlines() => _objects.OfType<Outline>().ToList();
		public IEnumerable<Text> GetTexts() => _objects.OfType<Text>().ToList();
		public IEnumerable<ProductStructure> GetProductStructures() => _structures.ToList();
		public ModelObject GetObjectById(ObjectId id) => _objects.FirstOrDefault(o => o.ObjectId == id);

		public void BeginChanges(string name) { }
		public void EndChanges() { }
		public void AttachPlugin(Plugin plugin) => _plugins.Add(plugin);

		/// <summary>Keeps the document under its full path for OpenDocument and writes a small marker file there.</summary>
		public void SaveAs(string path)
		{
			FileName = Path.GetFullPath(path);
			File.WriteAllText(FileName, "Stand-in CAD document; the drawing lives only in memory.\n");
			Application.Register(this, FileName);
		}

		public void Close()
		{
			if (FragmentOpenings > 0)
				FragmentOpenings--;
			else if (Application.ActiveDocument == this)
				Application.ActiveDocument = null;
		}

		public void Dispose() => Close();

		internal void Add(ModelObject obj) => _objects.Add(obj);
		internal void Add(Layer layer) => _layers.Add(layer);
		internal void Add(ProductStructure structure) => _structures.Add(structure);
	}

	public class ModelObject
	{
		static uint _lastId;
		readonly List<ParentObject> _parents = new List<ParentObject>();

		public ModelObject(Document document)
		{
			Document = document;
			ObjectId = (ObjectId)(++_lastId);
			document?.Add(this);
		}

		public ObjectId ObjectId { get; }
		public Document Document { get; }
		public ObjectType GroupType { get; set; }
		public IEnumerable<ParentObject> Parents => _parents;

		public virtual double? GetRealProperty(string name) => null;
	}

	public class ParentObject
	{
		public ParentObject(ModelObject obj) => Object = obj;
		public ModelObject Object { get; }
	}

	public struct ObjectId : IEquatable<ObjectId>
	{
		readonly uint _value;

		ObjectId(uint value) => _value = value;

		public static implicit operator uint(ObjectId id) => id._value;
		public static explicit operator ObjectId(uint value) => new ObjectId(value);
		public static bool operator ==(ObjectId a, ObjectId b) => a._value == b._value;
		public static bool operator !=(ObjectId a, ObjectId b) => a._value != b._value;
		public bool Equals(ObjectId other) => _value == other._value;
		public override bool Equals(object obj) => obj is ObjectId id && Equals(id);
		public override int GetHashCode() => (int)_value;
		public override string ToString() => _value.ToString();
	}

	public enum ObjectType { Unknown, Area, AreaLabel, Projection }

	public class Parameter
	{
		public Parameter(double value) => Value = value;
		public double Value { get; set; }
		public int IntValue => (int)Value;
		public static implicit operator Parameter(double value) => new Parameter(value);
	}

	public class Page : ModelObject
	{
		internal Page(Document document) : base(document)
		{
			Rectangle = new Drawing.Rectangle(0, 0, Properties.Paper.XH.Value, Properties.Paper.YH.Value);
		}

		internal Page(Document document, Page source) : base(document)
		{
			var from = source.Properties.Paper;
			var to = Properties.Paper;
			to.Measure = from.Measure;
			to.XH = from.XH.Value;
			to.YH = from.YH.Value;
			to.XL = from.XL.Value;
			to.YL = from.YL.Value;
			Scale = source.Scale.Value;
			Rectangle = source.Rectangle;
			FontStyle.CopyFrom(source.FontStyle);
		}

		/// <summary>A new page of the same document with the same settings.</summary>
		public Page(Page source) : this(source.Document, source) { }

		public PageProperties Properties { get; } = new PageProperties();
		public Parameter Scale { get; set; } = 1.0;
		public Drawing.Rectangle Rectangle { get; set; }
		public FontStyle FontStyle { get; } = FontStyle.PageDefault();
	}

	public class PageProperties
	{
		public Paper Paper { get; } = new Paper();
	}

	/// <summary>Paper size XH x YH (A4 landscape by default) and the offset XL, YL of its drawing origin.</summary>
	public class Paper
	{
		public Configuration.Units Measure { get; set; } = Configuration.Units.Millimeter;
		public Parameter XH { get; set; } = 297.0;
		public Parameter YH { get; set; } = 210.0;
		public Parameter XL { get; set; } = 0.0;
		public Parameter YL { get; set; } = 0.0;
	}

	public class Layer
	{
		public Layer(Document document) { Document = document; document.Add(this); }

		public Document Document { get; }
		public string Name { get; set; }
	}

	public class Variable : ModelObject
	{
		public Variable(Document document, string name, string expression) : base(document) => (Name, Expression) = (name, expression);

		public string Name { get; set; }
		public string Expression { get; set; }
	}

	public class ModelObjectGroup : ModelObject
	{
		readonly List<ModelObject> _objects = new List<ModelObject>();

		public ModelObjectGroup(Document document, string name) : base(document) => Name = name;

		public string Name { get; set; }
		public IReadOnlyList<ModelObject> Objects => _objects;

		public void Add(ModelObject obj) => _objects.Add(obj);
	}

	public class View
	{
		internal View(Document document) => Document = document;
		public Document Document { get; }
	}

	public class View2D : View
	{
		internal View2D(Document document) : base(document) { }
		public Page Page { get; set; }
		public Drawing.Rectangle ZoomRectangle { get; set; }
	}

	/// <summary>The host puts objects in with Add; the plug-in reads them.</summary>
	public class Selection
	{
		readonly List<ModelObject> _objects = new List<ModelObject>();

		public int GetSize() => _objects.Count;
		public ModelObject GetAt(int index) => _objects[index];
		public IEnumerable<ModelObject> GetAllObjects() => _objects.ToList();
		public void Add(ModelObject obj) => _objects.Add(obj);
		public void Clear() => _objects.Clear();
	}

	public class ProductStructure
	{
		readonly Scheme _scheme;
		readonly List<RowElement> _rows = new List<RowElement>();

		public ProductStructure(Document document, Scheme scheme)
		{
			(Document, _scheme) = (document, scheme);
			document.Add(this);
		}

		public Document Document { get; }
		public Guid SchemeId => _scheme.UID;

		public Scheme GetScheme() => _scheme;
		public IEnumerable<RowElement> GetAllRowElements() => _rows.ToList();

		internal void Add(RowElement row) => _rows.Add(row);

		public class Scheme
		{
			public Scheme(Guid uid, IEnumerable<ParameterDescriptor> parameters) { UID = uid; Parameters = parameters.ToList(); }

			public Guid UID { get; }
			public IEnumerable<ParameterDescriptor> Parameters { get; }
		}

		public class ParameterDescriptor
		{
			public ParameterDescriptor(Guid uid) => UID = uid;
			public Guid UID { get; }
		}

		public class ParameterValue
		{
			public object Value { get; set; }
		}
	}

	public class RowElement : ModelObject
	{
		readonly Dictionary<ProductStructure.ParameterDescriptor, ProductStructure.ParameterValue> _values =
			new Dictionary<ProductStructure.ParameterDescriptor, ProductStructure.ParameterValue>();

		public RowElement(ProductStructure structure, Guid uid) : base(structure.Document) { UID = uid; structure.Add(this); }

		public Guid UID { get; }
		public Fragment SourceFragmentFirstLevel { get; set; }

		/// <summary>The row's cell for a parameter; set its Value to fill it.</summary>
		public ProductStructure.ParameterValue this[ProductStructure.ParameterDescriptor parameter]
		{
			get
			{
				if (!_values.TryGetValue(parameter, out var value))
					_values[parameter] = value = new ProductStructure.ParameterValue();
				return value;
			}
		}
	}

	/// <summary>An inserted part: a link to a saved document.</summary>
	public class Fragment : ModelObject
	{
		public Fragment(Document document, string filePath) : base(document) => FilePath = filePath;

		public string FilePath { get; }

		public Document OpenPart(OpenPartOptions options) => Application.OpenFragmentDocument(FilePath, !options.DontShowDocument, false);

		public class OpenPartOptions
		{
			public bool DontShowDocument { get; set; }
			public bool QuietMode { get; set; }
			public bool SaveDocument { get; set; }
			public bool SubstituteGeometry { get; set; }
			public bool SubstituteStatus { get; set; }
			public bool SubstituteVariables { get; set; }
			public string DocumentPath { get; set; }
		}
	}
}

// Namespaces the project imports; the stand-in has nothing in them.
namespace SelroLia.Model.Data { internal static class Placeholder { } }
namespace SelroLia.Model.Model3D { internal static class Placeholder { } }
namespace SelroLia.Model.Geometry { internal static class Placeholder { } }
