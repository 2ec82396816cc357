/*
 * Spawns one pooled metronome bar for each whole beat, barLeadInBeats ahead of the conductor.
 * lastProcessedBeat keeps the same beat from being spawned twice.
 */
using UnityEngine;

public class MetronomeVisual : MonoBehaviour
{
    [SerializeField] private MetronomeBar barPrefab;
    [SerializeField] private int barLeadInBeats = 4;
    [SerializeField] private Transform spawnPos;
    [SerializeField] private Transform endPos;
    [SerializeField] private Transform barParent;

    private InterludeConductor conductor;
    private int lastProcessedBeat = -1;

    private void Start()
    {
        conductor = InterludeConductor.Instance;

        ObjectPooler_v2.SetupPool(barPrefab, 10, "MetronomeBar", barParent);
    }

    private void Update()
    {
        // At beat 10.6 with lead 4 the target is beat 14, and the bar for 14 is spawned once.
        int targetBeat = Mathf.FloorToInt(conductor.CurrentBeat + barLeadInBeats);

        // If a frame jumps from 14 to 16, only beat 16 gets a bar; at startup the first bar is for
        // beat 4, so earlier beats get none.
        if (targetBeat > lastProcessedBeat)
        {
            lastProcessedBeat = targetBeat;
            SpawnBar(targetBeat);
        }
    }

    private void SpawnBar(int targetBeat)
    {
        MetronomeBar barInstance = ObjectPooler_v2.DequeueObject<MetronomeBar>("MetronomeBar");
        barInstance.Initialize(conductor, targetBeat, barLeadInBeats, spawnPos.position, endPos.position, "MetronomeBar");
    }
}
