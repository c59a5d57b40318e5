/*
 * A block behavior that runs when its block is broken above farmland. It triggers the block
 * entity's break hook, spawns the drops and sets the soilfallow block in the same position.
 * Anywhere else, default breaking continues.
 */
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.GameContent;

namespace invfarming.Fallowing
{
    public class FallowPlacer : BlockBehavior
    {
        public FallowPlacer(Block block) : base(block)
        {
        }

        public override void OnBlockBroken(IWorldAccessor world, BlockPos pos, IPlayer byPlayer, float dropQuantityMultiplier, ref EnumHandling handling)
        {
            if (world.BlockAccessor.GetBlockEntity(pos.DownCopy(1)) is BlockEntityFarmland)
            {
                // Stops later behaviors and the block's own break handling, so the block is not
                // removed twice.
                handling = EnumHandling.PreventSubsequent;

                Block replaceSoil = world.GetBlock(new AssetLocation("invfarming:soilfallow"));

                // Runs before removal so the entity still exists and can adjust the farmland
                // below.
                world.BlockAccessor.GetBlockEntity(pos)?.OnBlockBroken(byPlayer);
                block.SpawnDropsAndRemoveBlock(world, pos, byPlayer, dropQuantityMultiplier);

                world.BlockAccessor.SetBlock(replaceSoil.BlockId, pos);
            }
        }
    }
}
