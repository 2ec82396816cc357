/*
 * Builds the level progress row once at Start from LevelManager's current level and level count.
 * It clears the container, adds one node per level with connectors between them, gives each node a
 * sprite by whether it is the boss level and whether it has been reached, then sets the fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplayBar : MonoBehaviour
{
    #region Variables

    [SerializeField] private LevelNodeUI nodePrefab;
    [SerializeField] private GameObject nodeInBetweenPrefab;
    [SerializeField] private Transform container;
    [SerializeField] private Image fillBar;

    [Header("Sprites")]
    [SerializeField] private Sprite normalLevelSprite;
    [SerializeField] private Sprite normalLevelHighlightSprite;
    [SerializeField] private Sprite bossLevelSprite;
    [SerializeField] private Sprite bossLevelHighlightSprite;

    #endregion



    private void Start()
    {
        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        if (LevelManager.Instance == null) return;
        
        int currentLevel = LevelManager.Instance.CurrentLevel;
        // The last level is always the boss level, so the level count doubles as its number.
        int bossLevel = LevelManager.Instance.LevelCount;

        // Destroy current children
        foreach (Transform child in container)
        {
            Destroy(child.gameObject);
        }

        // Create a new line
        for (int i = 1; i <= bossLevel; i++)
        {
            bool isBossLevel = i == bossLevel;
            
            // Create new instance of node
            LevelNodeUI instance = Instantiate(nodePrefab, container);

            // Create connector node, if needed
            if (!isBossLevel)
                Instantiate(nodeInBetweenPrefab, container);

            // Determine appropriate sprite
            Sprite sprite;
            // The boss node is highlighted only while the boss level is current; normal nodes up
            // to and including the current level are highlighted, so for level 3 of 5 nodes 1 to 3
            // light up while 4 and 5 stay plain.
            if (isBossLevel && currentLevel == bossLevel)
            {
                sprite = bossLevelHighlightSprite;
            }
            else if (isBossLevel)
            {
                sprite = bossLevelSprite;
            }
            else if (i <= currentLevel)
            {
                sprite = normalLevelHighlightSprite;
            }
            else
            {
                sprite = normalLevelSprite;
            }

            // Initialize node
            instance.Init(sprite, isBossLevel);
        }

        if (fillBar != null)
        {
            // Example: level 3 of 5 gives 2/4 = 0.5. With a single level the divisor is zero.
            fillBar.fillAmount = (float)(currentLevel - 1) / (bossLevel - 1);
        }
    }
}
