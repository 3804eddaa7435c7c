/*
 * Explicit codes: -1 marks an unknown rotation, and 0 to 3 mark the known cases.
 */
using System.Runtime.InteropServices;

namespace FREngine
{
    public enum RotationTypeEnum
    {
        RT_UnknownRotation = -1,
        RT_NoRotation = 0,
        RT_Clockwise = 1,
        RT_Counterclockwise = 2,
        RT_Upsidedown = 3
    }
}
