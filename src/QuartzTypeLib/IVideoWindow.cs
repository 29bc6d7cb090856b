using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [TypeIdentifier]
    [ComImport]
    [Guid("56A868B4-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IVideoWindow
    {
    }
}
