using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// The values are implicit, so TSPV_Yes is 0 and TSPV_Auto is 2.
    /// </summary>
    [TypeIdentifier("12000000-0000-1056-976e-008048d53ae3", "FREngine.ThreeStatePropertyValueEnum")]
    public enum ThreeStatePropertyValueEnum
    {
        TSPV_Yes,
        TSPV_No,
        TSPV_Auto
    }
}
