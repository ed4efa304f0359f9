/*
 * An organizer with email and description, plus their latest events as name-and-email
 * SearchEventModel items.
 */
using System.Collections.Generic;

namespace MibeBex.Models.Search
{
    public class FavouriteOrganizerModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Description { get; set; }
        public List<SearchEventModel> LatestEvents { get; set; }
    }
}
