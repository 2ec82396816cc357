/*
 * Draws a straight line between two notes, refreshes it every frame, and sends itself back to the
 * "Connector" pool once either note is missing or inactive.
 */
using UnityEngine;

public class NoteConnector : MonoBehaviour
{
    [SerializeField] int lineResolution = 10;
    LineRenderer lineRenderer;
    NoteObject note1;
    NoteObject note2;

    public void Setup(NoteObject n1, NoteObject n2)
    {
        // The LineRenderer is fetched on the first Setup only and then kept for later reuses of
        // this pooled object.
        if (!lineRenderer)
            TryGetComponent<LineRenderer>(out lineRenderer);

        note1 = n1;
        note2 = n2;
        lineRenderer.positionCount = lineResolution;
        UpdateLinePositions();
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the line follows the notes' positions for this
        // frame.
        if (note1 == null || !note1.gameObject.activeSelf || note2 == null || !note2.gameObject.activeSelf)
        {
            ObjectPooler_v2.EnqueueObject(this, "Connector");
            return;
        }
        UpdateLinePositions();
    }

    void UpdateLinePositions()
    {
        Vector3 pos1 = note1.transform.position;
        Vector3 pos2 = note2.transform.position;

        for (int i = 0; i < lineResolution; i++)
        {
            // With lineResolution 10, t steps by 1/9, so point 0 sits on note1 and point 9 lands
            // exactly on note2.
            float t = (float)i / (lineResolution - 1);
            Vector3 point = Vector3.Lerp(pos1, pos2, t);
            lineRenderer.SetPosition(i, point);
        }
    }
}
