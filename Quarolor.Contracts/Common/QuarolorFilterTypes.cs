/*
 * Numbers the filter kinds, matching AddQuarolorFilterDTO's QuarolorFilterType values.
 */
namespace Quarolor.Contracts.Common.BeautyContent
{
    public enum QuarolorFilterTypes
    {
        Category = 1,
        City = 2
    }
}
