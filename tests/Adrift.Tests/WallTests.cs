using Microsoft.Xna.Framework;
using Xunit;

namespace adrift.Tests
{
    public class WallTests
    {
        [Fact]
        public void LeftWallMeasuresOverlapAndRoundsToNearestBuoy()
        {
            var wall = new LeftWall(new Vector2(0, 0), 600);

            // A radius of 10 whose centre is 5 inside the line overlaps by 10 - 5 - 2.8; well inside, by nothing.
            Assert.Equal(2.2f, wall.IsBehind(new Vector2(5, 300), 10), 3);
            Assert.Equal(0f, wall.IsBehind(new Vector2(50, 300), 10));
            Assert.Equal(2, wall.FindCloseSphere(new Vector2(0, 95)));
            Assert.Equal(9, wall.FindCloseSphere(new Vector2(0, 5000)));
            Assert.False(wall.IsClose(new Vector2(5, 700), 10));
        }
    }
}
