// Stand-in for phone namespaces that src/ names only in using lines. A namespace with no types is
// seen only in the compilation that declares it, so src/LineDrawPuzzle.csproj compiles this file.
namespace System.Windows.Documents { }
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Threading { }
namespace Microsoft.Phone.Tasks { }
