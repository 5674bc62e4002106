/*
 * One option: an Id string paired with a Content string.
 */
namespace LorraRo.Models
{
    public class RadioButtonContent
    {
        public string Id { get; set; }
        public string Content { get; set; }
    }
}
