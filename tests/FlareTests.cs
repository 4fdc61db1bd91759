/*
 * Checks the flare through the host. The tests share one flare built from the items.xml beside the
 * test binary, and Lit puts it in a fresh fake hand and lights it once. They expect the configured
 * parts and fuse, an unlit flare on each pickup, one start message per lighting, one flare used up
 * per burnt fuse on the owner only, and a lit dropped flare that can't be collected until it is
 * deactivated.
 */
using System;
using System.Linq;
using Xunit;

public class FlareTests
{
    private static readonly ItemClassFlare Flare = (ItemClassFlare)Host.MakeItems(AppContext.BaseDirectory).Single();
    private static readonly string[] Parts = ["Flare_Flame", "Flare_Light"];

    private static ItemInventoryData Lit(ItemClassFlare flare, bool remote = false)
    {
        var data = Host.Hold(flare, remote);
        flare.OnHoldingItemActivated(data);
        return data;
    }

    [Fact]
    public void ModLoadsUnderItsName()
    {
        Assert.Equal("CaveAssets", Host.LoadMod(AppContext.BaseDirectory).Name);
        Assert.ThrowsAny<ArgumentException>(() => new Harmony.CaveAssets().InitMod(new Mod { Name = "" }));
    }

    [Fact]
    public void FlareTakesItsPartsAndFuse()
    {
        Assert.Equal(Parts, Flare.activationTransformToHide);
        Assert.Equal(5 * 20, Lit(Flare).itemValue.Meta);

        var bare = new ItemClassFlare();
        bare.Init();
        Assert.Null(bare.activationTransformToHide);
        // With no properties, Init leaves no parts to hide and the lit fuse falls back to 60.
        Assert.Equal(60, Lit(bare).itemValue.Meta);
    }

    [Fact]
    public void HoldingStartsUnlit()
    {
        var data = Lit(Flare);
        Flare.StartHolding(data, data.model);
        Assert.Equal(0, data.itemValue.Meta);
        Assert.Equal(["Flare_Cap"], Host.Shown(data.model));
        Assert.Equal(SimpleRPCType.ItemActionStop, data.gameManager.sent.Last());
        // A remote holder is expected to send no RPCs, even when picking up and lighting.
        Assert.Empty(Lit(Flare, true).gameManager.sent);
    }

    [Fact]
    public void LightingShowsPartsAndStartsOnce()
    {
        var data = Lit(Flare);
        Assert.Equal(Parts, Host.Shown(data.model));
        Assert.True(data.model.GetComponent<UnityEngine.AudioSource>().isPlaying);
        Assert.True(data.model.GetComponent<OnActivateItemGameObjectReference>().IsActivated());

        Flare.OnHoldingUpdate(data);
        Flare.OnHoldingItemActivated(data);
        // One update takes the fuse from 100 to 99, and the second activation neither restarts it
        // nor sends another start.
        Assert.Equal(99, data.itemValue.Meta);
        Assert.Equal([SimpleRPCType.ItemActionStop, SimpleRPCType.ItemActionStart], data.gameManager.sent);
    }

    [Fact]
    public void OwnerBurnsOneFlare()
    {
        var data = Lit(Flare);
        var remote = Lit(Flare, true);
        for (var tick = 1; tick < 100; tick++)
        {
            Flare.OnHoldingUpdate(data);
            Flare.OnHoldingUpdate(remote);
        }
        Assert.Equal(2, data.holdingEntity.inventory.slots[0].count);
        // The hundredth update burns the fuse out and uses one of the two flares, while the remote
        // holder's 99 updates never moved its fuse off 100.
        Flare.OnHoldingUpdate(data);
        Assert.Equal(1, data.holdingEntity.inventory.slots[0].count);
        Assert.Same(data.holdingEntity, MinEventParams.CachedEventParam.Self);
        Assert.Equal(100, remote.itemValue.Meta);
    }

    [Fact]
    public void LitFlareOnTheGroundStaysPut()
    {
        var itemValue = Lit(Flare).itemValue;
        Assert.Equal(Parts, Host.Shown(Host.Drop(Flare, itemValue).model));
        Assert.False(Flare.CanCollect(itemValue));
        Flare.Deactivate(itemValue);
        Assert.True(Flare.CanCollect(itemValue));
    }
}
