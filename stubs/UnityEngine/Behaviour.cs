// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled; toggling sends OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                StubRuntime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && !stubDestroyed && stubOwner != null && stubOwner.activeInHierarchy;
    }
}
