// Stand-in for the Unity 4 engine's namespace UnityEngine.SocialPlatforms: InGameMenuHandler names it
// and uses nothing in it. An empty namespace only exists in the assembly that declares it, so
// src/Game.csproj compiles this file (and Boomlagoon.JSON.cs) into the game.
namespace UnityEngine.SocialPlatforms
{
}
