// Stand-in for Unity's UI namespace: the code imports it but uses nothing from it.
namespace UnityEngine.UI
{
	internal class Placeholder { }
}
