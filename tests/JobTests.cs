using System;
using HarmonyLib;
using invfarming.Fallowing;
using InvolvedFarming;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.API.Server;
using Vintagestory.GameContent;
using Xunit;

public class JobTests : IDisposable
{
    private readonly StandInServer server = new();
    private readonly InvolvedFarmingModSystem mod = new();
    private readonly ServerPlayer player = new();
    private readonly ItemSlot slot;
    private readonly BlockPos layerPos = new(0, 1, 0);
    /// <summary>
    /// With nothing below it, this position is the control for the only-over-farmland cases.
    /// </summary>
    private readonly BlockPos elsewhere = new(5, 1, 5);
    private readonly BlockEntityFarmland farmland;

    public JobTests()
    {
        server.LoadMod(mod, AppContext.BaseDirectory + "assets");
        slot = player.InventoryManager.ActiveHotbarSlot;
        slot.Itemstack = new ItemStack { Collectible = new ItemHoe(), Durability = 3 };
        // The farmland must exist before the layer is placed. The layer raises base fertility from
        // 50 to 60 only when farmland is already below it.
        Place("farmland", layerPos.DownCopy(1));
        farmland = (BlockEntityFarmland)server.GetBlockEntity(layerPos.DownCopy(1));
        Place("invfarming:soilfallow", layerPos);
        Place("invfarming:soilfallow", elsewhere);
    }

    public void Dispose() => mod.Dispose();

    [Fact]
    public void LoadingRegistersTheLayerAndPatchesTheHoeUntilDispose()
    {
        Assert.IsType<FallowPlacer>(Assert.Single(server.GetBlock(layerPos).BlockBehaviors));
        Assert.IsType<BEFallow>(server.GetBlockEntity(layerPos));
        Assert.Contains("invfarming", Harmony.GetPatchInfo(AccessTools.Method(typeof(ItemHoe), "DoTill")).Owners);
        // Dispose removes the patch, so DoTill falls back to the stub, which leaves the layer in
        // place.
        mod.Dispose();
        Till(layerPos);
        Assert.Equal("invfarming:soilfallow", CodeAt(layerPos));
    }

    [Fact]
    public void LayingRaisesBaseFertilityOnlyOverFarmland()
    {
        Assert.Equal(new[] { 60, 60, 60 }, farmland.OriginalFertility);
    }

    [Fact]
    public void BreakingByHandTakesNutrientsAndLaysAFreshLayerOnlyOverFarmland()
    {
        server.GetBlock(layerPos).OnBlockBroken(server, layerPos, player);
        server.GetBlock(elsewhere).OnBlockBroken(server, elsewhere, player);
        // Breaking by hand over farmland takes 5 from each nutrient (50 to 45) and lays a fresh
        // layer, so fertility stays at 60. Over bare ground the layer just becomes air.
        Assert.Equal(new[] { 45f, 45f, 45f }, farmland.Nutrients);
        Assert.Equal(new[] { 60, 60, 60 }, farmland.OriginalFertility);
        Assert.IsType<BEFallow>(server.GetBlockEntity(layerPos));
        Assert.Equal("game:air", CodeAt(elsewhere));
    }

    [Fact]
    public void TillingRemovesTheLayerWearsTheHoeAndRestoresTheFarmland()
    {
        server.GetBlock(layerPos).OnBlockBroken(server, layerPos, player);
        Till(layerPos);
        Assert.Equal("game:air", CodeAt(layerPos));
        Assert.Equal(2, slot.Itemstack.Durability);
        Assert.Equal(new[] { "game:block/dirt" }, server.Sounds);
        Assert.Equal(new[] { 45f, 45f, 45f }, farmland.Nutrients);
        // Tilling the layer leaves air, costs one durability (3 to 2) and plays the dirt sound.
        // Nutrients stay at 45, and fertility drops back from 60 to 50.
        Assert.Equal(new[] { 50, 50, 50 }, farmland.OriginalFertility);

        Place("soil", elsewhere);
        Till(elsewhere);
        Assert.Equal("game:farmland", CodeAt(elsewhere));
        // Plain soil goes through the stub hoe, which gives farmland without wearing the hoe.
        Assert.Equal(2, slot.Itemstack.Durability);

        slot.Itemstack.Durability = 1;
        Place("invfarming:soilfallow", layerPos);
        Till(layerPos);
        // At durability 1, the next till breaks the hoe: the slot empties and the tool-break sound
        // is played last.
        Assert.True(slot.Empty);
        Assert.Equal("game:sounds/effect/toolbreak", server.Sounds[^1]);
    }

    private void Place(string code, BlockPos pos) => server.SetBlock(server.GetBlock(new AssetLocation(code)).BlockId, pos);

    private string CodeAt(BlockPos pos) => server.GetBlock(pos).Code.ToString();

    /// <summary>
    /// A fresh ItemHoe runs DoTill each time, while wear lands on whatever stack is in slot.
    /// </summary>
    private void Till(BlockPos pos) => new ItemHoe().DoTill(1f, slot, new EntityPlayer { World = server, Player = player }, new BlockSelection { Position = pos }, null);
}
