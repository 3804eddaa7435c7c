/*
 * COM collection of integers, filled with Add and cleared with DeleteAll; its items are read by
 * enumerating it through IEnumerable.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace FREngine
{
    [ComImport]
    [DefaultMember("Element")]
    [Guid("12001053-0000-1056-976E-008048D53AE3")]
    public interface IIntsCollection : IEnumerable
    {
        [DispId(6)]
        void Add([In] int Value);

        [DispId(8)]
        void DeleteAll();
    }

}
