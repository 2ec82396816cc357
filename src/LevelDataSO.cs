/*
 * Links a level to its boss data and environment prefab as an Inspector-edited asset, with each
 * reference exposed through a read-only getter.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelDataSO", menuName = "LevelDataSO")]
public class LevelDataSO : ScriptableObject
{
    #region Variables

    [Header("Enemy")]
    [SerializeField] private BossDataSO bossData;

    [Header("Environment")]
    [SerializeField] private GameObject environmentPrefab;

    #endregion


    #region Getters

    public BossDataSO BossData => bossData;
    public GameObject EnvironmentPrefab => environmentPrefab;

    #endregion
}
