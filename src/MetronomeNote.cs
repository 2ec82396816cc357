/*
 * Pooled UI note that slides toward the end point, reaching it at StartBeat. It returns itself to
 * the pool 0.1 beats after StartBeat. Initialize stores the timing, picks the lane sprite and
 * positions the note at once, so a reused note does not show a frame at its old position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetronomeNote : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private Image headImage;

    [Header("Sprites")]
    [SerializeField] private Sprite topSprite;
    [SerializeField] private Sprite bottomSprite;

    public float StartBeat { get; private set; }
    public int Lane { get; private set; }
    public string PoolKey { get; private set; }

    private InterludeConductor conductor;
    private float totalLeadIn;
    private Vector3 startPos;
    private Vector3 endPos;

    public void Initialize(InterludeConductor cond, MetronomeNoteData data, float leadIn, Vector3 sPos, Vector3 ePos, string poolK)
    {
        conductor = cond;
        // Position already holds the absolute beat that the spawner adds in.
        StartBeat = (float)data.Position;
        totalLeadIn = leadIn;
        startPos = sPos;
        endPos = ePos;
        Lane = data.Lane;
        PoolKey = poolK;

        // 1: Lane 1 | 0: Lane 0
        headImage.sprite = data.Lane == 1 ? bottomSprite : topSprite;

        UpdatePositions();
    }

    private void Update()
    {
        UpdatePositions();
        if (conductor.CurrentBeat > StartBeat + 0.1f)
        {
            ObjectPooler_v2.EnqueueObject(this, PoolKey);
        }
    }

    private void UpdatePositions()
    {
        float currentBeat = conductor.CurrentBeat;
        // With StartBeat 20, leadIn 4 and current beat 17, progress is 1 - 3/4 = 0.25; Lerp
        // clamps, so the note holds at the end point after StartBeat.
        float progress = 1f - ((StartBeat - currentBeat) / totalLeadIn);

        // Lerp
        transform.position = Vector3.Lerp(startPos, endPos, progress);
    }
}
