// Stand-in for the game's math tools.
namespace Vintagestory.API.MathTools;

public record BlockPos(int X, int Y, int Z)
{
    public BlockPos DownCopy(int length) => this with { Y = Y - length };
}
