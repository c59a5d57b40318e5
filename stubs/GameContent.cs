// Stand-in for the game's content.
using Vintagestory.API.Common;

namespace Vintagestory.GameContent;

public class BlockEntityFarmland : BlockEntity
{
    public float[] Nutrients = { 50f, 50f, 50f };
    public int[] OriginalFertility = { 50, 50, 50 };
}

public class ItemHoe : CollectibleObject
{
    /// <summary>
    /// Unlike the game's DoTill, this stub plays no sound and never wears the hoe.
    /// </summary>
    public virtual void DoTill(float secondsUsed, ItemSlot slot, EntityAgent byEntity, BlockSelection blockSel, EntitySelection entitySel)
    {
        IWorldAccessor world = byEntity.World;
        if (world.BlockAccessor.GetBlock(blockSel.Position) == world.GetBlock(new AssetLocation("soil")))
        {
            world.BlockAccessor.SetBlock(world.GetBlock(new AssetLocation("farmland")).BlockId, blockSel.Position);
        }
    }
}
