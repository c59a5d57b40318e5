using System;
using InvolvedFarming;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.API.Server;
using Vintagestory.GameContent;

StandInServer server = new();
InvolvedFarmingModSystem mod = new();
server.LoadMod(mod, AppContext.BaseDirectory + "assets");
ServerPlayer player = new();
ItemSlot slot = player.InventoryManager.ActiveHotbarSlot;
ItemHoe hoe = new();
// int.Parse throws if the first argument is not a whole number.
slot.Itemstack = new ItemStack { Collectible = hoe, Durability = args.Length > 0 ? int.Parse(args[0]) : 100 };
BlockPos layer = new(0, 1, 0);
BlockPos below = layer.DownCopy(1);

server.SetBlock(server.GetBlock(new AssetLocation("soil")).BlockId, below);
Till(below, "Tilled soil");
server.SetBlock(server.GetBlock(new AssetLocation("invfarming:soilfallow")).BlockId, layer);
Print("Laid the layer");
server.GetBlock(layer).OnBlockBroken(server, layer, player);
Print("Broke it by hand");
Till(layer, "Tilled it away");
mod.Dispose();

void Till(BlockPos pos, string step)
{
    hoe.DoTill(1f, slot, new EntityPlayer { World = server, Player = player }, new BlockSelection { Position = pos }, null);
    Print(step);
}

void Print(string step)
{
    // Print needs farmland at below, which the first Till creates; otherwise farmland is null and
    // reading it throws.
    BlockEntityFarmland farmland = (BlockEntityFarmland)server.GetBlockEntity(below);
    Console.WriteLine($"{step}: {server.GetBlock(layer).Code} over {server.GetBlock(below).Code}, nutrients {string.Join(" ", farmland.Nutrients)}, base fertility {string.Join(" ", farmland.OriginalFertility)}, hoe {(slot.Empty ? "broke" : slot.Itemstack.Durability)}, sounds: {string.Join(", ", server.Sounds)}");
    // Clearing here makes each printed line show only that step's sounds.
    server.Sounds.Clear();
}
