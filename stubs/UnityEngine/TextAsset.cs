// Stand-in for the engine's text asset: the text of a <path>.txt file that Resources.Load reads.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
