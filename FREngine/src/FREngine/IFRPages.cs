namespace FREngine
{
    public interface IFRPages
    {
        /// <summary>
        /// Index starts at 0, in the order the pages were added.
        /// </summary>
        IFRPage Item(int Index);
    }
}
