using ABM_RTP_Common.Common.Extension;

namespace DrateVex.Interface.LabelPrinting
{
    /// <summary>
    /// Enumeration of the different label printing types that
    /// are recognized by the application.
    /// 
    /// The following descriptions is being taken from an attribute
    /// which is associated with every enumeration item.
    /// </summary>
    public enum PrintLabelTypes
    {
        // 0
        [EnumDescription("Invoked from the item enquiry screen")]
        OnPrintItemLabel,

        // 1
        [EnumDescription("Invoked from the item enquiry screen")]
        OnPrintItemInventoryLabel,

        // 2
        [EnumDescription("Invoked from the item enquiry screen")]
        OnPrintItemPallet,

        // 3
        [EnumDescription("Invoked from the location screen")]
        OnPrintLocationLabel,

        // 4
        [EnumDescription("Invoked before receiving a purchase order")]
        OnPrintBeforeReceivingItems,

        // 5
        [EnumDescription("Invoked after receiving a purchase order")]
        OnPrintAfterReceivingItems,

        // 6
        [EnumDescription("Invoked from the receive screen")]
        OnPrintPurchaseOrder,

        // 7
        [EnumDescription("Invoked before picking a sales order (Pick And Pack)")]
        OnPrintBeforePickAndPack,

        // 8
        [EnumDescription("Invoked after picking a sales order (Pick And Pack)")]
        OnPrintAfterPickAndPack,

        // 9
        [EnumDescription("Invoked from the dispatch screen")]
        OnPrintSalesOrder,

        // 10
        [EnumDescription("Invoked before picking a sales order (Pick And Store)")]
        OnPrintBeforePickAndStore,

        // 11
        [EnumDescription("Invoked after picking a sales order (Pick And Store)")]
        OnPrintAfterPickAndStore,

        // 12
        [EnumDescription("Invoked before picking consolidated orders")]
        OnPrintBeforeConsolidatingOrders,

        // 13
        [EnumDescription("Invoked before receiving a shipment (Import Costing)")]
        OnPrintBeforeImportCostingReceival,

        // 14
        [EnumDescription("Invoked after receiving a shipment (Import Costing)")]
        OnPrintAfterImportCostingReceival,

        // 15
        [EnumDescription("Invoked after checking a sales order (Pick And Store)")]
        OnPrintAfterCheckAndComplete
    }
}
