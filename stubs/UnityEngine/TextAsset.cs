// Stand-in for UnityEngine.TextAsset: a text file under the Resources folder.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string content;

		public string text
		{
			get { return content; }
		}
	}
}
