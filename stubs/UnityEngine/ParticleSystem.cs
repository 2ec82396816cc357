// Stand-in for UnityEngine.ParticleSystem (Unity engine): emits nothing; Play only records that it was played.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal int playCount;

        public void Play() => playCount++;
    }
}
