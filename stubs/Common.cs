// Stand-in for the game's common modding API.
using System;
using Vintagestory.API.Client;
using Vintagestory.API.MathTools;
using Vintagestory.API.Server;

namespace Vintagestory.API.Common;

public abstract class ModSystem
{
    public virtual void StartPre(ICoreAPI api) { }

    public virtual void Start(ICoreAPI api) { }

    public virtual void StartClientSide(ICoreClientAPI api) { }

    public virtual void StartServerSide(ICoreServerAPI api) { }

    public virtual void AssetsFinalize(ICoreAPI api) { }

    public virtual void Dispose() { }
}

public interface ICoreAPI
{
    IWorldAccessor World { get; }

    void RegisterBlockBehaviorClass(string className, Type blockBehaviorType);
    void RegisterBlockEntityClass(string className, Type blockEntityType);
}

public interface IWorldAccessor
{
    IBlockAccessor BlockAccessor { get; }

    Block GetBlock(AssetLocation blockCode);
    void PlaySoundAt(AssetLocation location, BlockPos pos, double yOffset, IPlayer player, float volume);
    void PlaySoundAt(AssetLocation location, double posX, double posY, double posZ, IPlayer player, bool randomizePitch, float range, float volume);
}

public interface IBlockAccessor
{
    Block GetBlock(BlockPos pos);
    BlockEntity GetBlockEntity(BlockPos pos);
    void SetBlock(int blockId, BlockPos pos);
}

public interface IPlayer
{
    PlayerInventoryManager InventoryManager { get; }
}

public class PlayerInventoryManager
{
    public ItemSlot ActiveHotbarSlot = new();
}

public class AssetLocation
{
    private readonly string location;

    public AssetLocation(string location) => this.location = location.Contains(':') ? location : "game:" + location;

    public override string ToString() => location;
}

public enum EnumHandling
{
    PassThrough,
    /// <summary>
    /// The stub has only two of the game's values; the game's EnumHandling also has Handled and
    /// PreventDefault.
    /// </summary>
    PreventSubsequent
}

public class BlockSounds
{
    public AssetLocation Place;
}

public class Block
{
    public int BlockId;
    public AssetLocation Code;
    public string EntityClass;
    public BlockBehavior[] BlockBehaviors = { };
    public BlockSounds Sounds;

    public virtual void OnBlockBroken(IWorldAccessor world, BlockPos pos, IPlayer byPlayer, float dropQuantityMultiplier = 1f)
    {
        foreach (BlockBehavior behavior in BlockBehaviors)
        {
            EnumHandling handling = EnumHandling.PassThrough;
            behavior.OnBlockBroken(world, pos, byPlayer, dropQuantityMultiplier, ref handling);
            if (handling == EnumHandling.PreventSubsequent)
            {
                return;
            }
        }
        SpawnDropsAndRemoveBlock(world, pos, byPlayer, dropQuantityMultiplier);
    }

    public virtual void SpawnDropsAndRemoveBlock(IWorldAccessor world, BlockPos pos, IPlayer byPlayer, float dropQuantityMultiplier)
    {
        // The stub only sets air at the position and spawns no drops, unlike the game's method,
        // which also drops the block's items.
        world.BlockAccessor.SetBlock(0, pos);
    }
}

public abstract class BlockBehavior
{
    public Block block;

    public BlockBehavior(Block block) => this.block = block;

    public virtual void OnBlockBroken(IWorldAccessor world, BlockPos pos, IPlayer byPlayer, float dropQuantityMultiplier, ref EnumHandling handling) { }
}

public abstract class BlockEntity
{
    public ICoreAPI Api;
    public BlockPos Pos;

    public virtual void OnBlockPlaced(ItemStack byItemStack) { }

    public virtual void OnBlockBroken(IPlayer byPlayer) { }
}

public class ItemStack
{
    public CollectibleObject Collectible;
    public int Durability;
}

public class ItemSlot
{
    public ItemStack Itemstack;
    public bool Empty => Itemstack == null;
}

public class CollectibleObject
{
    /// <summary>
    /// The stub subtracts straight from the stack's Durability and plays nothing, while the game's
    /// DamageItem also plays a tool-break sound when the item breaks.
    /// </summary>
    public virtual void DamageItem(IWorldAccessor world, EntityAgent byEntity, ItemSlot itemslot, int amount, bool destroyOnZero)
    {
        itemslot.Itemstack.Durability -= amount;
        if (destroyOnZero && itemslot.Itemstack.Durability <= 0)
        {
            itemslot.Itemstack = null;
        }
    }
}

public class EntityAgent
{
    public IWorldAccessor World;
    public (double X, double InternalY, double Z) Pos;
}

public class EntityPlayer : EntityAgent
{
    public IPlayer Player;
}

public class BlockSelection
{
    public BlockPos Position;
}

public class EntitySelection { }
