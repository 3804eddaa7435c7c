/*
 * Implicit values in declaration order: PPM_TreatAsPhoto is 0, PPM_Auto is 2.
 */
using System.Runtime.InteropServices;

namespace FREngine
{
    public enum PhotoProcessingModeEnum
    {
        PPM_TreatAsPhoto,
        PPM_TreatAsNonPhoto,
        PPM_Auto
    }
}
