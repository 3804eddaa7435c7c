namespace FREngine
{
    /// <summary>
    /// No member of it is called, so none is declared.
    /// </summary>
    public interface PrepareImageMode
    {
    }
}
