using System;
using System.Collections.Generic;
using System.IO;

namespace BrameVel.Spider.DB
{
    /// <summary>
    /// Saved items of one kind, kept in one file of the projects folder. Every call reads the
    /// file, so a fetched item is always the stored one, never an edited copy in memory.
    /// </summary>
    internal class ItemStore<T> where T : class
    {
        private readonly string fileName;
        private readonly Func<T, int> getId;
        private readonly Action<T, int> setId;
        private readonly Action<T> onLoaded;
        private readonly object sync = new object();
        private string file;
        private bool readOnly;

        internal ItemStore(string fileName, Func<T, int> getId, Action<T, int> setId, Action<T> onLoaded)
        {
            this.fileName = fileName;
            this.getId = getId;
            this.setId = setId;
            this.onLoaded = onLoaded;
        }

        /// <summary>
        /// Opens the file in the folder: for writing, creating it if missing and bringing an older
        /// format up to date; read-only, only reading it (a missing file holds no items). False when
        /// that cannot be done.
        /// </summary>
        internal bool Init(string folder, bool readOnly)
        {
            string path = XmlFileStore.GetFullPath(folder, fileName);
            lock (sync)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        int? version = XmlFileStore.ReadFormatVersion(path);
                        if (version == null || version > XmlFileStore.CurrentFormatVersion)
                        {
                            return false;
                        }
                        var content = XmlFileStore.Read<StoredItems<T>>(path);
                        if (!readOnly && version < XmlFileStore.CurrentFormatVersion)
                        {
                            content.FormatVersion = XmlFileStore.CurrentFormatVersion;
                            XmlFileStore.Write(path, content);
                        }
                    }
                    else if (!readOnly)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        XmlFileStore.Write(path, new StoredItems<T> { FormatVersion = XmlFileStore.CurrentFormatVersion });
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return false;
                }
                file = path;
                this.readOnly = readOnly;
                return true;
            }
        }

        internal IList<T> GetAll()
        {
            lock (sync)
            {
                return Load().Items;
            }
        }

        /// <summary>
        /// The stored item with the id, or null.
        /// </summary>
        internal T Fetch(int id)
        {
            lock (sync)
            {
                return Load().Items.Find(x => getId(x) == id);
            }
        }

        /// <summary>
        /// Adds the item, giving it an id, or replaces the stored one with its id.
        /// </summary>
        internal void Store(T item)
        {
            lock (sync)
            {
                var content = LoadForWriting();
                int index = content.Items.FindIndex(x => getId(x) == getId(item));
                if (getId(item) == 0 || index < 0)
                {
                    if (getId(item) == 0)
                    {
                        setId(item, ++content.LastId);
                    }
                    content.Items.Add(item);
                }
                else
                {
                    content.Items[index] = item;
                }
                XmlFileStore.Write(file, content);
            }
        }

        internal void Remove(T item)
        {
            lock (sync)
            {
                var content = LoadForWriting();
                content.Items.RemoveAll(x => getId(x) == getId(item));
                XmlFileStore.Write(file, content);
            }
        }

        private StoredItems<T> LoadForWriting()
        {
            if (file != null && readOnly)
            {
                throw new InvalidOperationException(string.Format(LocStrings.Culture, LocStrings.StorageOpenedReadOnly, file));
            }
            return Load();
        }

        private StoredItems<T> Load()
        {
            if (file == null)
            {
                throw new InvalidOperationException(LocStrings.StorageNotInitialized);
            }
            var content = File.Exists(file) ? XmlFileStore.Read<StoredItems<T>>(file) : new StoredItems<T>();
            content.FormatVersion = XmlFileStore.CurrentFormatVersion;
            content.Items.ForEach(onLoaded);
            return content;
        }
    }
}
