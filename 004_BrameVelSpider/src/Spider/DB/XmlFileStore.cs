using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BrameVel.Spider.Exceptions;

namespace BrameVel.Spider.DB
{
    /// <summary>
    /// The content of a project's file: its sessions with their pages.
    /// </summary>
    [XmlRoot("Project")]
    public class ProjectFile
    {
        public ProjectFile()
        {
            Sessions = new List<Entities.CrawlingSession>();
        }

        [XmlAttribute]
        public int FormatVersion { get; set; }

        public int LastSessionId { get; set; }

        public List<Entities.CrawlingSession> Sessions { get; set; }
    }

    /// <summary>
    /// The content of a file of saved items (custom filters, expression sets).
    /// </summary>
    public class StoredItems<T>
    {
        public StoredItems()
        {
            Items = new List<T>();
        }

        [XmlAttribute]
        public int FormatVersion { get; set; }

        public int LastId { get; set; }

        public List<T> Items { get; set; }
    }

    /// <summary>
    /// Reads and writes the storage's XML files. Each file's root carries the format version it
    /// was written in; text is written so that control characters and line ends read back as
    /// they were.
    /// </summary>
    internal static class XmlFileStore
    {
        /// <summary>
        /// The format the files are written in. Files of an older version are read and written
        /// again in this one.
        /// </summary>
        internal const int CurrentFormatVersion = 2;

        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// The full path of a file, refusing one the file system does not accept.
        /// </summary>
        internal static string GetFullPath(string folder, string fileName)
        {
            try
            {
                if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ArgumentException(fileName);
                }
                return Path.GetFullPath(Path.Combine(folder, fileName));
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                throw new NotSupportedProjectFilePathException(Path.Combine(folder ?? string.Empty, fileName ?? string.Empty), e);
            }
        }

        /// <summary>
        /// The format version on the root of a file, or null when the file is not one of ours.
        /// </summary>
        internal static int? ReadFormatVersion(string file)
        {
            try
            {
                using (var reader = XmlReader.Create(file, ReaderSettings))
                {
                    reader.MoveToContent();
                    int version;
                    return int.TryParse(reader.GetAttribute("FormatVersion"), out version) ? version : (int?)null;
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }

        internal static T Read<T>(string file)
        {
            using (var reader = XmlReader.Create(file, ReaderSettings))
            {
                try
                {
                    return (T)GetSerializer(typeof(T)).Deserialize(reader);
                }
                catch (InvalidOperationException e)
                {
                    throw new IOException(string.Format(LocStrings.Culture, LocStrings.UnreadableStorageFile, file), e);
                }
            }
        }

        /// <summary>
        /// Writes to a temporary file first, so that a failed write leaves the old file whole.
        /// </summary>
        internal static void Write<T>(string file, T content)
        {
            string tmp = file + ".tmp";
            var settings = new XmlWriterSettings { Indent = true, CheckCharacters = false, NewLineHandling = NewLineHandling.Entitize };
            using (var writer = XmlWriter.Create(tmp, settings))
            {
                GetSerializer(typeof(T)).Serialize(writer, content);
            }
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            File.Move(tmp, file);
        }

        private static XmlReaderSettings ReaderSettings
        {
            get { return new XmlReaderSettings { CheckCharacters = false }; }
        }

        private static XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers[type] = serializer;
                }
                return serializer;
            }
        }
    }
}
