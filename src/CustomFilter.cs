namespace RenbeRix
{
    /// <summary>
    /// The custom filter: export clears its restore flag so that no old filter comes back.
    /// </summary>
    public class CustomFilter
    {
        public static bool m_RestoreFilter;
    }
}
