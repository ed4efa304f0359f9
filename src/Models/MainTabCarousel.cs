/*
 * A carousel item: an image address and a name.
 */
namespace MibeBex.Models
{
    public class MainTabCarousel
    {
        public string ImageUrl { get; set; }
        public string Name { get; set; }
    }
}
