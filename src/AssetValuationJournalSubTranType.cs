/*
 * Five enum labels, implicitly numbered 0 through 4, with Null last.
 */
namespace Welririx.AssetManagement.AssetValuation
{
    enum AssetValuationJournalSubTranType
    {
        AssetCost,
        AccumulatedDepreciation,
        DisposalValue,
        RevalGrossAccumulatedDepreciation,
        Null
    }
}
