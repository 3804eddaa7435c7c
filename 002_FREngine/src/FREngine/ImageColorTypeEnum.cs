using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// The TypeIdentifier scope and name tie this embedded enum to the engine's type library, so
    /// the names must stay as they are.
    /// </summary>
    [TypeIdentifier("12000000-0000-1056-976e-008048d53ae3", "FREngine.ImageColorTypeEnum")]
    public enum ImageColorTypeEnum
    {
        ICT_BlackWhite,
        ICT_Gray,
        ICT_Color
    }

}
