using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// The names and their order must stay as they are in the engine's type library.
    /// </summary>
    public enum ImageColorTypeEnum
    {
        ICT_BlackWhite,
        ICT_Gray,
        ICT_Color
    }

}
