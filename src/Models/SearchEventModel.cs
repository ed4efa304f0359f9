/*
 * An event in search results, carried only as a name and an email.
 */
namespace MibeBex.Models
{
    public class SearchEventModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
