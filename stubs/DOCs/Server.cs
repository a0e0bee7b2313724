// Stand-in for the PLM server's client API (not the real thing): the server and its data live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using SelroLia.DOCs.Model.Plugins;
using SelroLia.DOCs.Model.References;
using SelroLia.DOCs.Model.References.Files;
using SelroLia.DOCs.Model.References.Units;

namespace SelroLia.DOCs.Model
{
    /// <summary>
    /// The server's data: every stored reference object, and the folder for file contents and local copies.
    /// Tests and hosts fill Objects directly.
    /// </summary>
    public static class Server
    {
        public static bool Online = true;
        public static readonly List<ReferenceObject> Objects = new List<ReferenceObject>();
        public static string FilesFolder = Path.Combine(Path.GetTempPath(), "docs-standin-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>The connection the host application holds, if any.</summary>
    public static class ServerGateway
    {
        public static ServerConnection Connection { get; set; }
        public static bool IsConnected => Connection != null && Connection.IsConnected;
    }

    public class ServerConnection
    {
        private ServerConnection()
        {
            IsConnected = true;
            ReferenceCatalog = new ReferenceCatalog(this);
            References = new ServerReferences(this);
        }

        /// <summary>Returns null when the server is not reachable.</summary>
        public static ServerConnection Open(bool interactive, object owner) => Server.Online ? new ServerConnection() : null;

        public bool IsConnected { get; private set; }
        public ReferenceCatalog ReferenceCatalog { get; }
        public ServerReferences References { get; }

        public void Close() => IsConnected = false;
    }

    public class ServerReferences
    {
        private readonly ServerConnection _connection;
        internal ServerReferences(ServerConnection connection) { _connection = connection; }
        public UnitReference Units => new UnitReference(_connection);
    }

    public static class SpecialReference
    {
        public static readonly Guid Files = new Guid("d93473f8-6804-4208-ae9a-b62faedff8be");
    }

    public class ReferenceCatalog
    {
        private readonly ServerConnection _connection;
        internal ReferenceCatalog(ServerConnection connection) { _connection = connection; }

        /// <summary>Only the files reference is known here; other ids give null.</summary>
        public ReferenceInfo Find(Guid id) => id == SpecialReference.Files ? new ReferenceInfo(() => new FileReference(_connection)) : null;
    }

    public class ReferenceInfo
    {
        private readonly Func<Reference> _create;
        internal ReferenceInfo(Func<Reference> create) { _create = create; }
        public Reference CreateReference() => _create();
    }

    /// <summary>A string parameter value; it also reads and assigns as a plain string.</summary>
    public class StringValue
    {
        public string Value { get; set; }
        public static implicit operator string(StringValue v) => v?.Value;
        public static implicit operator StringValue(string s) => s == null ? null : new StringValue { Value = s };
        public override string ToString() => Value;
    }
}

namespace SelroLia.DOCs.Model.Classes
{
    public class ClassObject
    {
        public ClassObject(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }
}

namespace SelroLia.DOCs.Model.Plugins
{
    public interface IPluginLibrary
    {
        void RegisterPlugin();
    }
}

namespace SelroLia.DOCs.Model.Search
{
    public enum ComparisonOperator
    {
        Equal
    }
}

namespace SelroLia.DOCs.Nesting
{
    /// <summary>The server-side nesting plug-in; registration only marks it as present.</summary>
    public class PluginLibrary : IPluginLibrary
    {
        public static bool Registered { get; private set; }
        public void RegisterPlugin() => Registered = true;
    }
}
