namespace Quarolor.Contracts.DataTransferObjects.QuarolorFilter
{
    /// <summary>
    /// Replaces the user's filter of one type (1 categories, 2 cities) with the given ids.
    /// </summary>
    public class AddQuarolorFilterDTO
    {
        public int QuarolorFilterType { get; set; }
        public int[] QuarolorFilterId { get; set; }
    }

    public class QuarolorFilterDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string Explanation { get; set; }
        public bool IsSelected { get; set; }
    }
}
