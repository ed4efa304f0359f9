/*
 * One category, together with the search events listed under it.
 */
using System.Collections.Generic;

namespace MibeBex.Models
{
    public class SearchEventsInCategoryModel
    {
        public CategoryModel Category { get; set; }
        public List<SearchEventModel> EventList { get; set; }
    }
}
