/*
 * Enums for billing types, catalog categories and payment types. Billing values skip 4, so casting
 * 4 to BillingType gives no named member.
 */
namespace MimeBex.Models
{
    public enum BillingType
    {
        TM = 1,
        EventFlatRate = 2,
        PerPerformance = 3,
        AdditionalInch = 5,
        Seasonal = 6,
        TMSvcLevel = 7,
        NonBillable = 8
    }

    public enum CatalogCategory
    {
        Material = 1,
        Labor = 2,
        Equipment = 3,
        Rental = 4,
        Sub = 5,
        MiscFee = 6
    }

    public enum PaymentType
    {
        TMPayment = 0,
        ServicePerformancePayment = 1
    }
}
