using System.Runtime.InteropServices;

namespace FREngine
{
    [TypeIdentifier("12000000-0000-1056-976e-008048d53ae3", "FREngine.RotationTypeEnum")]
    public enum RotationTypeEnum
    {
        /// <summary>
        /// -1 marks a rotation that was not determined. The values 0 to 3 are the defined
        /// orientations.
        /// </summary>
        RT_UnknownRotation = -1,
        RT_NoRotation = 0,
        RT_Clockwise = 1,
        RT_Counterclockwise = 2,
        RT_Upsidedown = 3
    }
}
