/*
 * Checks the spot graph Map builds: that Initialize yields spots 1 to 23, that each path can be
 * walked back, and that calling Initialize again gives the same paths.
 */
using System.Linq;
using TomAndJerryGame.Class;
using Xunit;

namespace TomAndJerryGame.Tests
{
    public class MapTests
    {
        [Fact]
        public void EveryMoveCanBeWalkedBack()
        {
            Map.Initialize();
            Assert.Equal(Enumerable.Range(1, 23), Map.Items.Keys.OrderBy(spot => spot));
            foreach (var spot in Map.Items)
            {
                foreach (var path in spot.Value)
                {
                    // A step's target lists the start; a jump's landing lists the way back
                    // through the same middle spot.
                    Assert.Contains(Map.Items[path.First], back => back.First == spot.Key);
                    if (path.Second.HasValue)
                        Assert.Contains(Map.Items[path.Second.Value], back => back.First == path.First && back.Second == spot.Key);
                }
            }
        }

        [Fact]
        public void InitializeTwiceLeavesTheSpotsAsTheyWere()
        {
            Map.Initialize();
            // Paths are snapshotted as (First, Second) tuples, which compare by value; Path itself
            // has no equality override, so comparing the objects would only match identical
            // instances.
            var before = Map.Items.ToDictionary(spot => spot.Key, spot => spot.Value.Select(path => (path.First, path.Second)).ToList());
            Map.Initialize();
            // Repeated Initialize must neither add nor drop spots.
            Assert.Equal(23, Map.Items.Count);
            foreach (var spot in Map.Items)
                Assert.Equal(before[spot.Key], spot.Value.Select(path => (path.First, path.Second)));
        }
    }
}
