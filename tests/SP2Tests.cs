/*
 * Plays sp2: the driver from shelf 1 opens the breaker, and tripping it leads to spd, but only if
 * the driver was dropped on the breaker.
 */
using Xunit;

public class SP2Tests : Play
{
    private void GetDriver() => Moves("tap OnTapShelfs 1", "tap OnTapDriver", "tap onTapItemGetOk");

    [Fact]
    public void TheDriverOpensTheBreakerAndTrippingItLeadsToSpd()
    {
        Start("sp2");
        GetDriver();
        Assert.Contains("image obj_breaker image_breaker2", Moves("drop item/driver obj_breaker"));
        string shown = Moves("tap OnTapBreaker", "wait 3.1");
        Assert.Contains("image obj_breaker image_breaker3", shown);
        Assert.Contains("scene spd", shown);
    }

    [Fact]
    public void TheBreakerDoesNothingBeforeTheDriverIsUsedOnIt()
    {
        Start("sp2");
        GetDriver();
        // Dropped on the door instead, the breaker's picture never changes and spd does not load
        // within 4 seconds.
        string shown = Moves("drop item/driver object_door", "tap OnTapBreaker", "wait 4");
        Assert.DoesNotContain("obj_breaker", shown);
        Assert.DoesNotContain("scene spd", shown);
    }
}
