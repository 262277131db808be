// Stand-ins for the SimpleJSON and PlayMaker assets: only the namespaces that the game's using lines
// name; their files use nothing from them. A namespace needs a type to exist, hence the markers.
namespace SimpleJSON { static class Namespace { } }
namespace HutongGames.PlayMaker { static class Namespace { } }
