// Stand-in for Unity's engine (UnityEvent), written for this project.
namespace UnityEngine.Events {
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent {
		UnityAction _calls;

		public void AddListener(UnityAction call) { _calls += call; }
		public void RemoveAllListeners() { _calls = null; }
		public void Invoke() { _calls?.Invoke(); }
	}
}
