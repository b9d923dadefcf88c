/*
 * Checks MapManager.isFloor on the map TMELoader loads: tiles (1,1) and (2,1) are floor, (0,0) and
 * (3,1) are not.
 */
using Xunit;

public class MapTests : Play
{
    [Fact]
    public void OnlyTheShippedMapsFloorTilesAreFloor()
    {
        Start("title");
        var map = Player.Place("map", typeof(TMELoader), typeof(MapManager)).GetComponent<MapManager>();
        Assert.True(map.isFloor(1, 1));
        Assert.True(map.isFloor(2, 1));
        Assert.False(map.isFloor(0, 0));
        Assert.False(map.isFloor(3, 1));
    }
}
