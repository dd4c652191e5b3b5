// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled (OnEnable / OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		internal bool started;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledSelf && (object)gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}
