// Stand-in for UnityEngine.SerializeField: marks a private field the engine serializes (and Instantiate copies).
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }
}
