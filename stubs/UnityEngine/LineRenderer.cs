// Stand-in for UnityEngine.LineRenderer (Unity engine): draws nothing, keeps its points.
namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                var resized = new Vector3[System.Math.Max(0, value)];
                System.Array.Copy(m_Positions, resized, System.Math.Min(m_Positions.Length, resized.Length));
                m_Positions = resized;
            }
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }
}
