/*
 * Expects IsCanUse to report false when no dongle library is available.
 */
using EncrypDog.PublicClass;
using Xunit;

namespace RoadSectionDesign.Tests
{
    public class EncrypDogTests
    {
        [Fact]
        public void NoDongleLibraryMeansNoLicence()
        {
            Assert.False(new EncrpyDogMethod().IsCanUse());
        }
    }
}
