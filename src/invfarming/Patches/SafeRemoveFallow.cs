/*
 * A Harmony prefix on the hoe's DoTill. It acts when the target is the soilfallow block: it
 * damages the player's active hotbar item by one and plays the place sound. It plays a break sound
 * if the slot is then empty. It runs the block entity's break hook, removes the block with drops,
 * and adds 5 to each of three nutrient values on any farmland below. If that hook subtracts 5, as
 * BEFallow does, this addition cancels it. The prefix always returns true, so the original DoTill
 * still runs afterwards.
 */
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.API.Server;
using Vintagestory.GameContent;
using HarmonyLib;
using System.Diagnostics;

namespace invfarming.Patches
{
    internal class SafeRemoveFallow
    {
        [HarmonyPatch(typeof(ItemHoe))]
        [HarmonyPatch("DoTill")]
        public static class RemoveFallow
        {
            private static bool Prefix(float secondsUsed, ItemSlot slot, EntityAgent byEntity, BlockSelection blockSel, EntitySelection entitySel)
            {
                Debug.WriteLine("Blinggg");

                BlockPos pos = blockSel.Position;
                Block block = byEntity.World.BlockAccessor.GetBlock(pos);
                // Matches by comparing the block instance with the one registered for that code.
                if (block == byEntity.World.GetBlock(new AssetLocation("invfarming:soilfallow")))
                {
                    IPlayer plr = (byEntity as EntityPlayer)?.Player;
                    slot.Itemstack?.Collectible.DamageItem(byEntity.World, byEntity, plr.InventoryManager.ActiveHotbarSlot, 1, true);

                    if (block.Sounds != null)
                    {
                        byEntity.World.PlaySoundAt(block.Sounds.Place, pos, 0.4, null, 1f);
                    }
                    // An empty slot after damage means the tool just broke.
                    if (slot.Empty)
                    {
                        byEntity.World.PlaySoundAt(new AssetLocation("sounds/effect/toolbreak"), byEntity.Pos.X, byEntity.Pos.InternalY, byEntity.Pos.Z, null, true, 32f, 1f);
                    }
                    // Called before removal so the block entity is still present.
                    byEntity.World.BlockAccessor.GetBlockEntity(pos)?.OnBlockBroken(plr);
                    block.SpawnDropsAndRemoveBlock(byEntity.World, pos, plr, 1f);
                    BlockPos blockPos = pos.DownCopy(1);
                    BlockEntityFarmland beFarmland = byEntity.World.BlockAccessor.GetBlockEntity(blockPos) as BlockEntityFarmland;
                    if (beFarmland != null)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            beFarmland.Nutrients[i] += 5f;
                        }
                    }
                }

                // Returning true lets the game's own tilling run on the same position.
                return true;
            }
        }
    }
}
