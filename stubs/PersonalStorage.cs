// Stand-in for Aspose.Email's PST reader, which no registry here serves. The "PST" is a plain XML
// file that stands for a .pst; README.md gives its format.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// A stand-in PST file: its root element is the root folder.
    /// </summary>
    public sealed class PersonalStorage
    {
        private PersonalStorage(XElement root)
        {
            this.RootFolder = new FolderInfo(root);
        }

        public FolderInfo RootFolder { get; }

        public static PersonalStorage FromFile(string path)
        {
            return new PersonalStorage(XDocument.Load(path).Root);
        }
    }

    /// <summary>
    /// A folder element: its name and class attributes, its message and folder children.
    /// </summary>
    public sealed class FolderInfo
    {
        private readonly XElement element;

        internal FolderInfo(XElement element)
        {
            this.element = element;
        }

        public string DisplayName => (string)this.element.Attribute("name");

        /// <summary>
        /// The folder's place in the file, as the index among its siblings at each level, so the
        /// same file always gives the same id.
        /// </summary>
        public string EntryIdString => string.Join(".", this.element.AncestorsAndSelf().Reverse().Select(e => e.ElementsBeforeSelf().Count()));

        public string ContainerClass => (string)this.element.Attribute("class");

        public int ContentCount => this.element.Elements("message").Count();

        public bool HasSubFolders => this.element.Elements("folder").Any();

        public IList<FolderInfo> GetSubFolders()
        {
            return this.element.Elements("folder").Select(e => new FolderInfo(e)).ToList();
        }

        public IEnumerable<MapiMessage> EnumerateMapiMessages()
        {
            return this.element.Elements("message").Select(e => new MapiMessage(e));
        }
    }
}
