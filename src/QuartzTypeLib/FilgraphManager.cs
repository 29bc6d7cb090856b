using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    /// <summary>
    /// The DirectShow filter graph; new FilgraphManager() creates CLSID_FilterGraph through its
    /// CoClass and hands back its IMediaControl.
    /// </summary>
    [ComImport]
    [Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770")]
    [CoClass(typeof(FilgraphManagerClass))]
    public interface FilgraphManager : IMediaControl
    {
    }

    [ComImport]
    [Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FilgraphManagerClass
    {
    }
}
