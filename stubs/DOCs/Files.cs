// Stand-in for the PLM server's client API (not the real thing): the file archive, kept in a temp folder.
using System;
using System.IO;
using System.Linq;
using SelroLia.DOCs.Model.References;

namespace SelroLia.DOCs.Model.References.Files
{
    /// <summary>
    /// Stored file contents lie in FilesFolder\store, local copies in FilesFolder\local\&lt;server path&gt;.
    /// </summary>
    public class FileReference : Reference
    {
        public FileReference(ServerConnection connection) : base(connection, typeof(FileObject), true) { }

        /// <summary>Gives the folder with this server path ('\'-separated); a new folder stays checked out until CheckIn.</summary>
        public FolderObject CreatePath(string path)
        {
            var folder = Server.Objects.OfType<FolderObject>().FirstOrDefault(f => f.Name == path);
            if (folder == null)
            {
                folder = new FolderObject { Name = path, LockState = ReferenceObjectLockState.LockedByMe };
                Server.Objects.Add(folder);
            }
            folder.GetHeadRevision();
            return folder;
        }

        /// <summary>Stores a local file in the folder; its local copy is folder.LocalPath\name.</summary>
        public FileObject AddFile(string path, FolderObject folder)
        {
            var file = new FileObject { Name = Path.GetFileName(path), Folder = folder };
            Directory.CreateDirectory(folder.LocalPath);
            if (!string.Equals(Path.GetFullPath(path), Path.GetFullPath(file.LocalPath)))
                File.Copy(path, file.LocalPath, true);
            Directory.CreateDirectory(Path.GetDirectoryName(file.StoredPath));
            File.Copy(file.LocalPath, file.StoredPath, true);
            Server.Objects.Add(file);
            return file;
        }
    }

    public class FolderObject : ReferenceObject
    {
        internal FolderObject() : base(new FileReference(null)) { }

        public string LocalPath => Path.Combine(Server.FilesFolder, "local", Name.Replace('\\', Path.DirectorySeparatorChar));

        /// <summary>Creates the local folder and fetches the stored files in it.</summary>
        public void GetHeadRevision()
        {
            Directory.CreateDirectory(LocalPath);
            foreach (var file in Server.Objects.OfType<FileObject>().Where(f => f.Folder == this))
                file.GetHeadRevision();
        }
    }

    public class FileObject : ReferenceObject
    {
        internal FileObject() : base(new FileReference(null)) { }

        internal FolderObject Folder;

        public string LocalPath => Path.Combine(Folder.LocalPath, Name);

        internal string StoredPath => Path.Combine(Server.FilesFolder, "store", SystemFields.Guid.ToString("N"));

        /// <summary>Copies the stored content to LocalPath.</summary>
        public void GetHeadRevision()
        {
            Directory.CreateDirectory(Folder.LocalPath);
            File.Copy(StoredPath, LocalPath, true);
        }
    }
}
