using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [TypeIdentifier]
    [ComImport]
    [Guid("56A868C0-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaEventEx
    {
    }
}
