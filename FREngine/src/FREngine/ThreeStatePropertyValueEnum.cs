/*
 * Implicit values from zero: TSPV_Yes is 0, TSPV_No 1, TSPV_Auto 2.
 */
using System.Runtime.InteropServices;

namespace FREngine
{
    public enum ThreeStatePropertyValueEnum
    {
        TSPV_Yes,
        TSPV_No,
        TSPV_Auto
    }
}
