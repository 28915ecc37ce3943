/*
 * Implementers supply a single parameterless, void Renew method for callers to invoke.
 */
namespace RoadSectionDesign.Helper
{
    public interface CreateNew
    {
        void Renew();
    }
}
