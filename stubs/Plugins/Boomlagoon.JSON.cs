// Stand-in for the third-party JSON library Boomlagoon.JSON: AchievementController names the
// namespace and calls nothing in it. src/Game.csproj compiles this file into the game, where the
// empty namespace has to be declared.
namespace Boomlagoon.JSON
{
}
