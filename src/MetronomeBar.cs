/*
 * Pooled metronome bar that slides from a start point to a destination, timed by the conductor's
 * beat. When its target beat has passed, it returns itself to the pool under the key it was given.
 */
using UnityEngine;

public class MetronomeBar : MonoBehaviour
{
    private InterludeConductor conductor;
    private float targetBeat;
    private float totalLeadIn;
    private Vector3 startPos;
    private Vector3 destination;
    private string poolKey;

    public void Initialize(InterludeConductor cond, float beat, float leadIn, Vector3 sPos, Vector3 ePos, string poolK)
    {
        conductor = cond;
        targetBeat = beat;
        totalLeadIn = leadIn;
        startPos = sPos;
        destination = ePos;
        transform.position = startPos;
        poolKey = poolK;
    }

    private void Update()
    {
        float currentBeat = conductor.CurrentBeat;
        float timeUntilHit = targetBeat - currentBeat;
        float progress = 1f - (timeUntilHit / totalLeadIn);

        // With leadIn 4 and two beats to go, progress is 0.5, so the bar sits halfway; Lerp clamps
        // progress, so the bar never overshoots.
        transform.position = Vector3.Lerp(startPos, destination, progress);

        if (timeUntilHit < 0)
        {
            ObjectPooler_v2.EnqueueObject(this, poolKey);
        }
    }
}
