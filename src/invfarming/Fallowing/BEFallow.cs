/*
 * A block entity that, while placed above farmland, raises that farmland's original fertility by
 * 10 in each of three nutrient slots. When it is broken, it takes that bonus back and also removes
 * 5 from each current nutrient value.
 */
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.GameContent;

namespace invfarming.Fallowing
{
    public class BEFallow : BlockEntity
    {
        public IPlayer tempPlayer;

        public int break_count = 0;

        public override void OnBlockPlaced(ItemStack byItemStack = null)
        {
            base.OnBlockPlaced(byItemStack);
            BlockPos blockPos = Pos.DownCopy(1);
            BlockEntityFarmland beFarmland = Api.World.BlockAccessor.GetBlockEntity(blockPos) as BlockEntityFarmland;
            if (beFarmland != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    // For example, an original fertility of 50 becomes 60 while the block sits on
                    // the farmland.
                    beFarmland.OriginalFertility[i] += 10;
                }
            }
        }

        public override void OnBlockBroken(IPlayer byPlayer = null)
        {
            BlockPos blockPos = Pos.DownCopy(1);
            BlockEntityFarmland beFarmland = Api.World.BlockAccessor.GetBlockEntity(blockPos) as BlockEntityFarmland;
            if (beFarmland != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Continuing the example, current 40 becomes 35 and original 60 returns to 50.
                    beFarmland.Nutrients[i] -= 5f;
                    beFarmland.OriginalFertility[i] -= 10;
                }
            }
        }
    }
}
