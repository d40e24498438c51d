// Stand-in of the Unity engine (no Unity on this machine): Behaviour.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					mb.Refresh();
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && (object)gameObject != null && gameObject.LiveActive; } }
	}
}
