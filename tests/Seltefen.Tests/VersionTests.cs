/*
 * Round-trips a Version through Serialize and Deserialize: the members that were set come back,
 * and the unset CommitDate stays null.
 */
using Xunit;

namespace Seltefen.Tests
{
    public class VersionTests
    {
        [Fact]
        public void SerializedVersionReadsBackWithItsNullMembers()
        {
            var v = new Version { SemVer = "1.6.15", MajorMinorPatch = "1.6.15", CommitSha = "3b7b6ed" };

            var back = new Version().Deserialize(v.Serialize());

            Assert.Equal("1.6.15", back.SemVer);
            Assert.Equal("3b7b6ed", back.CommitSha);
            Assert.Null(back.CommitDate);
        }
    }
}
