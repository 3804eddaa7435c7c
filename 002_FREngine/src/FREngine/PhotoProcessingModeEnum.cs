using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// Values are implicit from 0, so the declaration order must be kept.
    /// </summary>
    [TypeIdentifier("12000000-0000-1056-976e-008048d53ae3", "FREngine.PhotoProcessingModeEnum")]
    public enum PhotoProcessingModeEnum
    {
        PPM_TreatAsPhoto,
        PPM_TreatAsNonPhoto,
        PPM_Auto
    }
}
