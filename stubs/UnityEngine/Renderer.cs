// Stand-in for UnityEngine.Renderer: draws nothing; can be shown and hidden.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool rendererEnabled = true;

		public bool enabled
		{
			get { return rendererEnabled; }
			set { rendererEnabled = value; }
		}
	}
}
