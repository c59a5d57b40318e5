/*
 * Registers the fallow block behavior and block entity classes under string names, then applies
 * every Harmony patch in this assembly when the mod starts. Dispose removes those patches and
 * clears stored references. The other overrides only call their base.
 */
using HarmonyLib;
using invfarming.Fallowing;
using Vintagestory.API.Common;
using Vintagestory.API.Server;


namespace InvolvedFarming
{
    public class InvolvedFarmingModSystem : ModSystem
    {
        private const string HarmonyId = "invfarming";

        private Harmony harmony;

        private ICoreServerAPI serverApi;

        public override void Start(ICoreAPI api)
        {
            base.Start(api);

            // Block definitions can refer to these classes by these string names.
            api.RegisterBlockBehaviorClass("FallowPlacer", typeof(FallowPlacer));
            api.RegisterBlockEntityClass("BEFallow", typeof(BEFallow));

            // An existing instance is reused if Start runs again, so all patches stay under one
            // id.
            harmony ??= new Harmony(HarmonyId);
            harmony.PatchAll();
        }

        public override void StartPre(ICoreAPI api)
        {
            base.StartPre(api);
        }

        public override void StartClientSide(Vintagestory.API.Client.ICoreClientAPI api)
        {
            base.StartClientSide(api);
        }

        public override void StartServerSide(ICoreServerAPI api)
        {
            base.StartServerSide(api);
            serverApi = api;
        }

        public override void AssetsFinalize(ICoreAPI api)
        {
            base.AssetsFinalize(api);
        }

        public override void Dispose()
        {
            // Removes only patches registered under this mod's id and leaves other mods' patches
            // in place.
            harmony?.UnpatchAll(HarmonyId);
            harmony = null;
            serverApi = null;

            base.Dispose();
        }
    }
}
