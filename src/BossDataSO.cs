/*
 * Stores one boss's display data as an Inspector-edited asset: a name, a tagline, three interlude
 * sprites and two prefabs, one for the main stage and one for the interlude. Each value is private
 * and reached only through a read-only getter.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BossDataSO", menuName = "Scriptable Objects/BossDataSO")]
public class BossDataSO : ScriptableObject
{
    #region Values

    [SerializeField] private string bossName;
    [SerializeField] private string bossTagline;
    [SerializeField] private Sprite bossSpriteInterludeProfile;
    [SerializeField] private Sprite bossSpriteInterludeIntro;
    [SerializeField] private Sprite bossSpriteInterludeAttack;
    /// <summary>
    /// Two separate prefabs are kept, so the main-stage and interlude versions of the boss can
    /// differ.
    /// </summary>
    [SerializeField] private GameObject bossPrefabMain;
    [SerializeField] private GameObject bossPrefabInterlude;

    #endregion

    #region Getters

    public string BossName => bossName;
    public string BossTagline => bossTagline;
    public Sprite BossSpriteInterludeProfile => bossSpriteInterludeProfile;
    public Sprite BossSpriteInterludeIntro => bossSpriteInterludeIntro;
    public Sprite BossSpriteInterludeAttack => bossSpriteInterludeAttack;
    public GameObject BossPrefabMain => bossPrefabMain;
    public GameObject BossPrefabInterlude => bossPrefabInterlude;

    #endregion
}
