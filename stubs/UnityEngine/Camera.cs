// Stand-in for UnityEngine.Camera (Unity engine): renders nothing; Camera.main finds the tagged camera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera" in the loaded scenes.
        public static Camera main
        {
            get
            {
                foreach (Component c in StubRuntime.allComponents)
                {
                    if (c is Camera cam && cam.enabled && !cam.stubDestroyed && cam.gameObject.activeInHierarchy
                        && cam.gameObject.tag == "MainCamera" && StubRuntime.InLoadedScene(cam.gameObject))
                        return cam;
                }
                return null;
            }
        }
    }
}
