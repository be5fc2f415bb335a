/*
 * Sorts each PrintLabelTypes value into one of four static arrays, so a caller can find a print
 * event's label group by checking which array contains it.
 */
namespace DrateVex.Interface.LabelPrinting
{
    /// <summary>
    /// All sixteen enum values appear in exactly one array, and OnPrintItemPallet sits in the
    /// pallet group with the order events rather than with the item labels; a new enum value
    /// belongs to no group until it is added here.
    /// </summary>
    public static class PrintLabelTypesMapping
    {
        /// <summary>
        /// Item labels group
        /// </summary>
        public static PrintLabelTypes[] ItemLables = new[]
        {
            PrintLabelTypes.OnPrintItemLabel
        };
        /// <summary>
        /// Item inventory labels
        /// </summary>
        public static PrintLabelTypes[] InventoryLables = new[]
        {
            PrintLabelTypes.OnPrintItemInventoryLabel
        };

        /// <summary>
        /// Location labels group
        /// </summary>
        public static PrintLabelTypes[] LocationLables = new[]
        {
            PrintLabelTypes.OnPrintLocationLabel
        };

        /// <summary>
        /// Order labels group
        /// </summary>
        public static PrintLabelTypes[] PalletLables = new[]
        {
            PrintLabelTypes.OnPrintItemPallet,
            PrintLabelTypes.OnPrintAfterReceivingItems,
            PrintLabelTypes.OnPrintBeforeReceivingItems,
            PrintLabelTypes.OnPrintPurchaseOrder,
            PrintLabelTypes.OnPrintAfterPickAndPack,
            PrintLabelTypes.OnPrintBeforePickAndPack,
            PrintLabelTypes.OnPrintSalesOrder,
            PrintLabelTypes.OnPrintAfterPickAndStore,
            PrintLabelTypes.OnPrintBeforePickAndStore,
            PrintLabelTypes.OnPrintAfterCheckAndComplete,
            PrintLabelTypes.OnPrintBeforeConsolidatingOrders,
            PrintLabelTypes.OnPrintBeforeImportCostingReceival,
            PrintLabelTypes.OnPrintAfterImportCostingReceival
        };

    }
}
