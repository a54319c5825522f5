// Stand-in for System.DirectoryServices.SearchResult (Windows ADSI): one object a search found,
// its loaded properties (names in lower case, always with adspath) and its ADsPath.
namespace System.DirectoryServices
{
    public class SearchResult
    {
        readonly DirectoryEntry root;

        internal SearchResult(DirectoryEntry root, string path, ResultPropertyCollection properties)
        {
            this.root = root;
            Path = path;
            Properties = properties;
        }

        public string Path { get; }

        public ResultPropertyCollection Properties { get; }

        /// <summary>The found object, bound with the search root's credentials.</summary>
        public DirectoryEntry GetDirectoryEntry()
        {
            return new DirectoryEntry(Path, root.Username, root.Password, root.AuthenticationType);
        }
    }
}
