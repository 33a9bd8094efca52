// Stand-in for the JSON library: only its namespace, which src/MainMenuController.cs imports.
namespace SimpleJSON
{
	internal class JSONNode { }
}
