/*
 * Search home data for one city: its events grouped by category.
 */
using System.Collections.Generic;

namespace MibeBex.Models
{
    public class SearchEventHomeModel
    {
        public CityModel City { get; set; }
        public List<SearchEventsInCategoryModel> EventsInCategoryList { get; set; }
    }
}
