/*
 * Builds the level on Start from the current song's level data. It empties the environment and
 * boss spawn points of their children, then instantiates the environment and boss prefabs under
 * them.
 */
using UnityEngine;

public class LevelInitiator : MonoBehaviour
{
    [SerializeField] private Transform bossSpawnPoint;
    [SerializeField] private Transform environmentSpawnPoint;

    private void Start()
    {
        if (Composer.Instance != null)
        {
            InitiateLevel(Composer.Instance.CurrentSong.LevelData);
        }
    }
    
    private void InitiateLevel(LevelDataSO levelData)
    {
        if (levelData == null) return;

        // 1. CLEAR EXISTING CHILDREN (CRITICAL!)
        foreach (Transform child in environmentSpawnPoint)
        {
            // Destroy takes effect at the end of the frame, so the old children still exist
            // alongside the new ones for this frame.
            Destroy(child.gameObject);
        }
        
        // 2. Create Environment
        Instantiate(levelData.EnvironmentPrefab, environmentSpawnPoint);

        // 3. CLEAR EXISTING BOSS (CRITICAL!)
        foreach (Transform child in bossSpawnPoint)
        {
            Destroy(child.gameObject);
        }
        
        // 4. Create Boss
        Instantiate(levelData.BossData.BossPrefabMain, bossSpawnPoint);
    }
}
