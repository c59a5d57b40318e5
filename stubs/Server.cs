// Stand-in for the game's server API and a server: a world of blocks that loads a mod.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Vintagestory.API.Common;
using Vintagestory.API.MathTools;
using Vintagestory.GameContent;

namespace Vintagestory.API.Server;

public interface ICoreServerAPI : ICoreAPI { }

public class StandInServer : ICoreServerAPI, IWorldAccessor, IBlockAccessor
{
    public List<string> Sounds = new();
    private readonly List<Block> blocks = new();
    private readonly Dictionary<string, Type> behaviorClasses = new();
    private readonly Dictionary<string, Type> entityClasses = new() { ["Farmland"] = typeof(BlockEntityFarmland) };
    private readonly Dictionary<BlockPos, (Block Block, BlockEntity Entity)> placed = new();

    public StandInServer()
    {
        foreach (string code in new[] { "air", "soil", "farmland" })
        {
            blocks.Add(new Block { BlockId = blocks.Count, Code = new AssetLocation(code) });
        }
        blocks[2].EntityClass = "Farmland";
    }

    public IWorldAccessor World => this;
    public IBlockAccessor BlockAccessor => this;

    public void LoadMod(ModSystem mod, string assetsPath)
    {
        mod.StartPre(this);
        mod.Start(this);
        mod.StartServerSide(this);
        foreach (string domainPath in Directory.GetDirectories(assetsPath))
        {
            foreach (string file in Directory.GetFiles(Path.Combine(domainPath, "blocktypes"), "*.json"))
            {
                JsonNode type = JsonNode.Parse(File.ReadAllText(file));
                Block block = new() { BlockId = blocks.Count, Code = new AssetLocation(Path.GetFileName(domainPath) + ":" + type["code"]), EntityClass = (string)type["entityClass"] };
                // Behaviors here are only constructed with their block, while the game also calls
                // Initialize on each one with its JSON properties.
                block.BlockBehaviors = type["behaviors"].AsArray().Select(behavior => (BlockBehavior)Activator.CreateInstance(behaviorClasses[(string)behavior["name"]], block)).ToArray();
                block.Sounds = new BlockSounds { Place = new AssetLocation((string)type["sounds"]["place"]) };
                blocks.Add(block);
            }
        }
        mod.AssetsFinalize(this);
    }

    public void RegisterBlockBehaviorClass(string className, Type blockBehaviorType) => behaviorClasses[className] = blockBehaviorType;

    public void RegisterBlockEntityClass(string className, Type blockEntityType) => entityClasses[className] = blockEntityType;

    public Block GetBlock(AssetLocation blockCode) => blocks.Find(block => block.Code.ToString() == blockCode.ToString());

    public Block GetBlock(BlockPos pos) => placed.GetValueOrDefault(pos).Block ?? blocks[0];

    public BlockEntity GetBlockEntity(BlockPos pos) => placed.GetValueOrDefault(pos).Entity;

    public void SetBlock(int blockId, BlockPos pos)
    {
        Block block = blocks[blockId];
        BlockEntity entity = block.EntityClass == null ? null : (BlockEntity)Activator.CreateInstance(entityClasses[block.EntityClass]);
        placed[pos] = (block, entity);
        if (entity != null)
        {
            entity.Api = this;
            entity.Pos = pos;
            entity.OnBlockPlaced(null);
        }
    }

    /// <summary>
    /// The stub only records the sound's location in Sounds, whereas the game plays the sound to
    /// players.
    /// </summary>
    public void PlaySoundAt(AssetLocation location, BlockPos pos, double yOffset, IPlayer player, float volume) => Sounds.Add(location.ToString());

    public void PlaySoundAt(AssetLocation location, double posX, double posY, double posZ, IPlayer player, bool randomizePitch, float range, float volume) => Sounds.Add(location.ToString());
}

public class ServerPlayer : IPlayer
{
    public PlayerInventoryManager InventoryManager { get; } = new();
}
