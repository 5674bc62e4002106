/*
 * A request type with no members, so it carries no data.
 */
namespace LorraRo.RequestModels
{
    public class GetStaticTranslationsRequest
    {
    }
}
