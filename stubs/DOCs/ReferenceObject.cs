// Stand-in for the PLM server's client API (not the real thing): objects, references and their structure.
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.DOCs.Model.References;
using SelroLia.DOCs.Model.Search;
using SelroLia.DOCs.Model.Structure;

namespace SelroLia.DOCs.Model
{
    using System.Reflection;

    public enum ReferenceObjectLockState
    {
        NotLocked,
        LockedByMe,
        LockedByOtherUser,
        LockedByAnotherProcess
    }

    public class SystemFields
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
    }

    /// <summary>
    /// An object is stored once it is in Server.Objects. Objects made by CreateReferenceObject start in
    /// changing state and are stored by EndChanges (their own, or that of an object whose SaveSet holds them).
    /// </summary>
    public abstract class ReferenceObject
    {
        private string _name;
        private Dictionary<FieldInfo, object> _saved;
        private bool _deleteOnCheckIn;

        protected ReferenceObject(Reference reference) { Reference = reference; }

        public Reference Reference { get; }
        public SystemFields SystemFields { get; } = new SystemFields();
        public string Name { get => _name; set => _name = value; }
        public ReferenceObjectLockState LockState { get; set; }
        public bool Changing { get; internal set; }
        public HashSet<ReferenceObject> SaveSet { get; private set; }

        /// <summary>Objects of references with a desktop are removed through check-out and check-in instead.</summary>
        public bool CanDelete => Server.Objects.Contains(this) && !Reference.ParameterGroup.SupportsDesktop
            && (LockState == ReferenceObjectLockState.NotLocked || LockState == ReferenceObjectLockState.LockedByMe);

        public void Delete()
        {
            if (!CanDelete)
                throw new InvalidOperationException($"'{this}' cannot be deleted.");
            Server.Objects.Remove(this);
        }

        public void BeginChanges(bool exclusive)
        {
            if (Changing)
                return;
            if (LockedByOthers)
                throw new InvalidOperationException($"'{this}' is locked.");
            _saved = Fields().ToDictionary(f => f, f => f.GetValue(this) is ReferenceObjectCollection c ? c.ToArray() : f.GetValue(this));
            Changing = true;
        }

        public void CreateSaveSet() => SaveSet = new HashSet<ReferenceObject>();

        /// <summary>Stores this object and the objects of its SaveSet.</summary>
        public void EndChanges()
        {
            if (!Changing)
                return;
            Changing = false;
            _saved = null;
            if (!Server.Objects.Contains(this))
                Server.Objects.Add(this);
            var set = SaveSet;
            SaveSet = null;
            if (set != null)
                foreach (var obj in set)
                    obj.EndChanges();
        }

        /// <summary>Restores the values (and linked objects) held at BeginChanges.</summary>
        public void CancelChanges()
        {
            if (_saved != null)
                foreach (var f in _saved)
                {
                    if (f.Value is ReferenceObject[] items)
                    {
                        var c = (ReferenceObjectCollection)f.Key.GetValue(this);
                        c.Clear();
                        c.AddRange(items);
                    }
                    else
                        f.Key.SetValue(this, f.Value);
                }
            _saved = null;
            SaveSet = null;
            Changing = false;
        }

        internal void CheckOut(bool forDelete)
        {
            if (LockedByOthers)
                throw new InvalidOperationException($"'{this}' is locked.");
            LockState = ReferenceObjectLockState.LockedByMe;
            _deleteOnCheckIn = forDelete;
        }

        /// <summary>Releases the lock; an object checked out for deletion is removed from the server.</summary>
        public void CheckIn(string comment)
        {
            if (LockState == ReferenceObjectLockState.LockedByOtherUser)
                throw new InvalidOperationException($"'{this}' is locked by another user.");
            if (_deleteOnCheckIn)
                Server.Objects.Remove(this);
            _deleteOnCheckIn = false;
            LockState = ReferenceObjectLockState.NotLocked;
        }

        public void UndoCheckOut()
        {
            _deleteOnCheckIn = false;
            LockState = ReferenceObjectLockState.NotLocked;
        }

        /// <summary>The value of a searchable parameter (see the FieldKeys of each object type).</summary>
        internal virtual object GetValue(Guid field) => null;

        public override string ToString() => Name;

        private bool LockedByOthers => LockState == ReferenceObjectLockState.LockedByOtherUser || LockState == ReferenceObjectLockState.LockedByAnotherProcess;

        private IEnumerable<FieldInfo> Fields()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = GetType(); t != typeof(ReferenceObject); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    yield return f;
            yield return typeof(ReferenceObject).GetField(nameof(_name), flags);
        }
    }
}

namespace SelroLia.DOCs.Model.References
{
    /// <summary>A reference holds the objects of one type; seen through a link it holds only the linked ones.</summary>
    public class Reference
    {
        private readonly Type _objectType;
        internal IEnumerable<ReferenceObject> Scope;

        protected Reference(ServerConnection connection, Type objectType, bool supportsDesktop, params Guid[] parameters)
        {
            _objectType = objectType;
            ParameterGroup = new ParameterGroup(supportsDesktop, parameters);
        }

        public ParameterGroup ParameterGroup { get; }

        public IEnumerable<ReferenceObject> Objects => (Scope ?? Server.Objects).Where(o => o.GetType() == _objectType).ToList();

        public ReferenceObject Find(Guid guid) => Objects.FirstOrDefault(o => o.SystemFields.Guid == guid);

        public IEnumerable<ReferenceObject> Find(ParameterInfo parameter, object value) => Find(parameter, ComparisonOperator.Equal, value);

        public IEnumerable<ReferenceObject> Find(ParameterInfo parameter, ComparisonOperator op, object value)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));
            return Objects.Where(o => Equals(o.GetValue(parameter.Guid), value)).ToList();
        }

        public ReferenceObject CreateReferenceObject()
        {
            var obj = (ReferenceObject)Activator.CreateInstance(_objectType, true);
            obj.Changing = true;
            return obj;
        }
    }

    /// <summary>Objects linked to an owner object.</summary>
    public class ReferenceObjectCollection : List<ReferenceObject>
    {
        internal ReferenceObjectCollection(Reference reference)
        {
            reference.Scope = this;
            Reference = reference;
        }

        public Reference Reference { get; }
    }
}

namespace SelroLia.DOCs.Model.Structure
{
    public class ParameterGroup
    {
        internal ParameterGroup(bool supportsDesktop, Guid[] parameters)
        {
            SupportsDesktop = supportsDesktop;
            Parameters = new ParameterCollection(parameters.Select(g => new ParameterInfo(g)).ToArray());
        }

        public bool SupportsDesktop { get; }
        public ParameterCollection Parameters { get; }
    }

    public class ParameterCollection
    {
        private readonly ParameterInfo[] _items;
        internal ParameterCollection(ParameterInfo[] items) { _items = items; }
        public ParameterInfo Find(Guid guid) => _items.FirstOrDefault(p => p.Guid == guid);
    }

    public class ParameterInfo
    {
        internal ParameterInfo(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }
}

namespace SelroLia.DOCs.Model.Desktop
{
    public static class Desktop
    {
        /// <summary>Locks the object for the current user; with forDelete its next CheckIn removes it.</summary>
        public static void CheckOut(ReferenceObject obj, bool forDelete) => obj.CheckOut(forDelete);
    }
}
