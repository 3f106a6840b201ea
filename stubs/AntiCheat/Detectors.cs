// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Detectors): imported by src, nothing used from it.
namespace CodeStage.AntiCheat.Detectors
{
}
