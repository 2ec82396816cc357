/*
 * Makes a Selectable look selected after it loses selection, and can restore its earlier colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableStateSetter : MonoBehaviour
{
    private Selectable selectable;
    private ColorBlock standardColorBlock;

    private void Awake()
    {
        TryGetComponent(out selectable);
    }

    public void KeepSelected()
    {
        // The current colors are saved first so GoBackToNormal can restore them; that means
        // KeepSelected has to be called before GoBackToNormal.
        ColorBlock selectedColors = standardColorBlock = selectable.colors;
        selectedColors.normalColor = standardColorBlock.selectedColor;
        selectable.colors = selectedColors;
    }

    public void GoBackToNormal()
    {
        selectable.colors = standardColorBlock;
    }
}
