namespace patientcount.Controls
{
    /// <summary>
    /// An item of a FilterBox list: filter tells whether it matches the text typed so far, enter
    /// whether the text names it in full (a code typed or scanned).
    /// </summary>
    public interface filter
    {
        bool filter(string input);
        bool enter(string input);
    }
}
