/*
 * A category that carries only its name; EventModel refers to it.
 */
namespace MibeBex.Models
{
    public class CategoryModel
    {
        public string Name { get; set; }
    }
}
