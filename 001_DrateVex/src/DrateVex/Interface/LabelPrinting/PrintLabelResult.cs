namespace DrateVex.Interface.LabelPrinting
{
    /// <summary>
    /// Result text is classified by which of these prefixes it begins with.
    /// </summary>
    public static class PrintLabelResult
    {
        // Error can start with this.
        public const string ERROR = "ERR:";

        // OK can start with this.
        public const string SUCCESS = "OK:";

        // Indicates that template is just a list on multi templates.
        public const string SELECT_TEMPLATE = "SELECT_TEMPLATE:";

    }
}
