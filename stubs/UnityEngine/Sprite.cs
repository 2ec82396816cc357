// Stand-in for UnityEngine.Sprite (Unity engine): a blank placeholder with a name and a size in world units
// (made by the host with StubEngine.CreateSprite).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal readonly Vector2 size;

        internal Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }
}
